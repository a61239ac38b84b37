/*
 * Lists the bunk effects an enemy currently has and cycles one shared descriptor through them.
 * Setup hides every slot and then fills slots in order with the effects the enemy has. Each
 * OnSelectNewBunkEffect event, subscribed in InitializeElement and removed in Clean, hides the
 * descriptor and advances the selection. DisplayDialog and WaitForTransitionEnd then show the
 * descriptor again for the new effect. m_transitioning blocks further selections until the
 * descriptor has left the hidden state.
 */
namespace Sellaren.SelveNex
{
    using System;
    using UnityEngine;
    using System.Collections.Generic;
    using System.Collections;

    public class AnalyzeBunkEffectContainer : AnalyzeElementContainer
    {
        [SerializeField] AnalyzeElement bunkDescriptor;

        /// <summary>
        /// -1 means nothing is selected yet, so the first selection lands on element 0.
        /// </summary>
        int m_selectedEffect = -1;
        int m_totalEffects = 0;
        IBattlePawn m_enemy;
        bool m_transitioning;
        int m_animShowID = Animator.StringToHash("Show");
        int m_animHideID = Animator.StringToHash("Hide");
        int m_animPositionID = Animator.StringToHash("PositionID");
        int m_animStateHiddenID = Animator.StringToHash("Base Layer.HIDDEN");

        public override void InitializeElement(object data = null)
        {
            base.InitializeElement(data);

            AnalyzeController.OnSelectNewBunkEffect += OnSelectNewBunkEffect;
        }

        public override void Setup(IBattlePawn enemy, object data = null)
        {
            m_transitioning = false;
            m_selectedEffect = -1;
            m_totalEffects = 0;
            m_enemy = enemy;

            // Tests one bit per enum member except one, with bit i as 1 << i; an enum of 4 members
            // checks the flags 1, 2 and 4.
            int numEntries = Enum.GetValues(typeof(BunkEffectType)).Length - 1;
            int i;
            AnalyzeBunkEffectElement element;
            for (i = 0; i < m_elements.Length; i++)
            {
                element = (AnalyzeBunkEffectElement)m_elements[i];
                element.gameObject.SetActive(false);
            }

            for (i = 0; i < numEntries; i++)
            {
                BunkEffectType bunkEffect = (BunkEffectType)(1 << i);
                bool hasEffect = enemy.info.CheckBunkEffect(bunkEffect);

                // Effects beyond the slot count are dropped, and matches are packed from slot 0
                // whichever bit they came from.
                if (hasEffect && m_totalEffects < m_elements.Length)
                {
                    m_elements[m_totalEffects].Setup(enemy, bunkEffect);
                    m_elements[m_totalEffects].gameObject.SetActive(true);
                    m_totalEffects++;
                }
            }
        }

        public void OnSelectNewBunkEffect()
        {
            if (!m_transitioning)
            {
                m_transitioning = true;

                if (m_totalEffects > 0)
                {
                    // Wraps around, so three effects select 0, 1, 2, 0. With one effect the
                    // selection stays at 0 after the first press, so later presses reach the else
                    // branch and only clear the lock.
                    int nextElement = (m_selectedEffect + 1) % m_totalEffects;
                    if (nextElement != m_selectedEffect)
                    {
                        bunkDescriptor.SetTrigger(m_animHideID, () =>
                        {
                            return bunkDescriptor.Animator.GetCurrentAnimatorStateInfo(0).fullPathHash != m_animStateHiddenID;
                        });

                        m_selectedEffect = nextElement;

                        StartCoroutine(DisplayDialog());
                    }
                    else
                    {
                        m_transitioning = false;
                    }
                }
                else
                {
                    // With no effects, this only hides the descriptor and releases the lock at
                    // once.
                    bunkDescriptor.SetTrigger(m_animHideID, () =>
                    {
                        return bunkDescriptor.Animator.GetCurrentAnimatorStateInfo(0).fullPathHash != m_animStateHiddenID;
                    });

                    m_transitioning = false;
                }
            }
        }

        public override void Clean()
        {
            base.Clean();

            AnalyzeController.OnSelectNewBunkEffect -= OnSelectNewBunkEffect;
        }

        BunkEffectType GetEffectFromElement(int elementID)
        {
            if (elementID < m_elements.Length)
            {
                AnalyzeBunkEffectElement element = (AnalyzeBunkEffectElement)m_elements[elementID];
                return element.BunkEffect;
            }

            // An index past the slot array yields the enum default.
            return default(BunkEffectType);
        }

        /// <summary>
        /// Maps the effect count to the descriptor's PositionID: 2 for one effect, the selected
        /// index for two effects and -1 for any other count.
        /// </summary>
        int GetDialogDisplayIndex()
        {
            int dialogPosition = -1;

            if (m_totalEffects == 1)
            {
                dialogPosition = 2;
            }
            else if (m_totalEffects == 2)
            {
                dialogPosition = m_selectedEffect;
            }

            return dialogPosition;
        }

        public IEnumerator DisplayDialog()
        {
            // Waits until the hide animation has actually reached HIDDEN before repositioning and
            // showing the descriptor.
            while (bunkDescriptor.Animator.GetCurrentAnimatorStateInfo(0).fullPathHash != m_animStateHiddenID)
            {
                yield return new WaitForEndOfFrame();
            }

            bunkDescriptor.SetInt(m_animPositionID, GetDialogDisplayIndex());
            bunkDescriptor.SetTrigger(m_animShowID);
            bunkDescriptor.Setup(m_enemy, GetEffectFromElement(m_selectedEffect));

            StartCoroutine(WaitForTransitionEnd(m_animStateHiddenID));
        }

        /// <summary>
        /// Keeps m_transitioning set until the descriptor leaves exitState, so a new selection
        /// cannot interrupt the show animation.
        /// </summary>
        public IEnumerator WaitForTransitionEnd(int exitState)
        {
            while (bunkDescriptor.Animator.GetCurrentAnimatorStateInfo(0).fullPathHash == exitState)
            {
                yield return new WaitForEndOfFrame();
            }

            m_transitioning = false;
        }
    }
}
