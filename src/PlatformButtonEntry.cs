/*
 * Serializable mapping from a ButtonId to an integer sprite index.
 */
namespace Sellaren
{
	[System.Serializable]
	public struct PlatformButtonEntry
	{
		public ButtonId buttonId;
		public int spriteIndex;
	}
}
