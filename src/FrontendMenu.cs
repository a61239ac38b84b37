using System.Collections.Generic;
using UnityEngine;
using Sellaren.SelveNex;

namespace Sellaren
{
    /// <summary>
    /// Base of every menu. MenuManager instantiates it once, then opens and closes it as it is
    /// pushed and popped. Its AnimatorWrapper plays the open and close animations: Visible is set
    /// by the menu, and the animation turns Active off when the menu has finished closing. A menu
    /// without an AnimatorWrapper closes at once.
    /// </summary>
    public class FrontendMenu : UnscaledUpdateObject, IInputActionHandler, IUIEventHandler
    {
        /// <summary>
        /// Actions of the whole menu, whichever option is selected.
        /// </summary>
        [SerializeField]
        protected List<MenuActionDef> globalActionDefinitions = new List<MenuActionDef>();

        /// <summary>
        /// A menu with sub-menus is a container: MenuManager instantiates its sub-menus with it,
        /// and it keeps its focus while a non-exclusive menu is open on top of it.
        /// </summary>
        [SerializeField]
        protected List<FrontendMenuDef> subMenuDefinitions = new List<FrontendMenuDef>();

        [SerializeField]
        private bool m_isExclusive = false;

        [SerializeField]
        private bool m_disableInGameControls = false;

        protected UIEventBus m_UIEventBus;
        protected AnimatorWrapper m_animator;
        protected int m_animHashVisible = Animator.StringToHash("Visible");
        protected int m_animHashActive = Animator.StringToHash("Active");

        protected bool m_isActive = false;
        protected bool m_closing = false;

        private bool m_isOpen = false;
        private FrontendMenu m_parentMenu;

        #region Properties

        public bool IsActive { get { return m_isActive; } }
        public bool IsContainer { get { return subMenuDefinitions != null && subMenuDefinitions.Count > 0; } }
        public bool IsExclusive { get { return m_isExclusive; } }
        public bool DisableInGameControls { get { return m_disableInGameControls; } }

        #endregion

        #region Menu Life Cycle

        /// <summary>
        /// Called by MenuManager right after instantiating the menu; the menu stays hidden until
        /// it is opened.
        /// </summary>
        public virtual void OnMenuInstantiated()
        {
            m_UIEventBus = Singleton<Game>.Instance.uiEventBus;

            m_animator = GetComponent<AnimatorWrapper>();
            if (m_animator != null)
            {
                m_animator.AddParameterListener(m_animHashActive, OnAnimatorActiveParamChanged);
            }

            SetMenuActive(false);
        }

        public void OpenMenu()
        {
            m_isOpen = true;
            m_closing = false;

            SetMenuActive(true);
            SetVisible(true);

            OnMenuOpen();

            OnAvailableInputActionsUpdated();
        }

        protected virtual void OnMenuOpen()
        {
        }

        /// <summary>
        /// Starts closing: the menu takes no more input, OnClosingMenu runs and the close animation
        /// plays. The menu leaves the stack in CloseMenuInternal, once the animation is over.
        /// </summary>
        public void CloseMenu()
        {
            if (m_closing || !m_isOpen)
            {
                return;
            }

            m_closing = true;
            SetMenuActive(false, true);

            OnClosingMenu();

            SetVisible(false);

            if (m_animator == null)
            {
                CloseMenuInternal();
            }
        }

        protected virtual void OnClosingMenu()
        {
        }

        protected virtual void CloseMenuInternal()
        {
            m_closing = false;
            m_isOpen = false;

            SetMenuActive(false);

            Singleton<MenuManager>.Instance.PopMenu();
        }

        protected virtual void OnAnimatorActiveParamChanged(int paramHash)
        {
            if (paramHash == m_animHashActive && m_closing && !m_animator.GetBool(m_animHashActive))
            {
                CloseMenuInternal();
            }
        }

        /// <summary>
        /// The menu stays visible under the one that took the focus, but takes no input.
        /// </summary>
        public virtual void OnLostFocus()
        {
            SetMenuActive(false, true);
        }

