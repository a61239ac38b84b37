using UnityEngine;

namespace Sellaren
{
	/// <summary>
	/// Sprite lookup for one button; which field is read depends on platform.
	/// </summary>
	[System.Serializable]
	public struct ButtonSpriteInfo
	{
		public string spriteName;
		// Win or Xbox One using KeyName
		public int buttonIndex; // PS4 using ButtonIndex
		public string keyName;
	}
}
