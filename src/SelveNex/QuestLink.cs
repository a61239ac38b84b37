/*
 * Shows or hides a set of game objects according to quest conditions. Awake falls back to the
 * single hidden condition field when the array is empty, and to the direct children when no
 * objects are listed. It then evaluates once player progress has loaded, either at once or through
 * OnLoadComplete. After that first evaluation, it listens to quest status changes and side-quest
 * activations and re-evaluates only when the changed quest belongs to one of its conditions.
 * OnDestroy removes these subscriptions unless the application is quitting.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Sellaren.SelveNex
{
    public class QuestLink : MonoBehaviour
    {
        [HideInInspector]
        [SerializeField]
        private QuestCondition m_questCondition;

        [SerializeField]
        private QuestCondition[] m_questConditions = new QuestCondition[0];

        [SerializeField]
        private GameObject[] m_childObjects = new GameObject[0];

        private void Awake()
        {
            if(m_questConditions.Length == 0)
            {
                m_questConditions = new QuestCondition[1];
                m_questConditions[0] = m_questCondition;
            }

            PlayerProgress playerProgress = SelveNexGame.ATInstance.playerProgress;

            if(m_childObjects.Length == 0)
            {
                StoreChildObjects();
            }

            if (playerProgress.isLoaded)
            {
                HandlePlayerProgressLoadComplete();
            }
            else
            {
                // Removing before adding keeps a repeated subscription from doubling the handler,
                // and removing a handler that was never added does nothing.
                playerProgress.OnLoadComplete -= HandlePlayerProgressLoadComplete;
                playerProgress.OnLoadComplete += HandlePlayerProgressLoadComplete;
            }
        }

        private void OnDestroy()
        {
            if (!Singleton<Game>.applicationIsQuitting)
            {
                PlayerProgress playerProgress = SelveNexGame.ATInstance.playerProgress;

                playerProgress.questLog.OnQuestStatusChanged -= HandleQuestStatusChanged;

                playerProgress.questLog.OnSideQuestActivated -= HandleQuestStatusChanged;

                playerProgress.OnLoadComplete -= HandlePlayerProgressLoadComplete;
            }
        }

        /// <summary>
        /// Every condition must hold. An empty array would return true, but Awake never leaves it
        /// empty.
        /// </summary>
        public bool CanActivate()
        {
            for (int i = 0; i < m_questConditions.Length; i++)
            {
                if (!m_questConditions[i].IsValid())
                {
                    return false;
                }
            }

            return true;
        }

        void HandlePlayerProgressLoadComplete()
        {
            PlayerProgress playerProgress = SelveNexGame.ATInstance.playerProgress;

            // Each handler is removed before being added again, so repeated load completions leave
            // exactly one subscription each.
            playerProgress.OnLoadComplete -= HandlePlayerProgressLoadComplete;
            playerProgress.questLog.OnQuestStatusChanged -= HandleQuestStatusChanged;
            playerProgress.questLog.OnSideQuestActivated -= HandleQuestStatusChanged;

            SetChildrenActive(CanActivate(), true);

            playerProgress.questLog.OnQuestStatusChanged += HandleQuestStatusChanged;
            playerProgress.questLog.OnSideQuestActivated += HandleQuestStatusChanged;
        }

        private void SetChildrenActive(bool active = true, bool firstTime = false)
        {
            for (int i = 0, count = m_childObjects.Length; i < count; i++)
            {
                if (m_childObjects[i] != null)
                {
                    // On the first pass, an object that is already active is switched off and then
                    // on again, so it goes through a full deactivate and activate cycle.
                    if (firstTime && active && m_childObjects[i].activeSelf)
                    {
                        m_childObjects[i].SetActive(false);
                    }

                    m_childObjects[i].SetActive(active);
                }
            }
        }

        private void HandleQuestStatusChanged(Quest quest)
        {
            for (int i = 0; i < m_questConditions.Length; i++)
            {
                // Quests are compared by reference, and a change to an unrelated quest leaves the
                // children untouched.
                if (m_questConditions[i].quest == quest)
                {
                    SetChildrenActive(CanActivate());
                    return;
                }
            }
        }

        void StoreChildObjects()
        {
            List<GameObject> children = new List<GameObject>();
            // Only direct children present at Awake are stored; children added later are not
            // tracked.
            for (int i = 0, count = transform.childCount; i < count; i++)
            {
                children.Add(transform.GetChild(i).gameObject);
            }

            m_childObjects = children.ToArray();
        }
    }
}
