/*
 * Pause menu option that adds a settable background image colour.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Sellaren.SelveNex
{
    public class PauseMenuButton : FrontendMenuOption
    {
        [SerializeField] private Image bgImage = null;

		public void SetBGImageColor(Color color)
		{
			bgImage.color = color;
		}
	}
}
