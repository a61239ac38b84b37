/*
 * Delegate signature for handlers that receive a sender and ShotEventArgs for a shot.
 */
namespace CinemaDirector
{
	public delegate void ShotBeginsEventHandler(object sender, ShotEventArgs e);
}
