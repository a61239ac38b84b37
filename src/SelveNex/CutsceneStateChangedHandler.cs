/*
 * Delegate type with no parameters and no result, named for cutscene state changes.
 */
namespace Sellaren.SelveNex
{
	public delegate void CutsceneStateChangedHandler();
}
