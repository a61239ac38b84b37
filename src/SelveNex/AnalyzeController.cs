/*
 * Drives the enemy analysis overlay during a battle: it pages through the enemy team, shows each
 * enemy's level and health, and exposes icon and text lookups for other UI elements. Begin wires
 * private handlers to its own events, shows the panel and hands control to the arena's analyze
 * camera. Per-frame input becomes InputDetected events, and switching enemy is queued until the
 * hide animation reports back. Input stays off while the panel animates and is shut off again each
 * time the object is enabled.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Sellaren.SelveNex
{
    public class AnalyzeController : AnalyzeElementContainer
    {
        [SerializeField]
        private GameObject m_toggleButton;
        [SerializeField]
        private GameObject m_cancelButton;

        /// <summary>
        /// Signatures for the public events below, which other analyze elements subscribe to
        /// alongside this class's own internal handlers.
        /// </summary>
        public delegate void OnInputDetectedHandler(InputType inputType);
        public delegate void OnSelectNewCharacterHandler(IBattlePawn pawn);
        public delegate void OnSelectNewBunkEffectHandler();

        public delegate void OnAnalyzeEventHandler();

        private int m_animShowID = Animator.StringToHash("Show");
        private int m_animShowFirstID = Animator.StringToHash("ShowFirst");
        private int m_animHideID = Animator.StringToHash("Hide");
        /// <summary>
        /// Full-path hash of layer 0's idle state, compared in HandleInput so that input is ignored
        /// mid-animation.
        /// </summary>
        private int m_animIdleID = Animator.StringToHash("Base Layer.IDLE");

        private ATInputManager m_inputManager;
        private AnalyzeTextController m_analyzeTextController;
        /// <summary>
        /// Snapshot of the enemy team taken in Begin; m_selectedIndex indexes into it and wraps at
        /// both ends.
        /// </summary>
        private IBattlePawn[] m_enemies;
        private int m_selectedIndex;

        private bool m_toggleEnabled;
        private AnalyzeCamera m_analyzeCamera;

        private bool m_inputEnabled;

        public enum InputType
        {
            LB,
            RB,
            Y,
            B,
            LeftStickLeft,
            LeftStickRight
        }

        public enum ArrowType
        {
            Up,
            Down
        }

        private enum EventType
        {
            InputDetected,
            NewCharacter,
            NewBunkEffect,
            AnalyzeBegin,
            AnalyzeEnd,
        }

        [SerializeField]
        private Sprite[] m_attackTypeIcons;

        [SerializeField]
        private Sprite[] m_arrowIcons;

        [SerializeField]
        private Sprite[] m_bunkEffectIcons;

        [SerializeField]
        private TextMeshProUGUI m_enemyLevel;

        [SerializeField]
        private TextMeshProUGUI[] m_enemyHealth;

        [SerializeField]
        private Image m_healthFill;

        public event OnInputDetectedHandler OnInputDetected;
        public event OnSelectNewCharacterHandler OnSelectNewCharacter;
        public event OnSelectNewBunkEffectHandler OnSelectNewBunkEffect;
        public event OnAnalyzeEventHandler OnAnalyzeBegin;
        public event OnAnalyzeEventHandler OnAnalyzeEnd;
        /// <summary>
        /// One-shot queue of work to run when OnInterfaceHiddenAnimated is called, which then
        /// clears it.
        /// </summary>
        private event OnAnalyzeEventHandler OnInterfaceHidden;

        protected override void Awake()
        {
            base.Awake();

            m_game = SelveNexGame.ATInstance;
            m_inputManager = m_game.atInputManager;
            m_animator = GetComponent<Animator>();
            m_analyzeTextController = GetComponent<AnalyzeTextController>();

            // The game is handed this instance during Awake, so registration happens even though
            // Start immediately deactivates the object.
            m_game.RegisterAnalyzeController(this);
        }

        private void Start()
        {
            gameObject.SetActive(false);
        }

        private void OnEnable()
        {
            // Every activation, including the one from OnAnalyzeBeginInternal, restarts at the
            // first enemy with input and both buttons off.
            m_selectedIndex = 0;

            SetInputEnabled(0);
        }

        protected void Update()
        {
            HandleInput();
        }

        public void Begin()
        {
            // Subscribed on every Begin and removed again in OnAnalyzeEndInternal, so repeated
            // sessions do not stack handlers.
            OnAnalyzeBegin += OnAnalyzeBeginInternal;
            OnAnalyzeEnd += OnAnalyzeEndInternal;
            OnInputDetected += OnInputDetectedInternal;
            OnSelectNewCharacter += OnSelectNewCharacterInternal;

            InitializeElement();

            // This activates the object and fires ShowFirst before the enemy list and camera are
            // set up.
            RaiseEvent(EventType.AnalyzeBegin, null);

            m_enemies = m_game.battleController.enemyTeam.ToArray();

            m_toggleButton.SetActive(false);
            m_cancelButton.SetActive(false);

            m_analyzeCamera = GetAnalyzeCamera();
            m_analyzeCamera.Begin(this);

            // Selecting the first enemy runs Setup through OnSelectNewCharacterInternal and then
            // raises NewBunkEffect.
            if (m_enemies != null && m_enemies.Length > 0)
                RaiseEvent(EventType.NewCharacter, m_enemies[0]);
        }

        public override void Setup(IBattlePawn newPawn, object data = null)
        {
            base.Setup(newPawn);

            m_enemyLevel.text = "LVL " + newPawn.info.level;
            m_healthFill.fillAmount = newPawn.info.currentHealthPrcnt;

            // The toggle button is shown only when the pawn has two or more bunk effects; this
            // takes effect on the next SetInputEnabled call.
            m_toggleEnabled = newPawn.info.currentBunkEffects.Count > 1;

            // Every health label gets the same text, e.g. 30 of 50 health gives "30/50".
            foreach (var txt in m_enemyHealth)
                txt.text = newPawn.info.currentHealth + "/" + newPawn.info.maxHealth;
        }

        private void HandleInput()
        {
            if (!m_inputEnabled)
                return;

            // Presses are dropped unless layer 0 is in the idle state, so nothing is handled
            // during show or hide transitions.
            if (m_animator.GetCurrentAnimatorStateInfo(0).fullPathHash != m_animIdleID)
                return;

            // Each pressed button raises its own event, so several presses in one frame are
            // handled in this order.
            if (m_inputManager.pickupWasPressed)
                RaiseEvent(EventType.InputDetected, InputType.Y);

            if (m_inputManager.previousWasPressed)
                RaiseEvent(EventType.InputDetected, InputType.LB);

            if (m_inputManager.nextWasPressed)
                RaiseEvent(EventType.InputDetected, InputType.RB);

            if (m_inputManager.leftWasPressed)
                RaiseEvent(EventType.InputDetected, InputType.LeftStickLeft);

            if (m_inputManager.rightWasPressed)
                RaiseEvent(EventType.InputDetected, InputType.LeftStickRight);

            if (m_inputManager.cancelWasPressed)
                RaiseEvent(EventType.InputDetected, InputType.B);
        }

        private AnalyzeCamera GetAnalyzeCamera()
        {
            return SelveNexGame.ATInstance.battleController.currentArena.analyzeCamera;
        }

        private void SetInputEnabled(int value = 1)
        {
            // Any nonzero value enables input; the default of 1 means a parameterless call turns
            // it on.
            m_inputEnabled = value == 0 ? false : true;

            m_cancelButton.SetActive(m_inputEnabled);
            m_toggleButton.SetActive(m_toggleEnabled && m_inputEnabled);
        }

        private void OnAnalyzeBeginInternal()
        {
            gameObject.SetActive(true);
            SetTrigger(m_animShowFirstID);
        }

        private void OnAnalyzeEndInternal()
        {
            Clean();

            OnInputDetected -= OnInputDetectedInternal;
            OnSelectNewCharacter -= OnSelectNewCharacterInternal;
            OnAnalyzeBegin -= OnAnalyzeBeginInternal;
            OnAnalyzeEnd -= OnAnalyzeEndInternal;

            SetTrigger(m_animHideID);
            // The 0.2 second delay lets the Hide animation play before the object is deactivated.
            StartCoroutine(DelayedDisabled(0.2f));
        }

        private void OnInputDetectedInternal(InputType inputType)
        {
            switch (inputType)
            {
                case InputType.LB:
                    // C# remainder keeps the sign, so with 3 enemies and index 0 this gives -1,
                    // and the next line wraps it to 2.
                    int newIndex = ((m_selectedIndex - 1) % m_enemies.Length);
                    newIndex += newIndex < 0 ? m_enemies.Length : 0;

                    // With a single enemy the new index equals the current one, so nothing
                    // happens.
                    if (newIndex != m_selectedIndex)
                    {
                        // Input stays off until SetInputEnabled is called again; the actual
                        // selection is deferred until the hide animation reports through
                        // OnInterfaceHiddenAnimated.
                        SetInputEnabled(0);

                        SetTrigger(m_animHideID);
                        SetTrigger(m_animShowID);
                        OnInterfaceHidden += () => RaiseEvent(EventType.NewCharacter, m_enemies[newIndex]);
                        // The index changes immediately, while the NewCharacter event waits for
                        // OnInterfaceHidden.
                        m_selectedIndex = newIndex;
                    }
                    break;

                case InputType.RB:
                    // Forward wrap, e.g. index 2 of 3 enemies gives 0.
                    newIndex = ((m_selectedIndex + 1) % m_enemies.Length);

                    if (newIndex != m_selectedIndex)
                    {
                        SetInputEnabled(0);

                        SetTrigger(m_animHideID);
                        SetTrigger(m_animShowID);
                        OnInterfaceHidden += () => RaiseEvent(EventType.NewCharacter, m_enemies[newIndex]);
                        m_selectedIndex = newIndex;
                    }
                    break;

                case InputType.Y:
                    RaiseEvent(EventType.NewBunkEffect, null);
                    break;

                case InputType.B:
                    // Ending tears down the internal subscriptions and hides and deactivates the
                    // panel.
                    RaiseEvent(EventType.AnalyzeEnd, null);
                    break;

                case InputType.LeftStickLeft:
                case InputType.LeftStickRight:
                    break;
            }
        }

        private void OnSelectNewCharacterInternal(IBattlePawn newPawn)
        {
            Setup(newPawn);
        }

        #region Animations

        public void OnEntryAnimated()
        {
            AnimateEntry();
        }

        public void OnInterfaceHiddenAnimated()
        {
            // Invokes the queued selection once and then clears the queue, so a later hide does
            // not replay it.
            OnInterfaceHidden?.Invoke();
            OnInterfaceHidden = null;
        }

        #endregion Animations

        private void RaiseEvent(EventType eventType, object data)
        {
            switch (eventType)
            {
                case EventType.InputDetected:
                    OnInputDetected((InputType)data);
                    break;

                case EventType.NewCharacter:
                    OnSelectNewCharacter((IBattlePawn)data);
                    // A new character always brings a bunk effect refresh as well.
                    RaiseEvent(EventType.NewBunkEffect, null);
                    break;

                case EventType.NewBunkEffect:
                    OnSelectNewBunkEffect();
                    break;

                case EventType.AnalyzeBegin:
                    OnAnalyzeBegin();
                    break;

                case EventType.AnalyzeEnd:
                    OnAnalyzeEnd();
                    break;
            }
        }

        public Sprite GetAttackTypeIcon(AttackType attackType)
        {
            // Enum values start at 1 for the first icon, e.g. value 1 maps to index 0.
            return m_attackTypeIcons[(int)attackType - 1];
        }

        public Sprite GetArrowIcon(ArrowType arrowType)
        {
            return m_arrowIcons[(int)arrowType];
        }

        public Sprite GetBunkEffectIcon(BunkEffectType bunkEffect)
        {
            int attackTypeIndex = (int)bunkEffect;
            // Takes the base-2 log of the flag value to get its bit position, e.g. 8 gives index
            // 3.
            int index = (int)Mathf.Log(attackTypeIndex, 2); //For bunkEffects enum values are powers of 2.

            return m_bunkEffectIcons[index];
        }

        private IEnumerator DelayedDisabled(float duration)
        {
            yield return new WaitForSeconds(duration);
            gameObject.SetActive(false);
        }

        public string GetPawnName(IBattlePawn pawn)
        {
            string nameID = pawn.info.charNameTextID;
            return m_analyzeTextController.GetPawnName(nameID);
        }

        public string GetEmbarassingFact(IBattlePawn pawn)
        {
            string groupID = pawn.info.charGroupID;
            // The fact is chosen by character group and by the info object's instance ID.
            return m_analyzeTextController.GetLocalizedFact(groupID, pawn.info.GetInstanceID());
        }

        public string GetGameplayTip(IBattlePawn pawn)
        {
            string tipID = pawn.info.charTipTextID;
            return m_analyzeTextController.GetGameplayTip(tipID);
        }

        public string GetBunkEffectTitle(BunkEffectType bunkEffect)
        {
            return m_analyzeTextController.GetBunkEffectTitle(bunkEffect);
        }

        public string GetBunkEffectDescription(BunkEffectType bunkEffect)
        {
            return m_analyzeTextController.GetBunkEffectDescription(bunkEffect);
        }

        public string GetBunkImmunity(BunkEffectType bunkEffect, bool immune)
        {
            return m_analyzeTextController.GetImmunity(bunkEffect, immune);
        }
    }
}
