/*
 * Hosts the pause menu as a set of tabs, each a child menu pushed through MenuManager, and handles
 * pausing, the audio snapshot and the HUD around it. OnMenuInstantiated subscribes to open,
 * double-page and hero-healing events for the container's lifetime. On the first OnMenuOpen call
 * of an opening, the menu pauses the game, hides the HUD, pushes the pause mixer snapshot and
 * subscribes to exit events, and OnClosingMenu undoes these. Prev and next change
 * m_selectedTabIndex and close the current tab menu. SwitchToTab pushes the selected tab's menu
 * type, moves the Selected flag between tab animators and triggers a page turn. The Animating
 * parameter decides m_isActive, which is broadcast together with the tab index.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Sellaren.SelveNex
{
    public class PauseMenuContainer : FrontendMenu, IMenuActionDefiner, IUIEventHandler
    {
        /// <summary>
        /// Indexed in parallel with subMenuDefinitions, because SwitchToTab reads
        /// m_tabAnimators[menuIndex] for the same index.
        /// </summary>
        [SerializeField] private Animator[] m_tabAnimators = null;
        [SerializeField] private Animator m_buttonTabLeftAnimator = null;
        [SerializeField] private Animator m_buttonTabRightAnimator = null;

        public enum MenuAction
        {
            PrevTab,
            NextTab,
            CloseMenu,
        }

        /// <summary>
        /// Index into subMenuDefinitions. PrevTab and NextTab wrap it, and SetSelectedTabType can
        /// set it to -1 when no definition matches.
        /// </summary>
        private int m_selectedTabIndex = 0;
        private FrontendMenu m_currentTabMenu = null;
        private Animator m_currentTabAnimator = null;
        private int m_animHashSelected = Animator.StringToHash("Selected");
        private int m_animHashTurnPage = Animator.StringToHash("TurnPage");
        private int m_animHashDoublePage = Animator.StringToHash("DoublePage");
        private int m_animHashAnimating = Animator.StringToHash("Animating");

        /// <summary>
        /// Makes the setup in OnMenuOpen run once per opening. OnClosingMenu resets it.
        /// </summary>
        private bool m_initialized = false;
        /// <summary>
        /// Set by ExitPauseMenu. When it is false, closing leaves the game paused and the HUD
        /// hidden.
        /// </summary>
        private bool m_unpauseOnClose = true;
        /// <summary>
        /// Stays true after the first call, so DelayedFinishTutorial is started at most once per
        /// instance.
        /// </summary>
        private bool m_trainingTutorialStarted;

        /// <summary>
        /// Tells the menu system that action indices for this menu are MenuAction values, matching
        /// the cast in ExecuteMenuAction.
        /// </summary>
        System.Type IMenuActionDefiner.GetActionIndexType()
        {
            return typeof(MenuAction);
        }

        private void TurnPage()
        {
            m_animator.SetTrigger(m_animHashTurnPage);
        }

        private void SetDoublePage(bool enabled)
        {
            m_animator.SetBool(m_animHashDoublePage, enabled);
        }

        public void PrevTab()
        {
            m_selectedTabIndex--;
            // Wraps backwards: index 0 with 3 tabs becomes -1 and then 2.
            if (m_selectedTabIndex < 0) m_selectedTabIndex = subMenuDefinitions.Count - 1;
            m_buttonTabLeftAnimator.SetTrigger(m_animHashSelected);
            SetDoublePage(false);

            // Only the current tab menu is closed here, and the new index is used the next time
            // SwitchToTab runs.
            m_currentTabMenu.CloseMenu();
        }

        public void NextTab()
        {
            // Wraps forwards: index 2 with 3 tabs becomes 3 % 3 = 0.
            m_selectedTabIndex = (m_selectedTabIndex + 1) % subMenuDefinitions.Count;
            m_buttonTabRightAnimator.SetTrigger(m_animHashSelected);
            SetDoublePage(false);

            m_currentTabMenu.CloseMenu();
        }

        private void SwitchToTab(int menuIndex)
        {
            // PushMenu takes a type, so the prefab's concrete FrontendMenu type is read and the
            // returned instance is kept so that later tab changes can close it.
            FrontendMenu prefab = subMenuDefinitions[menuIndex].prefab.GetComponent<FrontendMenu>();
            Type menuType = prefab.GetType();
            m_currentTabMenu = MenuManager.Instance.PushMenu(menuType);

            // Null on the first switch, when no tab has been marked Selected yet.
            if (m_currentTabAnimator != null)
            {
                m_currentTabAnimator.SetBool(m_animHashSelected, false);
            }

            m_currentTabAnimator = m_tabAnimators[menuIndex];
            m_currentTabAnimator.SetBool(m_animHashSelected, true);

            TurnPage();
        }

        private void SetSelectedTabType(Type menuType)
        {
            // FindIndex returns -1 when no definition matches, and that value is stored unchanged.
            m_selectedTabIndex = subMenuDefinitions.FindIndex(x => x.prefab.GetType() == menuType);
        }

        public override void OnMenuInstantiated()
        {
            base.OnMenuInstantiated();
            // These stay registered until OnDestroy, so an open request is heard while the
            // container is closed.
            m_UIEventBus.RegisterHandler<ATUIEvent.OpenPauseMenuEvent>(this);
            m_UIEventBus.RegisterHandler<ATUIEvent.PauseMenuDoublePageEvent>(this);
            m_UIEventBus.RegisterHandler<ATUIEvent.StartHeroHealingEvent>(this);
            m_UIEventBus.RegisterHandler<ATUIEvent.StopHeroHealingEvent>(this);
        }

        protected override void OnMenuOpen()
        {
            base.OnMenuOpen();
            if (!m_initialized)
            {
                m_unpauseOnClose = true;
                m_initialized = true;
                m_UIEventBus.RegisterHandler<ATUIEvent.ExitPauseMenuEvent>(this);
                m_animator.AddParameterListener(m_animHashAnimating, this.OnAnimatingParameterChanged);
				// This push is paired with the pop in OnClosingMenu.
				MixSystemController.Instance.PushMixerSnapshot(MixerSnapshotType.Pause);
                InGameUI.Instance.HideCurrentHUD();
                SelveNexGame.ATInstance.PauseGame();
            }

            PlayerProgress playerProgress = SelveNexGame.ATInstance.playerProgress;
            // While the Notebook tutorial is finished and Training is not, the menu opens on the
            // heroes tab.
            if (!playerProgress.HasFinishedTutorial(Tutorial.Type.Training) && playerProgress.HasFinishedTutorial(Tutorial.Type.Notebook))
            {
                SetSelectedTabType(typeof(PauseMenuHeroes));
            }

            // Each OnMenuOpen call pushes the tab at the current index, which may have been
            // preselected by hero-healing events.
            SwitchToTab(m_selectedTabIndex);
        }

        public void OnHeroTrainingTutorialStarted()
        {
            if (!m_trainingTutorialStarted)
            {
                // The coroutine runs on the game instance, so it does not stop if this menu is
                // disabled or destroyed.
                SelveNexGame.ATInstance.StartCoroutine(DelayedFinishTutorial());
            }
            m_trainingTutorialStarted = true;
        }

        private IEnumerator DelayedFinishTutorial()
        {
            // WaitForSecondsRealtime counts unscaled time, so the delay passes even if pausing
            // stopped scaled time.
            yield return new WaitForSecondsRealtime(1f);

            PlayerProgress playerProgress = SelveNexGame.ATInstance.playerProgress;
            // The check prevents a second finish and save if the tutorial was already completed.
            if (!playerProgress.HasFinishedTutorial(Tutorial.Type.Notebook))
            {
                playerProgress.FinishTutorial(Tutorial.Type.Notebook);
                playerProgress.Save();
            }
        }

        protected override void OnClosingMenu()
        {
            base.OnClosingMenu();
            // Exit events are heard only between opening and closing.
            m_UIEventBus.UnregisterHandler<ATUIEvent.ExitPauseMenuEvent>(this);
            m_animator.RemoveParameterListener(m_animHashAnimating, this.OnAnimatingParameterChanged);
            m_initialized = false;

            if (m_unpauseOnClose)
            {
                InGameUI.Instance.RestoreCurrentHUD();
                SelveNexGame.ATInstance.UnpauseGame();
            }

			MixSystemController.Instance.PopMixerSnapshot();
        }

        /// <summary>
        /// Unsubscribing is skipped while the application quits.
        /// </summary>
        protected override void OnDestroy()
        {
            if (!Game.applicationIsQuitting && m_UIEventBus != null)
            {
                m_UIEventBus.UnregisterHandler<ATUIEvent.OpenPauseMenuEvent>(this);
                m_UIEventBus.UnregisterHandler<ATUIEvent.PauseMenuDoublePageEvent>(this);
                m_UIEventBus.UnregisterHandler<ATUIEvent.StartHeroHealingEvent>(this);
                m_UIEventBus.UnregisterHandler<ATUIEvent.StopHeroHealingEvent>(this);
                m_UIEventBus = null;
            }
            base.OnDestroy();
        }

        private void OnAnimatingParameterChanged(int animParameterHash)
        {
            if (animParameterHash == m_animHashAnimating)
            {
                // The container accepts input only while its page animation is not running, and
                // listeners get the state together with the current tab.
                m_isActive = !m_animator.GetBool(m_animHashAnimating);
                m_UIEventBus.FireEvent(new ATUIEvent.PauseMenuContainerActiveEvent(m_isActive, m_selectedTabIndex));
            }
        }

        protected override void OnAnimatorActiveParamChanged(int paramHash)
        {
            base.OnAnimatorActiveParamChanged(paramHash);

            // Fires only when the animator's Active flag turns false, which marks the container as
            // fully closed.
            if (paramHash == m_animHashActive && !m_animator.GetBool(m_animHashActive))
            {
                m_UIEventBus.FireEvent(new ATUIEvent.PauseMenuClosedEvent());
            }
        }

        public void HideLeftPage()
        {
            FirePageVisibilityEvent(PauseMenuPageType.Left, false);
        }

        public void ShowLeftPage()
        {
            FirePageVisibilityEvent(PauseMenuPageType.Left, true);
        }

        public void HideRightPage()
        {
            FirePageVisibilityEvent(PauseMenuPageType.Right, false);
        }

        public void ShowRightPage()
        {
            FirePageVisibilityEvent(PauseMenuPageType.Right, true);
        }

        public void HideDoublePage()
        {
            FirePageVisibilityEvent(PauseMenuPageType.Double, false);
        }

        public void ShowDoublePage()
        {
            FirePageVisibilityEvent(PauseMenuPageType.Double, true);
        }

        /// <summary>
        /// All six show and hide methods funnel through here, each sending one page type and
        /// visibility state.
        /// </summary>
        private void FirePageVisibilityEvent(PauseMenuPageType pageType, bool visible)
        {
            m_UIEventBus.FireEvent(new ATUIEvent.PauseMenuPageVisibilityEvent(pageType, visible));
        }

        private void ExitPauseMenu(OnPauseContainerClosedAction onClosedAction)
        {
            // Any action other than Unpause leaves the game paused and the HUD hidden when
            // OnClosingMenu runs.
            m_unpauseOnClose = onClosedAction == OnPauseContainerClosedAction.Unpause;
            m_currentTabMenu = null;
            MenuManager.Instance.PopChildren(this);
        }

        void IUIEventHandler.HandleEvent(UIEventBase uiEvent)
        {
            ATUIEvent atEvent = (ATUIEvent)uiEvent;
            switch (atEvent.eventType)
            {
                case ATUIEventType.OpenPauseMenu:
                    // An open request is ignored while the container is already active.
                    if (!m_isActive)
                    {
                        MenuManager.Instance.PushMenu(typeof(PauseMenuContainer));
                    }
                    break;
                case ATUIEventType.ExitPauseMenu:
                    // Exit requests are ignored while the container is inactive, including during
                    // its Animating phase.
                    if (m_isActive)
                    {
                        ATUIEvent.ExitPauseMenuEvent exitEvent = (ATUIEvent.ExitPauseMenuEvent)atEvent;
                        ExitPauseMenu(exitEvent.onCloseAction);
                    }
                    break;
                case ATUIEventType.DoublePage:
                    ATUIEvent.PauseMenuDoublePageEvent doubleEvent = (ATUIEvent.PauseMenuDoublePageEvent)atEvent;
                    SetDoublePage(doubleEvent.active);
                    break;
                // The healing events only change the index, and the tab changes when SwitchToTab
                // next runs.
                case ATUIEventType.StartHeroHealing:
                    SetSelectedTabType(typeof(PauseMenuHeroes));
                    break;
                case ATUIEventType.StopHeroHealing:
                    SetSelectedTabType(typeof(PauseMenuInventory));
                    break;
            }
        }

        /// <summary>
        /// The cast is valid because GetActionIndexType declares MenuAction as this menu's action
        /// type.
        /// </summary>
        protected override void ExecuteMenuAction(MenuActionType actionType)
        {
            switch ((MenuAction)actionType)
            {
                case MenuAction.PrevTab:
                    PrevTab();
                    break;
                case MenuAction.NextTab:
                    NextTab();
                    break;
                case MenuAction.CloseMenu:
                    ExitPauseMenu(OnPauseContainerClosedAction.Unpause);
                    break;
            }
        }
    }
}
