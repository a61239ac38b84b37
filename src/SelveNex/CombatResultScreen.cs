/*
 * Runs the end-of-battle result screen. ShowResultScreen makes one hidden experience widget per
 * party member, plays the victory or defeat title and waits for it to finish. On victory it shows
 * widgets in groups by arena slot, waiting on each group through WaitForCurrentWidgets, and then
 * shows the money reward and the continue prompt. On defeat it raises a dialog with back-to-menu
 * and retry prompts instead. DoUpdate reads input: during the victory sequence, confirm calls Skip
 * to finish all widgets at speed. Once the sequence is done, confirm (or cancel, on defeat) tells
 * the battle controller to finish. Hide destroys the widgets.
 */
using Sellaren.SelveNex;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Sellaren.SelveNex
{
    using UIEvent = Sellaren.UIEvent;

    public class CombatResultScreen : ResultScreen
    {
        [SerializeField]
        private GameObject m_victoryTitle;

        [SerializeField]
        private GameObject m_defeatTitle;

        [SerializeField]
        private ExperienceWidget m_experienceWidgetPrefab;

        /// <summary>
        /// One widget per party member, created each time the screen is shown and destroyed in
        /// Hide.
        /// </summary>
        private List<ExperienceWidget> m_currentWidgets;

        /// <summary>
        /// While false, DoUpdate ignores input; on victory it turns true once the title animation
        /// ends.
        /// </summary>
        private bool m_isSkipable;

        /// <summary>
        /// Set once the screen is waiting for the final confirm; it is true from the start on
        /// defeat.
        /// </summary>
        private bool m_showedResultScreenSequence;

        private bool m_speedUp;

        private int m_widgetsShown;

        private int m_heroCount;

        private Transform m_camera;

        private bool m_showWidgets;

        private bool m_isDefeatScreen;

        protected override IEnumerator ShowResultScreen(bool victory)
        {
            if (m_camera == null)
            {
                m_camera = Singleton<CameraController>.Instance.transform;
            }

            m_currentWidgets = new List<ExperienceWidget>(m_heroCount);
            m_showWidgets = false;

            enabled = true;
            m_speedUp = false;
            m_showedResultScreenSequence = !victory;
            m_isSkipable = !victory;
            m_isDefeatScreen = !victory;
            m_widgetsShown = 0;

            SelveNexGame game = SelveNexGame.ATInstance;
            m_heroCount = game.party.members.Count;
            for (int i = 0; i < m_heroCount; i++)
            {
                m_currentWidgets.Add(Object.Instantiate(m_experienceWidgetPrefab));
                m_currentWidgets[i].gameObject.SetActive(false);
            }

            SetLocalizedResultSprites();

            m_resultScreenAnimator.SetTrigger(victory ? m_victoryID : m_defeatID);
            // One frame passes before the title check, then the loop waits until both title
            // objects are inactive.
            yield return null;
            while (m_victoryTitle.gameObject.activeSelf || m_defeatTitle.gameObject.activeSelf)
            {
                yield return null;
            }

            if (victory)
            {
                var actions = new List<InputActionTagIndex>() { m_skipAction.inputActionTagIndex };
                m_eventBus.FireEvent(new UIEvent.InputBarVisibilityEvent(true));
                m_eventBus.FireEvent(new UIEvent.NotifyCurrentInputActionsEvent(actions));
            }

            m_isSkipable = true;
            if (victory)
            {
                BattleController bc = game.battleController;
                BattlePositionInfo[] heroPositions = bc.currentArena.endCombatPositions;
                Transform[] uiPositions = bc.currentArena.expWidgetAnchors;
                // Slot 0 is shown alone and waited on before the rest.
                if (m_widgetsShown < m_heroCount && heroPositions[0].associatedPawn != null)
                {
                    m_currentWidgets[m_widgetsShown++].SetUp(uiPositions[0], m_camera, heroPositions[0].associatedPawn);
                    yield return StartCoroutine(WaitForCurrentWidgets());
                }

                // Slots 1 and 2 are shown together; for example, with both filled, two widgets are
                // set up and m_widgetsShown rises by two.
                if (m_widgetsShown < m_heroCount
                    && (heroPositions[1].associatedPawn != null || heroPositions[2].associatedPawn != null))
                {
                    if (heroPositions[1].associatedPawn != null && heroPositions[2].associatedPawn != null)
                    {
                        m_currentWidgets[m_widgetsShown++].SetUp(uiPositions[1], m_camera, heroPositions[1].associatedPawn);
                        m_currentWidgets[m_widgetsShown++].SetUp(uiPositions[2], m_camera, heroPositions[2].associatedPawn);
                    }
                    else if (heroPositions[1].associatedPawn != null && m_widgetsShown < m_heroCount)
                    {
                        m_currentWidgets[m_widgetsShown++].SetUp(uiPositions[1], m_camera, heroPositions[1].associatedPawn);
                    }
                    else if (heroPositions[2].associatedPawn != null && m_widgetsShown < m_heroCount)
                    {
                        m_currentWidgets[m_widgetsShown++].SetUp(uiPositions[2], m_camera, heroPositions[2].associatedPawn);
                    }

                    m_showWidgets = true;
                }

                // Slot 3 joins this group only when its pawn is alive.
                if (m_widgetsShown < m_heroCount
                    && heroPositions[3].associatedPawn != null && heroPositions[3].associatedPawn.info.isAlive)
                {
                    m_currentWidgets[m_widgetsShown++].SetUp(uiPositions[3], m_camera, heroPositions[3].associatedPawn);
                    m_showWidgets = true;
                }

                if (m_showWidgets)
                {
                    yield return StartCoroutine(WaitForCurrentWidgets());
                    m_showWidgets = false;
                }

                // Case more than 3 heroes, shouldn't normally happen, but...
                if (m_widgetsShown < m_heroCount)
                {
                    // Slot 3 is visited again here; it is passed over when it was shown above.
                    for (int i = 3; i < heroPositions.Length; i++)
                    {
                        // The condition lets through a dead pawn in slot 3 and any pawn in the
                        // slots above it.
                        if (heroPositions[i].associatedPawn != null
                            && !(i == 3 && heroPositions[i].associatedPawn.info.isAlive))
                        {
                            m_currentWidgets[m_widgetsShown++].SetUp(uiPositions[i], m_camera, heroPositions[i].associatedPawn);
                        }
                    }

                    m_showWidgets = true;
                }

                if (m_showWidgets)
                {
                    yield return StartCoroutine(WaitForCurrentWidgets());
                }

                // The reward shows only for a positive drop.
                if (bc.doshDrop > 0)
                {
                    m_reward.Show(bc.doshDrop.ToString());
                }

                var actions = new List<InputActionTagIndex>() { m_continueAction.inputActionTagIndex };
                m_eventBus.FireEvent(new UIEvent.InputBarVisibilityEvent(true));
                m_eventBus.FireEvent(new UIEvent.NotifyCurrentInputActionsEvent(actions));
                // From here DoUpdate waits for confirm to finish the screen.
                m_showedResultScreenSequence = true;
            }
            else
            {
                var actions = new List<InputActionTagIndex>() { m_backToMenuAction.inputActionTagIndex, m_retryAction.inputActionTagIndex };
                // Defeat shows the defeated message dialog with back-to-menu and retry prompts.
                PopUpDialogData dialogData = new PopUpDialogData(string.Empty, "TID_Defeated_Message", PopUpDialogTextType.TextId, PopUpDialogType.None, null, null);
                m_eventBus.FireEvent(new ATUIEvent.ShowPopupDialogEvent(dialogData));
                m_eventBus.FireEvent(new UIEvent.InputBarVisibilityEvent(true));
                m_eventBus.FireEvent(new UIEvent.NotifyCurrentInputActionsEvent(actions));
            }
        }

        public override void Hide()
        {
            if (m_currentWidgets != null)
            {
                for (int i = m_currentWidgets.Count - 1; i >= 0; i--)
                {
                    Destroy(m_currentWidgets[i].gameObject);
                }
                m_currentWidgets.Clear();
            }

            m_eventBus.FireEvent(new UIEvent.InputBarVisibilityEvent(false));

            base.Hide();
        }

        public override void DoUpdate()
        {
            if (!m_isSkipable)
            {
                return;
            }

            if (!m_showedResultScreenSequence)
            {
                // Checking m_speedUp makes Skip run at most once per showing.
                if (m_input.confirmPressed && !m_speedUp)
                {
                    Skip();
                }
            }
            else if (!m_victoryTitle.gameObject.activeSelf
                     && !m_defeatTitle.gameObject.activeSelf)
            {
                if (m_input.confirmPressed)
                {
                    // Confirm finishes with true, and cancel, only on defeat, finishes with false;
                    // both disable this component.
                    SelveNexGame.ATInstance.battleController.FinishResultScreen(true);
                    enabled = false;
                }
                else if (m_input.cancelPressed && m_isDefeatScreen)
                {
                    SelveNexGame.ATInstance.battleController.FinishResultScreen(false);
                    enabled = false;
                }
            }
        }

        private void Skip()
        {
            m_speedUp = true;
            m_eventBus.FireEvent(new UIEvent.InputBarVisibilityEvent(false));

            for (int i = 0; i < m_currentWidgets.Count; i++)
            {
                m_currentWidgets[i].Skip();
            }

            if (m_widgetsShown < m_heroCount)
            {
                SelveNexGame game = SelveNexGame.ATInstance;
                BattleController bc = game.battleController;
                BattlePositionInfo[] heroPositions = bc.currentArena.endCombatPositions;
                Transform[] uiPositions = bc.currentArena.expWidgetAnchors;

                // j counts occupied slots, and widgets for the first m_widgetsShown occupied slots
                // count as already set up. Example: with one widget shown and slots 0 to 2 filled,
                // slot 0 is passed over and slots 1 and 2 get widgets 1 and 2, shown at speed.
                int j = 0;
                for (int i = 0; i < heroPositions.Length; i++)
                {
                    if (heroPositions[i].associatedPawn != null)
                    {
                        if (j++ >= m_widgetsShown)
                        {
                            m_currentWidgets[m_widgetsShown].SetUp(uiPositions[i], m_camera, heroPositions[i].associatedPawn);
                            m_currentWidgets[m_widgetsShown++].Show(m_speedUp);
                        }
                    }
                }
            }

            m_showWidgets = true;
        }

        private IEnumerator WaitForCurrentWidgets()
        {
            // After a skip the widgets were already shown at speed, so they are not shown again
            // here.
            if (!m_speedUp)
            {
                for (int i = 0; i < m_currentWidgets.Count; i++)
                {
                    m_currentWidgets[i].Show(false);
                }
            }

            // Polls until no widget object is active. The yield comes before the break, so at
            // least one frame always passes.
            while (true)
            {
                bool blocked = false;
                for (int i = 0; i < m_currentWidgets.Count; i++)
                {
                    if (m_currentWidgets[i].gameObject.activeSelf)
                    {
                        blocked = true;
                    }
                }
                yield return null;
                if (!blocked)
                {
                    break;
                }
            }
        }
    }

}
