/*
 * Shows an animated money counter. Once player progress loads, it displays the current total,
 * subscribes to dosh-only reward events and hides itself. Each nonzero collection is queued as
 * collected amount, previous total and new total; the object is then shown with the previous total
 * and Visible is set. The state callbacks drain the queue one entry at a time: entering shows the
 * head amount, and exiting shows that entry's new total, dequeues it and fires ShowMore if entries
 * remain. The object hides again when Active goes false.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TMPro;

namespace Sellaren.SelveNex
{
    public class HUDDoshContainer : MonoBehaviour
    {
        [SerializeField]
        private TextMeshProUGUI m_DoshAmountTextItem = null;
        [SerializeField]
        private TextMeshProUGUI m_DoshAmountTextOutlineItem = null;
        [SerializeField]
        private TextMeshProUGUI m_DoshCollectedTextItem = null;

        private AnimatorWrapper m_animator = null;
        private int m_animHashActive = Animator.StringToHash("Active");
        private int m_animHashVisible = Animator.StringToHash("Visible");
        private int m_animHashShowMore = Animator.StringToHash("ShowMore");

        struct CollectedDoshData
        {
            public int collectedDosh;
            public int prevTotal;
            public int newTotal;
        }

        private CollectedDoshData m_currentDosh = new CollectedDoshData();
        private List<CollectedDoshData> m_doshToProcess = new List<CollectedDoshData>();

        /// <summary>
        /// The space is a literal between digit placeholders, so 1234 renders as "1 234".
        /// </summary>
        private const string m_numberFormat = "# ##0";

        private void Start()
        {
            m_animator = GetComponent<AnimatorWrapper>();
            StartCoroutine(InitOnPlayerProgressLoaded());
        }

        private IEnumerator InitOnPlayerProgressLoaded()
        {
            // Waits one frame at a time until progress reports loaded, so the first total shown is
            // the saved one.
            var game = SelveNexGame.ATInstance;
            while (!game.playerProgress.isLoaded) yield return null;
            
            SetDoshAmount(game.playerProgress.money);
            SetCollectedDoshText("0");
        
            // Subscribing only after load means no collection event is handled before the counter
            // is initialized.
            game.playerProgress.OnRewardReceivedOnlyDosh += OnDoshCollected;
            gameObject.SetActive(false);
        }

        public void OnDestroy()
        {
            // Checks that the game and its progress still exist before unsubscribing.
            if(SelveNexGame.ATInstance && SelveNexGame.ATInstance.playerProgress != null)
            {
                SelveNexGame.ATInstance.playerProgress.OnRewardReceivedOnlyDosh -= OnDoshCollected;
            }
        }

        public void OnDoshCollected(int collectedDosh, int prevTotal, int newTotal)
        {
            // A collection of 0 is ignored and neither queues an entry nor shows the counter.
            if (collectedDosh != 0)
            {
                AddDosh(collectedDosh, prevTotal, newTotal);
                gameObject.SetActive(true);
                // Starting from the previous total lets the exit callback step the display up to
                // the new total.
                SetDoshAmount(prevTotal);
                m_animator.SetBool(m_animHashVisible, true);
                m_animator.AddParameterListener(m_animHashActive, OnActiveParamChanged);
            }
        }

        private void OnActiveParamChanged(int paramHash)
        {
            if (paramHash == m_animHashActive && !m_animator.GetBool(m_animHashActive))
            {
                m_animator.RemoveParameterListener(m_animHashActive, OnActiveParamChanged);
                gameObject.SetActive(false);
            }
        }

        private void AddDosh(int collectedDosh, int prevTotal, int newTotal)
        {
            CollectedDoshData newDosh = new CollectedDoshData();
            newDosh.collectedDosh = collectedDosh;
            newDosh.prevTotal = prevTotal;
            newDosh.newTotal = newTotal;
            m_doshToProcess.Add(newDosh);
        }

        private void SetDoshAmount(int dosh)
        {
            string dosString = dosh.ToString(m_numberFormat);
            m_DoshAmountTextItem.SetText(dosString);
            m_DoshAmountTextOutlineItem.SetText(dosString);
        }

        private void SetCollectedDosh(int dosh)
        {
            string dosString = dosh.ToString(m_numberFormat);
            m_DoshCollectedTextItem.SetText(dosString);
        }

        private void SetCollectedDoshText(string text)
        {
            m_DoshCollectedTextItem.SetText(text);
        }

        public void OnDoshCollectedStateEnter()
        {
            // Process new collect while animating
            if (m_doshToProcess.Count > 0)
            {
                // The head entry is only read here; the exit callback removes it. With an empty
                // queue, the collected text is blanked and m_currentDosh keeps the last entry.
                m_currentDosh = m_doshToProcess[0];
                SetCollectedDosh(m_currentDosh.collectedDosh);
            }
            else
            {
                SetCollectedDoshText(string.Empty);
            }
        }

        public void OnDoshCollectedStateExit()
        {
            // With an empty queue, this rewrites the new total of the last processed entry.
            SetDoshAmount(m_currentDosh.newTotal);

            // Remove collected from queue
            if (m_doshToProcess.Count > 0)
            {
                m_doshToProcess.RemoveAt(0);

                // Check if more dosh batch to show on next animation
                if (m_doshToProcess.Count > 0)
                {
                    // Asks the animator to replay the collect state for the next queued entry.
                    m_animator.SetTrigger(m_animHashShowMore);
                }
            }
        }
    }
} // namespace Sellaren.SelveNex
