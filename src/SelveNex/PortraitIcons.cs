/*
 * Singleton holding four characters' portrait sprite lists and background colours.
 * SetPortraitImage picks a character's list and colour by player type, sets the override sprite on
 * the given image and the colour on the given background image.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Sellaren.SelveNex
{
    public class PortraitIcons : Singleton<PortraitIcons>
    {
        /// <summary>
        /// Each value's integer is used directly as a list index, so the order must match the
        /// sprite lists: ULTIMATE is 3, so a Finn ULTIMATE portrait reads finnIcons[3]. A value
        /// past a list's end throws ArgumentOutOfRangeException.
        /// </summary>
        public enum PortraitIconTypes
        {
            HIT,
            IDLE,
            SKRONKED,
            ULTIMATE,
            MINORDAMAGE,
            ALMOSTSKRONKED,
            ABILITYNEARBY,
            NONE
        }

        [SerializeField]
        private List<Sprite> finnIcons;

        [SerializeField]
        private List<Sprite> jakeIcons;

        [SerializeField]
        private List<Sprite> bmoIcons;

        [SerializeField]
        private List<Sprite> marcelineIcons;

        [SerializeField]
        private Color finnBGColor;

        [SerializeField]
        private Color jakeBGColor;

        [SerializeField]
        private Color bmoBGColor;

        [SerializeField]
        private Color marcelineBGColor;

        public void SetPortraitImage(ATPlayerPawn.PlayerType playerType, PortraitIcons.PortraitIconTypes iconType, Image image, Image bg)
        {
            // Player types other than the four listed leave both images unchanged.
            switch (playerType)
            {
                case ATPlayerPawn.PlayerType.Finn:
                    image.overrideSprite = finnIcons[(int)iconType];
                    bg.color = finnBGColor;
                    break;
                case ATPlayerPawn.PlayerType.Jake:
                    image.overrideSprite = jakeIcons[(int)iconType];
                    bg.color = jakeBGColor;
                    break;
                case ATPlayerPawn.PlayerType.BMO:
                    image.overrideSprite = bmoIcons[(int)iconType];
                    bg.color = bmoBGColor;
                    break;
                case ATPlayerPawn.PlayerType.Marceline:
                    image.overrideSprite = marcelineIcons[(int)iconType];
                    bg.color = marcelineBGColor;
                    break;
            }
        }
    }
}
