/*
 * Runs the summon action. It is offered and preselected whenever the boss can summon, and Execute
 * hides the summon effects before the base sequence starts. Animation events then show the
 * effects, call SummonAllies and end the action. Each summon alternates between banana guards and
 * gnomes, starting with banana guards.
 */
using UnityEngine;
using System.Collections;

namespace Sellaren.SelveNex
{
    public class GumbaltSummonAbility : ActionExecutor
    {
        [SerializeField]
        private GameObject m_summonningVFX;
        [SerializeField]
        private GameObject m_summonnVFX1;
        [SerializeField]
        private GameObject m_summonnVFX2;

        bool m_summonBananaGuards = true;

        GumbaltPawnInfo m_info;

        public override bool isAvailable
        {
            get
            {
                return m_info.canSummon;
            }
        }

        public override void Init(BattleAction action)
        {
            base.Init(action);
            m_info = action.owner.info as GumbaltPawnInfo;
        }

        public override bool PreSelectAction()
        {
            return isAvailable;
        }

        /// <summary>
        /// There is no yield here, so the effects are hidden as soon as Execute is called, before
        /// the returned base coroutine runs.
        /// </summary>
        protected override IEnumerator Execute()
        {
            m_summonningVFX.SetActive(false);
            m_summonnVFX1.SetActive(false);
            m_summonnVFX2.SetActive(false);

            return base.Execute();
        }

        public override void HandleAnimationEvent(string key)
        {
            if (key == "UseItem")
            {
                m_info.SummonAllies(m_summonBananaGuards);
                m_summonBananaGuards = !m_summonBananaGuards;
            }            
            else if (key == "vfx1")
            {
                m_summonningVFX.SetActive(true);
            }
            else if (key == "vfx2")
            {
                m_summonnVFX1.SetActive(true);
                m_summonnVFX2.SetActive(true);
            }
            else if (key =="End")
            {
                StartCoroutine(EndAction());
            }
        }
    }
}
