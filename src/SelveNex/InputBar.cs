/*
 * Shows the button-prompt bar. It listens on the UI event bus for a visibility event and for the
 * list of input action tags to display. Each tag list rebuilds the buttons, looking up the action
 * and its platform button sprite text, and an input-method change rebuilds them again while
 * keeping highlights. Hiding is animated: the Visible animator bool is cleared, and the game
 * object is deactivated only once the animator reports Active as false. Init must run before any
 * event arrives, since it loads the databases and registers the handlers.
 */
namespace Sellaren.SelveNex
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    [RequireComponent(typeof(AnimatorWrapper))]
    public class InputBar : UnscaledUpdateObject, IUIEventHandler
    {
        [SerializeField]
        private Transform m_buttonsContainer;
        [SerializeField]
        private InputBarButton m_buttonPrefab;
        private int m_animHashVisible = Animator.StringToHash("Visible");
        private int m_animHashActive = Animator.StringToHash("Active");
        private InputActionsDatabase m_actionsDB;
        private PlatformButtonsDatabase m_buttonsDB;
        private Dictionary<InputAction, InputBarButton> m_inputBarButtons = new Dictionary<InputAction, InputBarButton>();
        private UIEventBus m_uiEventBus;
        private AnimatorWrapper m_animator;
        private List<InputActionTagIndex> m_buttonTags;

        protected override void Awake()
        {
            base.Awake();
            this.m_animator = base.GetComponent<AnimatorWrapper>();
            // Subscribed in Awake, before Init, and removed in OnDestroy only when the Game
            // singleton and its input manager still exist.
            Singleton<Game>.Instance.inputManager.OnInputMethodChangedEvent += new InputManager.OnInputMethodChangedHandler(this.OnInputMethodChanged);
        }

        public void Init()
        {
            SelveNexGame atInstance = SelveNexGame.ATInstance;
            this.m_uiEventBus = atInstance.uiEventBus;
            ATInputManager atInputManager = atInstance.atInputManager;
            this.m_actionsDB = atInputManager.inputActionsDB;
            this.m_buttonsDB = atInputManager.buttonsDB;
            // The bar starts inactive; the first visibility event with true activates it.
            base.gameObject.SetActive(false);
            this.m_uiEventBus.RegisterHandler<Sellaren.UIEvent.InputBarVisibilityEvent>(this);
            this.m_uiEventBus.RegisterHandler<Sellaren.UIEvent.NotifyCurrentInputActionsEvent>(this);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            if (Singleton<Game>.HasInstance && (Singleton<Game>.Instance.inputManager != null))
            {
                Singleton<Game>.Instance.inputManager.OnInputMethodChangedEvent -= new InputManager.OnInputMethodChangedHandler(this.OnInputMethodChanged);
            }
            if (this.m_uiEventBus != null)
            {
                this.m_uiEventBus.UnregisterHandler<Sellaren.UIEvent.InputBarVisibilityEvent>(this);
                this.m_uiEventBus.UnregisterHandler<Sellaren.UIEvent.NotifyCurrentInputActionsEvent>(this);
                this.m_uiEventBus = null;
            }
        }

        void IUIEventHandler.HandleEvent(UIEventBase uiEvent)
        {
            switch (uiEvent.eventType)
            {
                case UIEventType.SetInputBarVisibility:
                {
                    Sellaren.UIEvent.InputBarVisibilityEvent inputBarVisibilityEvent = (Sellaren.UIEvent.InputBarVisibilityEvent)uiEvent;
                    this.SetInputBarVisibility(inputBarVisibilityEvent.visible);
                    break;
                }
                case UIEventType.NotifyCurrentInputActions:
                {
                    this.m_buttonTags = ((Sellaren.UIEvent.NotifyCurrentInputActionsEvent)uiEvent).buttonTags;
                    this.UpdateButtons();
                    break;
                }
            }
        }

        private void OnInputMethodChanged(InputManager.InputMethod inputMethod)
        {
            // Until a tag list has been received there is nothing to rebuild.
            if (this.m_buttonTags != null)
            {
                // Highlights are recorded per action before the rebuild destroys the old buttons,
                // then reapplied to the new buttons for the same actions.
                List<InputAction> list = new List<InputAction>(this.m_inputBarButtons.Count);
                foreach (KeyValuePair<InputAction, InputBarButton> pair in this.m_inputBarButtons)
                {
                    if (pair.Value.IsHighlighted())
                    {
                        list.Add(pair.Key);
                    }
                }
                this.UpdateButtons();
                for (int i = 0; i < list.Count; i++)
                {
                    InputAction key = list[i];
                    this.m_inputBarButtons[key].EnableHighlight(true);
                }
            }
        }

        private void UpdateButtons()
        {
            this.ClearButtons();
            // Each tag must resolve to a different action, since adding a duplicate key to the
            // dictionary throws.
            for (int i = 0; i < this.m_buttonTags.Count; i++)
            {
                this.AddButton(this.m_actionsDB.GetActionByIndex((int)this.m_buttonTags[i]));
            }
        }

        public void ClearButtons()
        {
            // Child 0 of the container is kept and only later children are removed. Detaching
            // before Destroy drops the child from childCount at once, because Unity finishes
            // Destroy later in the frame, so the loop can end.
            while (this.m_buttonsContainer.childCount > 1)
            {
                Transform child = this.m_buttonsContainer.GetChild(1);
                child.SetParent(null, false);
                UnityEngine.Object.Destroy(child.gameObject);
            }
            this.m_inputBarButtons.Clear();
        }

        public void EnableHighlight(InputActionTagIndex buttonTag, bool enable)
        {
            InputAction actionByIndex = this.m_actionsDB.GetActionByIndex((int)buttonTag);
            // Tags whose action is not currently on the bar are ignored.
            if (this.m_inputBarButtons.ContainsKey(actionByIndex))
            {
                this.m_inputBarButtons[actionByIndex].EnableHighlight(enable);
            }
        }

        private void AddButton(InputAction actionDef)
        {
            InputBarButton button = UnityEngine.Object.Instantiate<InputBarButton>(this.m_buttonPrefab);
            button.transform.SetParent(this.m_buttonsContainer, false);
            // Each new button goes right after child 0, so buttons appear in reverse tag order:
            // tags Retry then Continue display Continue then Retry.
            button.transform.SetSiblingIndex(1);
            ButtonSpriteInfo buttonInfo = this.m_buttonsDB.GetButtonInfo(actionDef.buttonId);
            button.SetButtonImageText(this.m_buttonsDB.GetButtonSpriteText(buttonInfo));
            button.SetText(actionDef.actionNameId);
            this.m_inputBarButtons.Add(actionDef, button);
        }

        public void SetInputBarVisibility(bool visible)
        {
            if (visible)
            {
                // The object is activated before the Visible bool is set, so its animator is
                // running to play the show.
                if (!base.gameObject.activeInHierarchy)
                {
                    base.gameObject.SetActive(true);
                }
            }
            else
            {
                // The listener waits for the hide animation to turn Active off before deactivating
                // the object.
                this.m_animator.AddParameterListener(this.m_animHashActive, new AnimatorWrapper.ParameterChangedDelegate(this.OnAnimatorActiveParamChanged));
            }
            this.m_animator.SetBool(this.m_animHashVisible, visible);
        }

        private void OnAnimatorActiveParamChanged(int paramNameHash)
        {
            // The listener removes itself once Active becomes false, so the deactivation happens
            // once per hide.
            if ((paramNameHash == this.m_animHashActive) && !this.m_animator.GetBool(paramNameHash))
            {
                this.m_animator.RemoveParameterListener(this.m_animHashActive, new AnimatorWrapper.ParameterChangedDelegate(this.OnAnimatorActiveParamChanged));
                base.gameObject.SetActive(false);
            }
        }
    }
}
