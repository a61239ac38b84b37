/*
 * Shows a hero's experience gain after a battle. SetUp places the widget under the pawn's neck,
 * facing the camera, and tints it for the hero. Show totals the reward and starts ShowRewards.
 * That coroutine either awards the parts one by one through AddExp, which fills the bar with
 * UpdateBar and runs LevelUp on a level gain, or awards everything at once in skip mode. Skip
 * restarts ShowRewards in skip mode, and m_remainingExperience makes the restart grant only what
 * is still unawarded. Ability unlocks raised while awarding are queued and shown during LevelUp.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using TMPro;

namespace Sellaren.SelveNex
{
	public class ExperienceWidget : BaseObject
	{
        [System.Serializable]
        public class HeroColors
		{
            public ATPlayerPawn.PlayerType playerType;
            public Color backgroundColor;
            public Color barColor;
		}

		/// <summary>
		/// Pairs a hero with an unlocked ability so the unlock can wait in m_queuedAbilities until
		/// LevelUp displays it.
		/// </summary>
		private class AbilityNotification
		{
            public ATPlayerPawn.PlayerType playerType;
            public AbilitiesList ability;

            public AbilityNotification(ATPlayerPawn.PlayerType playerType, AbilitiesList ability)
			{
                this.playerType = playerType;
                this.ability = ability;
			}
		}

        /// <summary>
        /// Fill gained per second of UpdateManager.deltaTime. At 1.2, an empty-to-full fill takes
        /// about 0.83 s.
        /// </summary>
        [SerializeField] private float m_updateSpeed = 1.2f;
        /// <summary>
        /// Applied along world up from the neck position, so -0.2 places the widget 0.2 units below
        /// it.
        /// </summary>
        [SerializeField] private float m_verticalOffset = -0.2f;
        [SerializeField] private string m_xpBarFillAudioEvent = "sfx/gui/battle/gen/result_xp_loop";

        /// <summary>
        /// These clip lengths are used as wait durations, so they must match the animator states
        /// that the triggers below start.
        /// </summary>
        [SerializeField] private AnimationClip m_showAnimation;
        [SerializeField] private AnimationClip m_showXPAnimation;
        [SerializeField] private AnimationClip m_levelUpAnimation;
        [SerializeField] private AnimationClip m_hideAnimation;
        [SerializeField] private Animator m_animator;

        [SerializeField] private List<HeroColors> m_heroColors;

        [SerializeField] private Image m_xpBar;
        [SerializeField] private Image m_levelbackground;
        [SerializeField] private TextMeshProUGUI m_levelText;
        [SerializeField] private TextMeshProUGUI m_expPopUp;

        [SerializeField] private Animator m_bonusesAnimator;

        [SerializeField] private GameObject m_overskronkedObject;
        [SerializeField] private GameObject m_lastHitObject;

        [SerializeField] private ResultAbilityUnlock m_abilityUnlock;

        /// <summary>
        /// The trigger hashes are computed once per widget instead of hashing the names on every
        /// SetTrigger call.
        /// </summary>
        private int m_animShowID = Animator.StringToHash("Show");
        private int m_animShowXpID = Animator.StringToHash("ShowXP");
        private int m_animLevelUpID = Animator.StringToHash("LevelUp");
        private int m_animHideID = Animator.StringToHash("Hide");

        private int m_animOverskronkedID = Animator.StringToHash("Overkill");
        private int m_animLastHitID = Animator.StringToHash("LastHit");

        private bool m_show;
        private bool m_levelUp;
        private bool m_speedUp;

        private Vector3 m_offset;

        private float m_currentFillAmount;
        private float m_targetFillAmount;

        private ATPlayerPawn m_pawn;

        private ATPlayerPawn.PlayerType m_playerType;

        /// <summary>
        /// Experience not yet passed to UpgradeManager.AwardExp. AddExp lowers it as each part is
        /// awarded, and the skip path awards whatever is left.
        /// </summary>
        private int m_remainingExperience;

        private bool m_soundIsPlaying;

        private Queue<AbilityNotification> m_queuedAbilities;

        private int m_xpBarFillAudioEventId;

        /// <summary>
        /// Must run before Show, which does nothing while m_pawn is null. m_heroColors needs an
        /// entry for the pawn's player type, because SetColors uses the result of List.Find
        /// directly.
        /// </summary>
        public void SetUp(Transform anchor, Transform camera, ATPlayerPawn pawn)
        {
            m_xpBarFillAudioEventId = Fabric.EventManager.GetIDFromEventName(m_xpBarFillAudioEvent);

            m_offset = Vector3.up * m_verticalOffset;
            transform.position = pawn.info.neck.position + m_offset;
            transform.forward = camera.forward;
            SetColors(pawn.playerType);

            m_pawn = pawn;
            m_playerType = m_pawn.playerType;

            m_levelUp = false;
        }

		public void Show(bool skip)
		{
            // m_show is only ever set to true here, so a widget that has been shown ignores later
            // Show calls.
            if (!m_show && m_pawn != null)
            {
                m_show = true;

                var upgradeManager = Singleton<UpgradeManager>.Instance;
                // Removing the handler before adding it keeps OnAbilityUnlocked subscribed only
                // once.
                upgradeManager.OnAbilityUnlocked -= OnAbilityUnlocked;
                upgradeManager.OnAbilityUnlocked += OnAbilityUnlocked;

                if (m_queuedAbilities == null)
				{
                    m_queuedAbilities = new Queue<AbilityNotification>();
                }

                m_targetFillAmount = 0f;
                m_currentFillAmount = 0f;

                m_speedUp = skip;

                gameObject.SetActive(true);
                m_animator.SetTrigger(m_animShowID);

                var reward = (m_pawn.info as PlayerPawnInfo).expReward;
                // For example, base 30, last hit 10 and overkill 5 give 45 still to award.
                m_remainingExperience = reward.baseExp + reward.lastHitExp + reward.overkillExp;
                
				if (reward.lastHitExp > 0)
				{
                    (m_pawn.bsm as ATPlayerBattleStateMachine).Celebrate();
				}

				StartCoroutine(ShowRewards());
			}
		}

        private void SetColors(ATPlayerPawn.PlayerType playerType)
        {
            var color = m_heroColors.Find(a => a.playerType == playerType);
            m_levelbackground.color = color.backgroundColor;
            m_xpBar.color = color.barColor;
        }

		private IEnumerator ShowRewards()
		{
            // The label shows the level as it stands when this run starts; LevelUp rewrites it
            // after a level is gained.
            var currentLevel = SelveNexGame.ATInstance.playerProgress.GetPlayerLevel(m_playerType);
            m_levelText.text = currentLevel.ToString();

			var upgrades = Singleton<UpgradeManager>.Instance;
			var expInfo = upgrades.GetUpgradeInfo(m_playerType).expInfo;

			// A maxValue of 0 is treated as having no bar to fill. The bar is shown full and only
			// the timing waits run.
			if (expInfo.maxValue != 0)
			{
				var reward = (m_pawn.info as PlayerPawnInfo).expReward;

				// Captured before zeroing so the popup can show the amount the skip grants. For
				// example, if only the base 30 was awarded before Skip, the popup shows 15.
				var awardedExperience = m_remainingExperience;
				if (m_speedUp)
				{
					// The |= keeps a level-up that AddExp had already detected but whose LevelUp
					// had not run when Skip interrupted it.
					m_levelUp |= upgrades.AwardExp(m_playerType, m_remainingExperience);
					m_remainingExperience = 0;

                    // Re-read because AwardExp has changed the hero's progress.
                    expInfo = upgrades.GetUpgradeInfo(m_playerType).expInfo;
				}
				// In normal mode this is the fill before any award and is the starting point for
				// UpdateBar; in skip mode it is already the final fill.
				m_currentFillAmount = expInfo.GetFillValue();

				m_xpBar.fillAmount = m_currentFillAmount;

				if (m_speedUp)
				{
					if (awardedExperience > 0f)
					{
						m_expPopUp.text = awardedExperience.ToString();
						m_animator.SetTrigger(m_animShowXpID);
					}

					yield return new WaitForSeconds(m_showXPAnimation.length);

					if (m_levelUp)
					{
						// The level-up wait is measured from before LevelUp, so the step lasts at
						// least the clip length. With a 1.5 s clip and 0.5 s spent in LevelUp, 1.0
						// s more is waited.
						var showXpTime = UpdateManager.time;
						yield return StartCoroutine(LevelUp());
						var timeLeft = Mathf.Max(m_levelUpAnimation.length - UpdateManager.time + showXpTime, 0f);
						yield return new WaitForSeconds(timeLeft);
					}
				}
				else
				{
					yield return new WaitForSeconds(m_showAnimation.length);

					// Parts are awarded in a fixed order, base then last hit then overkill, each
					// with its own popup and fill. Zero bonuses are skipped, but the base call
					// always runs.
					yield return StartCoroutine(AddExp(reward.baseExp));

					if (reward.lastHitExp > 0)
					{
						yield return StartCoroutine(AddExp(reward.lastHitExp, false, true));
					}

					if (reward.overkillExp > 0)
					{
						yield return StartCoroutine(AddExp(reward.overkillExp, true));
					}
				}
			}
			else
			{
				m_xpBar.fillAmount = 1f;

				if (m_speedUp)
				{
					yield return new WaitForSeconds(m_showXPAnimation.length);
				}
				else
				{
					// With no experience to show, normal mode keeps the widget up for twice the
					// show clip length.
					yield return new WaitForSeconds(m_showAnimation.length * 2);
				}
			}											

			// Both paths end here: the widget plays the hide animation, waits its length and then
			// deactivates.
			m_animator.SetTrigger(m_animHideID);
            yield return new WaitForSeconds(m_hideAnimation.length);
            gameObject.SetActive(false);
        }

        /// <summary>
        /// If both flags are set, lastHit wins; the callers in ShowRewards pass at most one.
        /// </summary>
        private IEnumerator AddExp(int exp, bool overskronked = false, bool lastHit = false)
        {
            if (lastHit)
			{
                m_bonusesAnimator.SetTrigger(m_animLastHitID);
            }
            else if (overskronked)
            {
                m_bonusesAnimator.SetTrigger(m_animOverskronkedID);
            }

            m_expPopUp.text = exp.ToString();
            m_animator.SetTrigger(m_animShowXpID);

			var upgrades = Singleton<UpgradeManager>.Instance;
			// Assigned rather than or-ed, so the flag reflects only whether this award crossed a
			// level.
			m_levelUp = upgrades.AwardExp(m_playerType, exp);
             
			m_remainingExperience -= exp;
			var expInfo = upgrades.GetUpgradeInfo(m_playerType).expInfo;
			// On a level-up the bar first fills to full. LevelUp then empties it, and the second
			// UpdateBar fills it to the new level's progress.
			m_targetFillAmount = m_levelUp ? 1f : expInfo.GetFillValue();				
            var showXpTime = UpdateManager.time;
			yield return StartCoroutine(UpdateBar());

            if (lastHit)
            {
                // Waits until the bonus object has deactivated before timing the rest of the step.
                while (m_lastHitObject.activeSelf)
                {
                    yield return null;                    
                }
            }
            else if(overskronked)
			{
                while (m_overskronkedObject.activeSelf)
				{
                    yield return null;
				}                
            }

			// Pads the step to the show-XP clip length, measured from the start of the fill. If
			// the fill and the bonus wait took longer, the wait is zero.
			var timeLeft = Mathf.Max(m_showXPAnimation.length - UpdateManager.time + showXpTime, 0f);
            yield return new WaitForSeconds(timeLeft);

            if (m_levelUp)
            {
				showXpTime = UpdateManager.time;
                yield return StartCoroutine(LevelUp());
                m_targetFillAmount = expInfo.GetFillValue();
                yield return StartCoroutine(UpdateBar());
                // Cleared so a later Skip does not repeat this level-up through the |= in
                // ShowRewards.
                m_levelUp = false;
				timeLeft = Mathf.Max(m_levelUpAnimation.length - UpdateManager.time + showXpTime, 0f);
				yield return new WaitForSeconds(timeLeft);
            } 
        }

        private IEnumerator LevelUp()
        {
            // In skip mode the bar already shows the final fill, so it is not reset here.
            if (!m_speedUp)
			{
                m_currentFillAmount = 0f;
                m_xpBar.fillAmount = m_currentFillAmount;
            }
            m_animator.SetTrigger(m_animLevelUpID);
            // Unlock notifications are shown before the level label changes; two 0.2 s pauses
            // frame the text update.
            yield return StartCoroutine(NotifyAbilityUnlocks());
            yield return new WaitForSeconds(0.2f);
            var currentLevel = SelveNexGame.ATInstance.playerProgress.GetPlayerLevel(m_playerType);
            m_levelText.text = currentLevel.ToString();
            yield return new WaitForSeconds(0.2f);
        }

        private IEnumerator UpdateBar()
        {
            // The flag lets Skip stop the looping sound if it interrupts the fill.
            m_soundIsPlaying = true;
            Fabric.EventManager.Instance.PostEvent(m_xpBarFillAudioEventId, Fabric.EventAction.PlaySound, gameObject);

            // If the bar is already at or above the target, the loop never runs and the sound
            // stops straight away.
            while (m_currentFillAmount < m_targetFillAmount)
            {
                m_currentFillAmount += UpdateManager.deltaTime * m_updateSpeed;

                // The clamp keeps the last frame from overshooting the target.
                if(m_currentFillAmount >= m_targetFillAmount)
                {
                    m_currentFillAmount = m_targetFillAmount;
                }

                m_xpBar.fillAmount = m_currentFillAmount;

                yield return null;
            }

            Fabric.EventManager.Instance.PostEvent(m_xpBarFillAudioEventId, Fabric.EventAction.StopSound, gameObject);
            m_soundIsPlaying = false;
        }

		#region public functions
		public void Skip()
		{
            if (gameObject.activeSelf)
			{
                // Skip mode is set before the restart so the new ShowRewards awards
                // m_remainingExperience at once. StopAllCoroutines also ends any running AddExp,
                // UpdateBar or LevelUp.
                m_speedUp = true;
                if (m_soundIsPlaying)
				{
                    Fabric.EventManager.Instance.PostEvent(m_xpBarFillAudioEventId, Fabric.EventAction.StopSound, gameObject);
                    m_soundIsPlaying = false;
                }
                StopAllCoroutines();
                StartCoroutine(ShowRewards());
            }
		}

        public void OnAbilityUnlocked(ATPlayerPawn.PlayerType playerType, AbilitiesList ability)
		{
            // Unlocks for other heroes are ignored. m_queuedAbilities is created in Show, so this
            // handler relies on Show having run first.
            if (playerType == m_playerType)
			{
                var abilityShowInfo = new AbilityNotification(playerType, ability);
                if (!m_queuedAbilities.Contains(abilityShowInfo))
				{
                    m_queuedAbilities.Enqueue(abilityShowInfo);
                }
            }
		}
        #endregion

        private IEnumerator NotifyAbilityUnlocks()
		{
            // Polls once per frame and dequeues an entry only when the display reports it is
            // available, so unlocks appear one after another. The loop ends when the queue is
            // empty or there is no display.
            while (m_abilityUnlock != null && m_queuedAbilities.Count > 0)
			{
                if (m_abilityUnlock.Available())
                {
                    var notification = m_queuedAbilities.Dequeue();
                    m_abilityUnlock.Display(notification.playerType, notification.ability);
                }

                yield return new WaitForEndOfFrame();
            }
        }
    }
}
