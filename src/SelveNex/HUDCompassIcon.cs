/*
 * Represents one quest marker on the compass. Each frame HUDCompass calls SetDistanceAndPos, may
 * clear showDistance when another marker sits close by with a smaller distance, and then calls
 * ShowText. ShowText hides the distance block below 1 and otherwise writes the distance, or blanks
 * it when showDistance is false.
 */
using UnityEngine;
using UnityEngine.UI;			        // Added to give us access to UI game objects
using UnityEngine.Serialization;
using TMPro;

namespace Sellaren.SelveNex
{
    public class HUDCompassIcon : MonoBehaviour
    {
        [SerializeField]
        private GameObject m_distance = null;

        [SerializeField]
        [FormerlySerializedAs("m_DistanceTextItem")]
        private TextMeshProUGUI m_distanceTextItem = null;

        [SerializeField]
        [FormerlySerializedAs("m_DistanceTextOutlineItem")]
        private TextMeshProUGUI m_distanceTextOutlineItem = null;

        /// <summary>
        /// On a boat, the distance text is rewritten only once per this many seconds rather than
        /// every call.
        /// </summary>
        [SerializeField]
        private float boatDistRefreshTime = 0.5f;

        private float boatTime = 0.0f;
        private int currentDistance = 0;

        public float compassPos = 0.0f;
        /// <summary>
        /// Read by HUDCompass to skip markers that have not yet been positioned this frame;
        /// ShowText clears it.
        /// </summary>
        public bool hasNewValues = false;
        public bool showDistance = true;

        private void Awake()
        {
            m_distanceTextItem.SetText(string.Empty);
            m_distanceTextOutlineItem.SetText(string.Empty);
        }

        public void SetDistanceAndPos(int distance, float pos)
        {
            compassPos = pos;
            currentDistance = distance;
            hasNewValues = true;
            // Reset on every update, so a distance stays hidden only if the overlap check clears
            // it again in the same frame.
            showDistance = true;
        }

        public void ShowText()
        {
            // currentDistance is an int, so only a truncated distance of 0 hides the block.
            if(currentDistance >= 1f)
            {
                if(m_distance.activeSelf == false)
                {
                    m_distance.SetActive(true);
                }

                if (SelveNexGame.ATInstance.IsOnBoat)
                {
                    // Text is written when the timer is at 0. With 0.5 s and 0.2 s between calls,
                    // the timer runs 0.2, 0.4, then 0.6 and resets, so text is written on every
                    // third call.
                    if(boatTime == 0)
                    {
                        AddDistanceText();
                    }
                    boatTime += UpdateManager.deltaTime; 
                    if(boatTime > boatDistRefreshTime)
                    {
                        boatTime = 0;
                    }
                }
                else
                {
                    // The timer is reset off the boat, so boarding writes the text on the first
                    // call.
                    boatTime = 0;
                    AddDistanceText();
                }
            }
            else
            {
                if(m_distance.activeSelf)
                {
                    m_distance.SetActive(false);
                }
            }
            hasNewValues = false;
        }
        
        private void AddDistanceText()
        {
            if(showDistance)
            {
                string distanceText = currentDistance.ToString();
                m_distanceTextItem.SetText(distanceText);
                m_distanceTextOutlineItem.SetText(distanceText);
            }
            else
            {
                m_distanceTextItem.SetText(string.Empty);
                m_distanceTextOutlineItem.SetText(string.Empty);
            }
        }

        public void Activate(bool activate)
        {
            gameObject.SetActive(activate);
        }

        public int GetCurrentDistance()
        {
            return currentDistance;
        }
    }
}
