/*
 * Applies a customization preset and copies its material to a second skinned mesh; a null preset
 * skips all customization.
 */
using UnityEngine;

namespace Sellaren.SelveNex {
    public class GnomePawnCustomization : PawnCustomization {
        /// <summary>
        /// Read by GnomeBasicAbility to show the knife on the leg or in the hand.
        /// </summary>
        public GameObject legKnife;
        public GameObject armKnife;

        [SerializeField] private SkinnedMeshRenderer m_secondRenderer;

        protected override void Customize(CustomizationPreset preset) {
            if (preset != null) {
                base.Customize(preset);

                m_secondRenderer.material = preset.material;
            }
        }
    }
}
