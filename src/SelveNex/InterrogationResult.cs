/*
 * Runs the interrogation result screen. StartResultScreen fills in dosh, item and encounter text,
 * picks localized victory and defeat sprites, starts the result animators, and asks the input bar
 * for Continue, plus Retry after a defeat. Showing enables input. DoUpdate then lets confirm close
 * the screen, or, after a defeat, lets attack close it and request a restart. When the animator
 * leaves the state carrying InterrogationResultHidingBehaviour, Hiding hides the input bar and
 * either grants the rewards and raises OnFinished or raises OnRestart.
 */
namespace Sellaren.SelveNex
{
    using System.Collections.Generic;
    using TMPro;
    using UnityEngine;
    using UnityEngine.UI;

    public class InterrogationResult : Singleton<InterrogationResult>
    {
        [SerializeField]
        private Animator m_resultInterrogationAnimator;
        [SerializeField]
        private AnimatorWrapper m_doshAnimator;
        [SerializeField]
        private AnimatorWrapper m_itemAnimator;
        [SerializeField]
        private Animator m_encounterResultAnimator;
        [SerializeField]
        private TextMeshProUGUI m_doshText;
        [SerializeField]
        private TextMeshProUGUI m_xPText;
        [SerializeField]
        private TextMeshProUGUI m_itemText;
        [SerializeField]
        private TextMeshProUGUI m_encounterResult;
        [SerializeField]
        protected MenuActionDef m_continueAction;
        [SerializeField]
        protected MenuActionDef m_retryAction;
        [SerializeField]
        private Image m_ItemImage;

        [Header("Localised results text")]
        [SerializeField]
        private Image m_victoryLayer0Image;
        [SerializeField]
        private Image m_victoryLayer1Image;
        [SerializeField]
        private Image m_defeatLayer0Image;
        [SerializeField]
        private Image m_defeatLayer1Image;
        [SerializeField]
        private Sprite[] m_victoryImages_ENG;
        [SerializeField]
        private Sprite[] m_defeatImages_ENG;
        [SerializeField]
        private Sprite[] m_victoryImages_FRE;
        [SerializeField]
        private Sprite[] m_defeatImages_FRE;
        [SerializeField]
        private Sprite[] m_victoryImages_ITA;
        [SerializeField]
        private Sprite[] m_defeatImages_ITA;
        [SerializeField]
        private Sprite[] m_victoryImages_GER;
        [SerializeField]
        private Sprite[] m_defeatImages_GER;
        [SerializeField]
        private Sprite[] m_victoryImages_SPA;
        [SerializeField]
        private Sprite[] m_defeatImages_SPA;
        
        /// <summary>
        /// Defaults to true; only a defeat enables the retry path in DoUpdate.
        /// </summary>
        private bool m_hasWon = true;
        private InterrogationReward m_currentInterrogationReward;
        /// <summary>
        /// Set when attack closes a lost result; Hiding reads and clears it to choose restart over
        /// finish.
        /// </summary>
        private bool m_shouldRestart;
        private UIEventBus m_eventBus;
        /// <summary>
        /// False from StartResultScreen until Showing is called, and cleared by the first close
        /// press, so one press is acted on per display.
        /// </summary>
        private bool m_isShowing;
        private int m_animHideID = Animator.StringToHash("Hide");
        private int m_animShowID = Animator.StringToHash("Show");
        private int m_animVisibleID = Animator.StringToHash("Visible");
        private int m_animSuccessID = Animator.StringToHash("Success");
        private int m_animItemID = Animator.StringToHash("Item");
        private int m_animDoshID = Animator.StringToHash("Dosh");

        private event InterrogationResultFinishedHandler OnFinishedEvent;

        public event InterrogationResultFinishedHandler OnFinished
        {
            add
            {
                this.OnFinishedEvent += value;
            }
            remove
            {
                this.OnFinishedEvent -= value;
            }
        }

        private event InterrogationResultFinishedHandler OnRestartEvent;

        public event InterrogationResultFinishedHandler OnRestart
        {
            add
            {
                this.OnRestartEvent += value;
            }
            remove
            {
                this.OnRestartEvent -= value;
            }
        }

        protected override void Start()
        {
            base.Start();
            this.m_eventBus = SelveNexGame.ATInstance.uiEventBus;
        }

