using UnityEngine;

namespace Sellaren.SelveNex
{
	/// <summary>
	/// A place where the boat lands. Its transform is where the party steps ashore, and its scene
	/// is streamed in on docking and closed again when the party boards.
	/// </summary>
	public class Dock : MonoBehaviour
	{
		[Tooltip("Scene opened when the boat docks here and closed when the party boards again")]
		public string sceneName;

		[Tooltip("Should the screen fade in once the party has landed?")]
		[SerializeField]
		private bool m_fadeIn = true;

		public bool ShouldFadeIn()
		{
			return m_fadeIn;
		}
	}
}
