/*
 * Delegate signature for handlers that receive a sender and Cinemachine shot event arguments.
 */
namespace CinemaDirector
{
	public delegate void CinemachineShotBeginsEventHandler(object sender, CinemachineShotEventArgs e);
}