        public override void DoUpdate()
        {
            InputManager inputManager = SelveNexGame.ATInstance.inputManager;
            // Confirm is checked first: if both buttons are pressed in one frame, the screen
            // closes as a finish, not a restart.
            if (inputManager.confirmWasPressed && this.m_isShowing)
            {
                this.m_isShowing = false;
                this.m_doshAnimator.SetTrigger(this.m_animHideID);
                this.m_itemAnimator.SetTrigger(this.m_animHideID);
                this.m_resultInterrogationAnimator.SetBool(this.m_animVisibleID, false);
            }
            else if (inputManager.attackWasPressed && this.m_isShowing && !this.m_hasWon)
            {
                this.m_isShowing = false;
                this.m_doshAnimator.SetTrigger(this.m_animHideID);
                this.m_itemAnimator.SetTrigger(this.m_animHideID);
                this.m_resultInterrogationAnimator.SetBool(this.m_animVisibleID, false);
                this.m_shouldRestart = true;
            }
        }

        protected void SetLocalizedResultSprites()
        {
            switch (TextUtils.CurrentLanguage)
            {
                case "en":
                default:
                    // Every sprite array needs at least two entries, index 0 and 1 for the two
                    // layers; any language code not listed falls back to English.
                    m_victoryLayer0Image.sprite = m_victoryImages_ENG[0];
                    m_victoryLayer1Image.sprite = m_victoryImages_ENG[1];
                    m_defeatLayer0Image.sprite = m_defeatImages_ENG[0];
                    m_defeatLayer1Image.sprite = m_defeatImages_ENG[1];
                    break;
                case "fr":
                    m_victoryLayer0Image.sprite = m_victoryImages_FRE[0];
                    m_victoryLayer1Image.sprite = m_victoryImages_FRE[1];
                    m_defeatLayer0Image.sprite = m_defeatImages_FRE[0];
                    m_defeatLayer1Image.sprite = m_defeatImages_FRE[1];
                    break;
                case "it":
                    m_victoryLayer0Image.sprite = m_victoryImages_ITA[0];
                    m_victoryLayer1Image.sprite = m_victoryImages_ITA[1];
                    m_defeatLayer0Image.sprite = m_defeatImages_ITA[0];
                    m_defeatLayer1Image.sprite = m_defeatImages_ITA[1];
                    break;
                case "de":
                    m_victoryLayer0Image.sprite = m_victoryImages_GER[0];
                    m_victoryLayer1Image.sprite = m_victoryImages_GER[1];
                    m_defeatLayer0Image.sprite = m_defeatImages_GER[0];
                    m_defeatLayer1Image.sprite = m_defeatImages_GER[1];
                    break;
                case "es":
                case "es_419":
                    m_victoryLayer0Image.sprite = m_victoryImages_SPA[0];
                    m_victoryLayer1Image.sprite = m_victoryImages_SPA[1];
                    m_defeatLayer0Image.sprite = m_defeatImages_SPA[0];
                    m_defeatLayer1Image.sprite = m_defeatImages_SPA[1];
                    break;
            }
        }

