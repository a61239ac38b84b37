/*
 * Shows or hides a quest marker object according to its quest condition and keeps its HUD compass
 * registration in step. The first check waits until player progress has loaded; later calls come
 * from outside through CheckCondition or the two removal methods.
 */
using UnityEngine;

namespace Sellaren.SelveNex 
{
	public class QuestObjective : MonoBehaviour 
	{
        /// <summary>
        /// Once in (this.transform.position-disappearRadius) of this objective, we will take the hide marker 
        /// from map and hud compass
        /// </summary>
        [SerializeField]
        public float disappearRadius;

        [SerializeField]
        internal QuestCondition questCondition;

        private HUDCompass m_compass;

        [SerializeField]
        public bool shouldShowOnHUD = true;

        public void Start() 
		{
			m_compass = Singleton<InGameUI>.Instance.ExplorationHUD.Compass;

			// If progress is not loaded yet, the check waits for the quest log's loaded event,
			// whose handler unsubscribes itself so it runs once.
			if (SelveNexGame.ATInstance.playerProgress.isLoaded)
			{
                CheckCondition();
			}
			else
			{
                SelveNexGame.ATInstance.playerProgress.questLog.OnQuestLogLoaded += HandleQuestLogLoaded;
			}
		}

        private void HandleQuestLogLoaded()
        {
            SelveNexGame.ATInstance.playerProgress.questLog.OnQuestLogLoaded -= HandleQuestLogLoaded;
            CheckCondition();
        }

        internal void CheckCondition()
        {
            bool valid = questCondition.IsValid();
            gameObject.SetActive(valid);

            // Compass registration is skipped when no compass was found or the marker is not meant
            // for the HUD.
            if (m_compass && shouldShowOnHUD)
            {
                if (valid)
                {
                    m_compass.RegisterQuest(this);
                }
                else
                {
                    m_compass.DeRegisterQuest(this);
                }
            }
        }

        internal void RemoveFromMap()
        {
            gameObject.SetActive(false);

            if( m_compass && shouldShowOnHUD )
            {
                m_compass.DeRegisterQuest(this);
            }

            // Unlike RemoveFromCompass, this also takes the marker off the map.
            MapTrackedObject mapOject = GetComponent<MapTrackedObject>();
            if (mapOject)
            {
                mapOject.DeRegisterObject();
            }
        }

        internal void RemoveFromCompass()
        {
            gameObject.SetActive(false);
            if (m_compass && shouldShowOnHUD)
            {
                m_compass.DeRegisterQuest(this);
            }
        }
	}
}
