/*
 * Delegate that receives a slider's new value as a float.
 */
namespace Sellaren
{
	public delegate void SliderValueChangedHandler(float value);
}
