/*
 * Delegate signature for handlers that receive a sender and Cinemachine shot event arguments.
 */
namespace CinemaDirector
{
	public delegate void CinemachineShotEndsEventHandler(object sender, CinemachineShotEventArgs e);
}
