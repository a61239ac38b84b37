/*
 * Delegate signature for cutscene events that take a sender and CutsceneEventArgs.
 */
namespace CinemaDirector
{
	public delegate void CutsceneHandler(object sender, CutsceneEventArgs e);
}
