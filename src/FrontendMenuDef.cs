/*
 * Serializable pair of a FrontendMenu prefab and the Transform used as its locator.
 */
namespace Sellaren
{
	[System.Serializable]
	public struct FrontendMenuDef
	{
		public FrontendMenu prefab;
		public UnityEngine.Transform locator;
	}
}
