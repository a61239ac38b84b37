/*
 * Delegate that receives the index of a spinner's newly selected value.
 */
namespace Sellaren
{
	public delegate void SpinnerValueChangedHandler(int newValueIndex);
}
