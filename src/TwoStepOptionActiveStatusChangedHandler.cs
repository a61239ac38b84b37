/*
 * Delegate that receives a two-step option's new active status as a bool.
 */
namespace Sellaren
{
	public delegate void TwoStepOptionActiveStatusChangedHandler(bool active);
}
