/*
 * A basic attack that switches to knife effect settings when the gnome's leg knife is active at
 * Init. Execute passes the knife state to the animator, and the GrabKnife and HideKnife animation
 * events move the knife between leg and hand.
 */
using System.Collections;
using UnityEngine;

namespace Sellaren.SelveNex {
    public class GnomeBasicAbility : BasicAbility {
        [SerializeField] private EffectSettings m_knifeEffectSettigns;

        private bool m_hasKnife;
        private GameObject m_legKnife;
        private GameObject m_handKnife;
        private int m_animHasKnifeID = Animator.StringToHash("HasKnife");

        public override void Init(BattleAction action) {
            base.Init(action);

            var customizations = action.owner.go.GetComponent<GnomePawnCustomization>();
            m_legKnife = customizations.legKnife;
            // Knife ownership is read once, from whether the leg knife is active.
            m_hasKnife = m_legKnife.activeSelf;
            m_handKnife = customizations.armKnife;
            m_currentEffectSettings = m_hasKnife ? m_knifeEffectSettigns : m_effectSettings;

            if (customizations && m_hasKnife)
                GrabKnife(false);
        }

        protected override IEnumerator Execute() {
            m_action.owner.bsm.animator.SetBool(m_animHasKnifeID, m_hasKnife);

            return base.Execute();
        }

        public override void HandleAnimationEvent(string key) {
            switch (key) {
                case "GrabKnife": { GrabKnife(true); break; }
                case "HideKnife": { GrabKnife(false); break; }
                default: { base.HandleAnimationEvent(key); break; }
            }
        }

        void GrabKnife(bool grab) {
            // Exactly one of the two knife objects is visible at a time.
            m_legKnife.SetActive(!grab);
            m_handKnife.SetActive(grab);
        }
    }
}
