using UnityEngine;

namespace Sellaren.SelveNex
{
	/// <summary>
	/// Screen settings as PlayerConfig saves them.
	/// </summary>
	[System.Serializable]
	public class VideoSettings
	{
		public Resolution resolution;
		public bool fullScreen;
		public bool vSync;
	}
}