        internal void StartResultScreen(string title, InterrogationReward interrogationReward, bool hasWon)
        {
            Debug.Log("InterrogationResult::StartResultScreen, hasWon: " + hasWon);
            m_hasWon = hasWon;
            if (!m_hasWon)
            {
                // On defeat Retry is listed before Continue; the input bar places each new button
                // ahead of the earlier ones, so Continue shows first.
                List<InputActionTagIndex> buttonsIndex = new List<InputActionTagIndex> { m_retryAction.inputActionTagIndex, m_continueAction.inputActionTagIndex };
                m_eventBus.FireEvent(new Sellaren.UIEvent.InputBarVisibilityEvent(true));
                m_eventBus.FireEvent(new Sellaren.UIEvent.NotifyCurrentInputActionsEvent(buttonsIndex));
            }
            else
            {
                List<InputActionTagIndex> buttonsIndex = new List<InputActionTagIndex> { m_continueAction.inputActionTagIndex };
                m_eventBus.FireEvent(new Sellaren.UIEvent.InputBarVisibilityEvent(true));
                m_eventBus.FireEvent(new Sellaren.UIEvent.NotifyCurrentInputActionsEvent(buttonsIndex));
            }

            this.m_currentInterrogationReward = interrogationReward;
            base.gameObject.SetActive(true);
            // Input stays ignored until Showing runs.
            this.m_isShowing = false;

            SetLocalizedResultSprites();

            this.m_doshText.text = interrogationReward.dosh.ToString();
            // The dosh panel's bool is true only for a positive amount, e.g. 0 dosh gives false.
            this.m_doshAnimator.SetBool(this.m_animDoshID, interrogationReward.dosh > 0);
            if (interrogationReward.item != ATItemsManager.ItemsList.None)
            {
                ATItemsManager instance = Singleton<ATItemsManager>.Instance;
                // Example: an item titled Rope with itemAmount 3 reads Rope X3.
                this.m_itemText.text = instance.GetItemInfo((int)this.m_currentInterrogationReward.item).title + " X" + this.m_currentInterrogationReward.itemAmount;
                this.m_ItemImage.sprite = instance.GetItemInfo((int)this.m_currentInterrogationReward.item).icon;
            }
            else
            {
                this.m_itemText.text = TextUtils.Translate("No Item", LocalizationType.Generic);
            }
            this.m_itemAnimator.SetBool(this.m_animItemID, interrogationReward.item != ATItemsManager.ItemsList.None);
            this.m_itemAnimator.SetTrigger(this.m_animItemID);
            this.m_resultInterrogationAnimator.SetBool(this.m_animSuccessID, hasWon);
            this.m_resultInterrogationAnimator.SetBool(this.m_animVisibleID, true);
            // Each encounter result is translated and followed by a newline, so two results give
            // two lines with a trailing newline, and an empty array leaves the text empty.
            string str = string.Empty;
            for (int i = 0; i < interrogationReward.encounterResults.Length; i++)
            {
                str = str + TextUtils.Translate(interrogationReward.encounterResults[i], LocalizationType.Generic) + "\n";
            }
            this.m_encounterResult.text = str;
            // A marker object, if given, is activated as soon as the screen opens, before the
            // player continues.
            if (interrogationReward.mapMarkerToShow != null)
            {
                interrogationReward.mapMarkerToShow.SetActive(true);
            }
        }

        public void ShowEncounterResult()
        {
            // Uses the win flag stored by StartResultScreen.
            this.m_encounterResultAnimator.SetBool(this.m_animSuccessID, this.m_hasWon);
            this.m_encounterResultAnimator.SetBool(this.m_animVisibleID, true);
        }

        public void Showing()
        {
            this.m_isShowing = true;
            this.m_doshAnimator.SetTrigger(this.m_animShowID);
            this.m_itemAnimator.SetTrigger(this.m_animShowID);
        }

        public void Hiding()
        {
            // The input bar is hidden on every exit, whether finish or restart.
            this.m_eventBus.FireEvent(new Sellaren.UIEvent.InputBarVisibilityEvent(false));
            if (!this.m_shouldRestart)
            {
                // Rewards are granted only when something listens to OnFinished; with no listener,
                // neither items nor dosh are given.
                if (OnFinishedEvent != null)
                {
                    if (this.m_currentInterrogationReward.item != ATItemsManager.ItemsList.None)
                    {
                        // Items are added one unit per call, so itemAmount 3 makes three AddItem
                        // calls of 1; dosh is granted afterwards, then OnFinished is raised.
                        for (int i = 0; i < this.m_currentInterrogationReward.itemAmount; i++)
                        {
                            Singleton<ATItemsManager>.Instance.AddItem((int)this.m_currentInterrogationReward.item, 1);
                        }
                    }
                    SelveNexGame.ATInstance.playerProgress.RewardOnlyDosh(this.m_currentInterrogationReward.dosh, false);
                    OnFinishedEvent();
                }
            }
            else
            {
                // The flag is cleared before OnRestart is raised, so the next result screen ends
                // as a finish unless attack is pressed again.
                this.m_shouldRestart = false;
                if (OnRestartEvent != null)
                {
                    OnRestartEvent();
                }
                else
                {
                    Debug.LogError("[Interrogation] Restart event missing");
                }
            }
        }
        
        // Nested Types
        public delegate void InterrogationResultFinishedHandler();
    }
}
