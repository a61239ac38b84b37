/*
 * Abstract base for result screens. Awake turns the win and lose sound names into IDs,
 * instantiates the reward widget under its anchor and caches the UI event bus and input manager;
 * Start deactivates the object. Show activates it, plays the win or lose sound and starts the
 * subclass's ShowResultScreen coroutine, and Hide stops that same sound and deactivates it again.
 * SetLocalizedResultSprites lets subclasses swap the victory and defeat title images for the
 * current language.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Sellaren.SelveNex
{
	/// <summary>
	/// Base class for any results screen (battle results, exploration screen results)
	/// </summary>
	public abstract class ResultScreen : BaseObject, IMenuActionDefiner
	{
        /// <summary>
        /// GetActionIndexType returns this enum type, so this screen's action indices are read as
        /// these four values.
        /// </summary>
        public enum MenuAction
        {
            Skip,
            Continue,
            Retry,
            BackToMenu
        }

        [SerializeField]
        protected MenuActionDef m_skipAction;

        [SerializeField]
        protected MenuActionDef m_continueAction;

        [SerializeField]
        protected MenuActionDef m_retryAction;

        [SerializeField]
        protected MenuActionDef m_backToMenuAction;

        [SerializeField]
        protected Animator m_resultScreenAnimator;

        [SerializeField]
        private RewardWidget m_rewardWidgetPrefab;

        [SerializeField]
        private Transform m_rewardAnchor;

        [SerializeField]
        private string m_sndSuccessVfx = "sfx/gui/battle/gen/result_win";

        [SerializeField]
        private string m_sndDefeatVfx = "sfx/gui/battle/gen/result_lose";

		/// <summary>
		/// Serialized, but Awake overwrites it with the ID looked up from the event name, so any
		/// inspector value is replaced at runtime.
		/// </summary>
		[SerializeField]
		private int m_successVfxID;

		[SerializeField]
		private int m_defeatVfxID;

		/// <summary>
		/// Remembers which of the two sounds Show played so that Hide stops the same one; zero
		/// until Show runs.
		/// </summary>
		private int m_currentVfxID;

        protected RewardWidget m_reward;

        protected UIEventBus m_eventBus;

        protected ATInputManager m_input;

        protected int m_victoryID = Animator.StringToHash("Victory");
        
        protected int m_defeatID = Animator.StringToHash("Defeat");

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

        System.Type IMenuActionDefiner.GetActionIndexType()
        {
            return typeof(ResultScreen.MenuAction);
        }

        protected override void Awake()
        {
            base.Awake();

            m_successVfxID = Fabric.EventManager.GetIDFromEventName(m_sndSuccessVfx);
            m_defeatVfxID = Fabric.EventManager.GetIDFromEventName(m_sndDefeatVfx);

            // Created once per screen, parented under the anchor with worldPositionStays false so
            // it takes the anchor's local space.
            m_reward = UnityEngine.Object.Instantiate<RewardWidget>(m_rewardWidgetPrefab, m_rewardAnchor, false);

            m_eventBus = SelveNexGame.ATInstance.uiEventBus;
            m_input = SelveNexGame.ATInstance.atInputManager;
        }

        protected override void Start()
        {
            base.Start();

            // The screen stays hidden from its first active frame until Show is called.
            gameObject.SetActive(false);
        }

		public void Show(bool victory)
		{
            // Activated before the coroutine starts, since Unity refuses StartCoroutine on an
            // inactive GameObject.
            gameObject.SetActive(true);

			m_currentVfxID = victory ? m_successVfxID : m_defeatVfxID;
			Fabric.EventManager.Instance.PostEvent(m_currentVfxID, Fabric.EventAction.PlaySound);

			StartCoroutine(ShowResultScreen(victory));
        }

        protected abstract IEnumerator ShowResultScreen(bool victory);

        /// <summary>
        /// Virtual so subclasses can extend it; the base stops the result sound and deactivates the
        /// screen.
        /// </summary>
        public virtual void Hide()
        {
            Fabric.EventManager.Instance.PostEvent(m_currentVfxID, Fabric.EventAction.StopSound);

            gameObject.SetActive(false);
        }

        /// <summary>
        /// Each language's arrays need at least two sprites, index 0 for layer 0 and 1 for layer 1.
        /// Any unlisted language code takes the default branch shared with English, and "es" and
        /// "es_419" both use the Spanish set.
        /// </summary>
        protected void SetLocalizedResultSprites()
        {
            switch (TextUtils.CurrentLanguage)
            {
                default:
                case "en":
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
    }
}