        /// <summary>
        /// A menu that was closed while it also stood lower in the stack opens again. A container
        /// runs OnMenuOpen again, which opens its current sub-menu.
        /// </summary>
        public virtual void OnGotFocus()
        {
            if (!m_isOpen)
            {
                OpenMenu();
                return;
            }

            SetMenuActive(true);

            if (IsContainer)
            {
                OnMenuOpen();
            }

            OnAvailableInputActionsUpdated();
        }

        /// <summary>
        /// An inactive menu takes no input; unless keepGameObjectVisible, its GameObject is also
        /// switched off.
        /// </summary>
        protected virtual void SetMenuActive(bool active, bool keepGameObjectVisible = false)
        {
            m_isActive = active;

            if (active || !keepGameObjectVisible)
            {
                gameObject.SetActive(active);
            }
        }

        protected virtual void SetVisible(bool visible)
        {
            if (m_animator != null)
            {
                m_animator.SetBool(m_animHashVisible, visible);
            }
        }

        public void SetParentMenu(FrontendMenu parentMenu)
        {
            m_parentMenu = parentMenu;
        }

        protected void SetExclusive(bool exclusive)
        {
            m_isExclusive = exclusive;
        }

        public List<FrontendMenuDef> GetSubMenuDefs()
        {
            return subMenuDefinitions;
        }

        #endregion

        #region Input

        void IInputActionHandler.OnInputAction(InputActionEventData inputEvent)
        {
            OnInputAction(inputEvent);
        }

        /// <summary>
        /// Runs the first active global action mapped to the pressed button. Input no action takes
        /// goes on to the parent menu when that is a container (a tab hands tab switching to its
        /// container).
        /// </summary>
        protected virtual void OnInputAction(InputActionEventData inputEvent)
        {
            if (m_closing || !m_isActive)
            {
                return;
            }

            if (globalActionDefinitions != null)
            {
                int actionsCount = globalActionDefinitions.Count;
                for (int i = 0; i < actionsCount; ++i)
                {
                    if (globalActionDefinitions[i].IsTriggeredBy(inputEvent.buttonId))
                    {
                        ExecuteMenuAction(globalActionDefinitions[i].menuAction);
                        return;
                    }
                }
            }

            if (m_parentMenu != null && m_parentMenu.IsContainer)
            {
                m_parentMenu.OnInputAction(inputEvent);
            }
        }

        protected virtual void ExecuteMenuAction(MenuActionType actionType)
        {
        }

        /// <summary>
        /// Active global actions marked showOnInputBar.
        /// </summary>
        protected virtual List<InputActionTagIndex> GetAvailableInputActions()
        {
            List<InputActionTagIndex> buttonTags = new List<InputActionTagIndex>();

            if (globalActionDefinitions != null)
            {
                int actionsCount = globalActionDefinitions.Count;
                for (int i = 0; i < actionsCount; ++i)
                {
                    if (globalActionDefinitions[i].showOnInputBar && globalActionDefinitions[i].active)
                    {
                        buttonTags.Add(globalActionDefinitions[i].inputActionTagIndex);
                    }
                }
            }

            return buttonTags;
        }

        /// <summary>
        /// Only the menu on top of the stack shows its actions on the input bar; the bar is hidden
        /// when there are none.
        /// </summary>
        protected void OnAvailableInputActionsUpdated()
        {
            if (m_UIEventBus == null || !Singleton<MenuManager>.HasInstance || Singleton<MenuManager>.Instance.CurrentMenu != this)
            {
                return;
            }

            List<InputActionTagIndex> buttonTags = GetAvailableInputActions();

            m_UIEventBus.FireEvent(new UIEvent.InputBarVisibilityEvent(buttonTags.Count > 0));
            m_UIEventBus.FireEvent(new UIEvent.NotifyCurrentInputActionsEvent(buttonTags));
        }

        #endregion

        #region UI Events

        void IUIEventHandler.HandleEvent(UIEventBase uiEvent)
        {
            HandleEvent(uiEvent);
        }

        protected virtual void HandleEvent(UIEventBase uiEvent)
        {
        }

        #endregion
    }
}
