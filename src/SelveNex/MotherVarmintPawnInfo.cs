/*
 * Holds the mother varmint's two arm body parts and a pool of inactive varmint children created at
 * battle start. Battle start and end, turn start and end, and bunk effect changes on the arms are
 * forwarded so the arms act alongside the body. GetChild activates pooled children one at a time
 * for the egg launch, and Retreat clears Shocked and Overheat from all three parts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Sellaren.SelveNex
{
    public class MotherVarmintPawnInfo : AIPawnInfo
    {
        [SerializeField]
        private BodyPart m_leftArm;
        [SerializeField]
        private BodyPart m_rightArm;
        [SerializeField]
        private AIVarmint m_varmintPrefab;
        /// <summary>
        /// Number of varmints created into the pool at each battle start; GetChild cannot return
        /// more than this.
        /// </summary>
        [SerializeField]
        private int m_childCount;

        private List<AIVarmint> m_children;

        public BodyPart leftArm { get { return m_leftArm; } }
        public BodyPart rightArm { get { return m_rightArm; } }

        /// <summary>
        /// Returns the first inactive child after activating it, so repeated calls walk through the
        /// pool; returns false and leaves obj untouched when all are active.
        /// </summary>
        public bool GetChild(ref AIVarmint obj)
        {
            for(int i = 0; i < m_children.Count; ++i)
            {
                if(!m_children[i].go.activeSelf)
                {
                    m_children[i].gameObject.SetActive(true);
                    obj = m_children[i];
                    return true;
                }
            }
            return false;
        }

        public override void StartBattle()
        {
            base.StartBattle();

            m_leftArm.info.StartBattle();
            m_rightArm.info.StartBattle();

            m_leftArm.info.OnBunkEffectsChanged += OnArmBunkEffectsChanged;
            m_rightArm.info.OnBunkEffectsChanged += OnArmBunkEffectsChanged;

            // A new list is made each battle, and each child is created inactive so it stays
            // hidden until launched.
            m_children = new List<AIVarmint>();

            // instantiate the prefabs and cache them to launch then at a later time
            for(int i = 0; i < m_childCount; ++i)
            {
                AIVarmint child = Instantiate(m_varmintPrefab);
                child.gameObject.SetActive(false);
                m_children.Add(child);
            }
        }

        public override void EndBattle(bool victory)
        {
            base.EndBattle(victory);

            m_leftArm.info.EndBattle(victory);
            m_rightArm.info.EndBattle(victory);
        }

        void OnArmBunkEffectsChanged(IBattlePawn pawn, bool add, List<BunkEffectModifier> currentBunkEffetcs)
        {
             // Routes arm effect changes to the state machine, whose UpdateBunkEffects drops them
             // for dead arms or while retreated; starting the effect on add still happens.
             m_owner.bsm.UpdateBunkEffects(pawn, add, currentBunkEffetcs);
            
            if (add)
            {
                pawn.info.StartBunkEffect();
            }
        }

        public override IEnumerator StartNewTurn()
        {
            yield return base.StartNewTurn();

            // Body first, then the left and right arms in turn; each living arm's turn start is
            // awaited before the next.
            if (m_leftArm.isAlive) yield return m_leftArm.info.StartNewTurn();
            if (m_rightArm.isAlive) yield return m_rightArm.info.StartNewTurn();
        }

        public override void EndOfTurn()
        {
            base.EndOfTurn();

            if (m_leftArm.isAlive) m_leftArm.info.EndOfTurn();
            if (m_rightArm.isAlive) m_rightArm.info.EndOfTurn();
        }

        public void Retreat()
        {
            // Clears the same two effect types from each arm and from the body.
            m_leftArm.info.RemoveBunkEffects(BunkEffectType.Shocked | BunkEffectType.Overheat);
            m_rightArm.info.RemoveBunkEffects(BunkEffectType.Shocked | BunkEffectType.Overheat);
            RemoveBunkEffects(BunkEffectType.Shocked | BunkEffectType.Overheat);
        }
    }
}
