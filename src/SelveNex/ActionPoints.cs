/*
 * Shows the current action points as text and slides an icon along an AP bar whose fill is points
 * divided by the maximum. StartBattle subscribes to the battle controller's points-changed event
 * and EndBattle unsubscribes. Each change updates the text, plays an increase or decrease
 * animation and sound unless draining, and stores the count in player progress. DoUpdate then
 * animates the bar from the last settled fill to the new target over about one second of
 * UpdateManager time.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using Fabric;

namespace Sellaren.SelveNex
{
    /// <summary>
    /// Sets and animates the bar behind the Action Points text.
    /// </summary>
    public class ActionPoints : BaseObject
    {
        [SerializeField]
        private TextMeshProUGUI m_text;
        [SerializeField]
        private APBarSegment m_APBarMain;
        [SerializeField]
        private GameObject m_APBarIcon;
        [SerializeField]
        private Animator m_iconAnimator;
        [SerializeField]
        private List<GameObject> m_APBarSegmentList;
        /// <summary>
        /// Fill the current animation starts from; it equals m_currentFill when the bar is at rest,
        /// and DoUpdate animates only while the two differ.
        /// </summary>
        private float m_prevFill;
        private float m_currentFill;
        private float m_currentAnimTime;
        private float m_maxActionPoits;
        /// <summary>
        /// Set by DrainAP; while true, point changes still update the text and target fill but skip
        /// the increase and decrease triggers and sounds.
        /// </summary>
        private bool m_drainAP;

        [SerializeField]
        private string m_sndIncreaseAPEvent;
        [SerializeField, HideInInspector]
        private int m_sndIncreaseAPEventID;
        [SerializeField]
        private string m_sndDecreaseAPEvent;
        [SerializeField, HideInInspector]
        private int m_sndDecreaseAPEventID;

        private int m_animIncreaseAPID;
        private int m_animDecreaseAPID;
        private int m_animDrainAPID;

        #region Properties

        public TextMeshProUGUI Text
        {
            get
            {
                return m_text;
            }

            set
            {
                m_text = value;
            }
        }

        public APBarSegment APBarMain
        {
            get
            {
                return m_APBarMain;
            }

            set
            {
                m_APBarMain = value;
            }
        }

        public GameObject APBarIcon
        {
            get
            {
                return m_APBarIcon;
            }

            set
            {
                m_APBarIcon = value;
            }
        }

        public List<GameObject> APBarSegmentList
        {
            get
            {
                return m_APBarSegmentList;
            }

            set
            {
                m_APBarSegmentList = value;
            }
        }
        #endregion

        protected override void Awake()
        {
            base.Awake();

            m_animIncreaseAPID = Animator.StringToHash("IncreaseAP");
            m_animDecreaseAPID = Animator.StringToHash("DecreaseAP");
            m_animDrainAPID = Animator.StringToHash("DrainAP");

            // Event names are resolved to IDs once here, so UpdateActionPoints can post by ID and
            // skip posting when the ID is 0.
            m_sndIncreaseAPEventID = Fabric.EventManager.GetIDFromEventName(m_sndIncreaseAPEvent);
            m_sndDecreaseAPEventID = Fabric.EventManager.GetIDFromEventName(m_sndDecreaseAPEvent);
        }

        #region Public_Methods
        public void StartBattle()
        {
            BattleController battleController = SelveNexGame.ATInstance.battleController;
            battleController.OnAbilityPointsCountChanged += UpdateActionPoints;

            // Starting from 0 makes the first update count as an increase when the battle begins
            // with points above zero.
            m_prevFill = 0;
            m_maxActionPoits = battleController.maxActionPoints;
            // Float division because m_maxActionPoits is a float: 3 points of 6 gives 0.5.
            m_currentFill = battleController.actionPoints / m_maxActionPoits;

            // text needs to be set before the bars
            UpdateActionPoints(battleController.actionPoints);
            UpdateBar(m_currentFill);
        }

        public void EndBattle()
        {
            BattleController battleController = SelveNexGame.ATInstance.battleController;
            // Must mirror the subscription in StartBattle, or UpdateActionPoints keeps running on
            // point changes after the battle.
            battleController.OnAbilityPointsCountChanged -= UpdateActionPoints;
        }

        public void DrainAP(bool startDrain)
        {
            m_iconAnimator.SetBool(m_animDrainAPID, startDrain);
            m_drainAP = startDrain;
        }

        public override void DoUpdate()
        {
            if (m_prevFill != m_currentFill)
            {
                // Mathf.Lerp clamps the time factor to 1; for example, from 0.25 to 0.75 at 0.5
                // seconds gives 0.5.
                float segmentFill = Mathf.Lerp(m_prevFill, m_currentFill, m_currentAnimTime);
                UpdateBar(segmentFill);

                // Once more than a second has passed the animation settles: the start becomes the
                // target and the timer resets for the next change.
                if (m_currentAnimTime > 1)
                {
                    m_prevFill = m_currentFill;
                    m_currentAnimTime = 0f;
                }
                else
                {
                    m_currentAnimTime += UpdateManager.deltaTime;
                }
            }
        }
        #endregion

        #region Private_Methods
        private void UpdateActionPoints(int newAbilityPointsCount)
        {
            // text
            m_text.text = newAbilityPointsCount.ToString();

            // Only the target changes here; the visible bar catches up in DoUpdate.
            m_currentFill = newAbilityPointsCount / m_maxActionPoits;

            if (!m_drainAP)  //If not draining
            {
                //Up or down
                if (m_currentFill > m_prevFill)
                {
                    m_iconAnimator.SetTrigger(m_animIncreaseAPID);
                    if (m_sndIncreaseAPEventID != 0)
                    {
                        Fabric.EventManager.Instance.PostEvent(m_sndIncreaseAPEventID, EventAction.PlaySound, gameObject);
                    }
                }
                else
                {
                    m_iconAnimator.SetTrigger(m_animDecreaseAPID);
                    if (m_sndDecreaseAPEventID != 0)
                    {
                        Fabric.EventManager.Instance.PostEvent(m_sndDecreaseAPEventID, EventAction.PlaySound, gameObject);
                    }
                }
            }

            // Records the raw point count in player progress on every change, draining or not.
            SelveNexGame.ATInstance.playerProgress.currentAP = newAbilityPointsCount;
        }

        private void UpdateBar(float fill)
        {
            Vector3 newPosition = m_APBarIcon.transform.position;
            // Only x is taken from the segment, so the icon keeps its own y and z and slides
            // horizontally; this call also sets the image fill.
            newPosition.x = m_APBarMain.GetIconPositionAndFill(fill).x;
            m_APBarIcon.transform.position = newPosition;
        }
        #endregion

    }
}
