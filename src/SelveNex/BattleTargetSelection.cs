/*
 * Shows target markers over the pawns the player is choosing in battle. StartBattle subscribes to
 * the player battle director. A state change into SelectTarget shows this object, and any other
 * state hides it. Each target-list change moves one marker onto each chosen pawn, tints and scales
 * the markers for friend or foe, and plays a selection sound. DoUpdate then keeps the markers on
 * the stored targets' positions. EndBattle hides the object and removes both handlers.
 */
using Sellaren.SelveNex;
using System.Collections.Generic;
using UnityEngine;

namespace Sellaren.SelveNex
{
    public class BattleTargetSelection : BaseObject
    {
        [SerializeField]
        private float m_offset = 2.5f;

        [SerializeField]
        private List<SpriteRenderer> m_targets;

        [SerializeField]
        private float m_enemyScale = 1.0f;

        [SerializeField]
        private float m_friendScale = 1.0f;

        [SerializeField]
        private Color m_enemyTint;

        [SerializeField]
        private Color m_friendTint;

        [SerializeField]
        private string m_sndSelectEnemyEvent = "sfx/gui/battle/gen/nme_select";

        [SerializeField, HideInInspector]
        private int m_sndSelectEnemyEventID;

        [SerializeField]
        private string m_sndUseItemEvent = "sfx/gui/battle/gen/inv_itm_use";

        [SerializeField, HideInInspector]
        private int m_sndUseItemEventID;

        /// <summary>
        /// Vertical offset built once in Awake from m_offset; with the default 2.5 it is (0, 2.5,
        /// 0), and it is added to this object's position after the markers are placed.
        /// </summary>
        private Vector3 m_offsetV;

        private Vector3 m_friendlyScale;
        private Vector3 m_nonFriendlyScale;

        private BattleController m_battle;
        /// <summary>
        /// The last list handed to SelectTarget, which DoUpdate reads. It starts empty, so DoUpdate
        /// moves nothing before the first selection.
        /// </summary>
        private List<IBattlePawn> m_currentTargets = new System.Collections.Generic.List<IBattlePawn>();


        protected override void Awake()
        {
            base.Awake();

            m_sndSelectEnemyEventID = Fabric.EventManager.GetIDFromEventName(m_sndSelectEnemyEvent);
            m_sndUseItemEventID = Fabric.EventManager.GetIDFromEventName(m_sndUseItemEvent);

            m_offsetV = Vector3.up * m_offset;

            m_battle = SelveNexGame.ATInstance.battleController;

            // Starts hidden with every marker off; a director state change to SelectTarget is what
            // shows it.
            gameObject.SetActive(false);

            var targetsCount = m_targets.Count;
            for (int i = 0; i < targetsCount; i++)
            {
                m_targets[i].gameObject.SetActive(false);
            }

            // Unparent and keep the current scale
            Vector3 scale = transform.localScale;
            transform.parent = null;
            transform.localScale = scale;

            // Uniform scales from the inspector values; the enemy one is rebuilt on each enemy
            // selection in SelectTarget.
            m_friendlyScale = new Vector3(m_friendScale, m_friendScale, m_friendScale);
            m_nonFriendlyScale = new Vector3(m_enemyScale, m_enemyScale, m_enemyScale);
        }

        public void StartBattle()
        {
            // Fetched again so the handlers attach to the controller current at battle start;
            // EndBattle detaches from this same instance.
            m_battle = SelveNexGame.ATInstance.battleController;
            m_battle.playerBattleDirector.OnPlayerActionSelectionStateChanged += OnActionSelectionStateChanged;
            m_battle.playerBattleDirector.OnPlayerTargetSelectionChanged += SelectTarget;
        }

        public void EndBattle()
        {
            gameObject.SetActive(false);

            m_battle.playerBattleDirector.OnPlayerActionSelectionStateChanged -= OnActionSelectionStateChanged;
            m_battle.playerBattleDirector.OnPlayerTargetSelectionChanged -= SelectTarget;
        }

        private void OnActionSelectionStateChanged(PlayerBattleDirector.States newState, PlayerBattleDirector.States lastState, IBattlePawn currentPawn)
        {
            if (newState == PlayerBattleDirector.States.SelectTarget)
            {
                gameObject.SetActive(true);
            }
            else
            {
                // The use-item sound plays when target selection is confirmed (Idle) while the
                // current action is an item use.
                if (newState == PlayerBattleDirector.States.Idle && (currentPawn.battleActions.currentAction.actionType == BattleActionType.UseItem))
                {
                    Fabric.EventManager.Instance.PostEvent(m_sndUseItemEventID);
                }

                if (gameObject != null)
                {
                    gameObject.SetActive(false);
                }

            }
        }

        private void SelectTarget(List<IBattlePawn> newTargets)
        {
            // Keeps the caller's list reference, not a copy, so DoUpdate follows any later changes
            // the caller makes to that list.
            m_currentTargets = newTargets;
            
            // The first target's isBodyPart sets this component's enabled flag.
            enabled = newTargets[0].info.isBodyPart;
           

            Fabric.EventManager.Instance.PostEvent(m_sndSelectEnemyEventID);


            // Every marker is switched off first, so markers left from a larger earlier selection
            // do not stay visible.
            var targetsCount = m_targets.Count;
            for (int i = 0; i < targetsCount; i++)
            {
                m_targets[i].gameObject.SetActive(false);
            }

            // The first target decides the position, team colour and scale for the whole
            // selection, so the list must hold at least one pawn.
            transform.position = newTargets[0].pos;

            bool friendly = (newTargets[0].team == Team.Player);

            Vector3 targetNewScale;
            Color targetNewColor;
            if(friendly)
            {
                targetNewScale = m_friendlyScale;
                targetNewColor = m_friendTint;
            }
            else
            {
                // Set the scale based on enemy size
                float scale = m_enemyScale;

                // Compensating for large sprites
                if (newTargets[0].size > 1)
                {
                    // Example: with m_enemyScale 1.0 and size 3 the scale becomes 1.3; a size of 1
                    // or less keeps the base scale.
                    scale += (0.1f * newTargets[0].size);
                }

                m_nonFriendlyScale = new Vector3(scale, scale, scale);
                targetNewScale = m_nonFriendlyScale;
                targetNewColor = m_enemyTint;
            }

            // One marker is used per target, so newTargets must not hold more pawns than m_targets
            // has markers.
            int revisedTargetCount = newTargets.Count;
            for (int i = 0; i < revisedTargetCount; i++)
            {         
                m_targets[i].color = targetNewColor;
                m_targets[i].GetComponent<RectTransform>().localScale = targetNewScale;
                m_targets[i].gameObject.SetActive(true);
                m_targets[i].transform.position = newTargets[i].pos;
            }

            transform.position = transform.position + m_offsetV;
        }

        public override void DoUpdate()
        {
            // Re-places each marker on its pawn every update, so the markers track pawns that
            // move.
            var targetsCurrentCount = m_currentTargets.Count;
            for (int i = 0; i < targetsCurrentCount; i++)
            {
                m_targets[i].transform.position = m_currentTargets[i].pos;
            }
        }
    }
}
