using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;	

namespace Sellaren.SelveNex
{
    /// <summary>
    /// Scrolls the compass strip with the camera heading and places quest and waypoint icons along
    /// it with their distances.
    /// </summary>
    [RequireComponent(typeof(Animator))]
    public class HUDCompass : MonoBehaviour
    {
        [SerializeField]
        private Animator	m_animator = null;  
        [SerializeField]
        private Image	m_compassMain = null;                      // The compass image
        [SerializeField]
        private GameObject	m_compassIcon = null;                   // The Icon Prefab

        // Sprites for the quest icons
        [SerializeField]
        private Sprite	m_iconNewQuest = null;
        [SerializeField]
        private Sprite	m_iconMainQuest = null;
        [SerializeField]
        private Sprite	m_iconSideQuest = null;
        [SerializeField]
        private Sprite	m_iconPlayerWaypoint = null;

        private int m_animVisibleID = Animator.StringToHash("Visible");

        private float m_pixelPerAngleDegree;						    // The pixels on the original compass image per 1 degree of rotation
        private float m_iconOffsetPerDegree;                            // The amount the quest icons should move horizontally per 1 degree of rotation

        private bool m_idle;										    // Whether or not the compass is idle.
        private Transform m_camera;                                     // A reference to the players camera

        private Dictionary<QuestObjective, HUDCompassIcon> m_registeredQuests = new Dictionary<QuestObjective, HUDCompassIcon>();
        private GameObject m_playerWaypoint = null;
        private GameObject m_playerWaypointIcon = null;
        private Vector3 m_iconStart;

        private SelveNexGame atGame = null;

        protected void Awake()
        {
            float compassWidth = 2048.0f;
            // 2048 px over 360 degrees, about 5.69 px per degree of camera yaw.
            m_pixelPerAngleDegree = compassWidth / 360f;
            // Equal to 2048/360, so icons and the strip move at the same rate per degree.
            m_iconOffsetPerDegree = 5.688889f;						    // 2048 image pixels make up a circle, so between 90 degrees and -90 there are 1024 image pixels // This is 1024/180 or 568.8889/100

            // Turned on only by HUDCompassBehaviorState when the animator enters its idle state.
            m_idle = false;                                             // By default, the compass will not update until its idle, since it pops out of the menu.
        }

        private void Start()
        {
            SetupPlayerWaypointIcon();

            atGame = SelveNexGame.ATInstance;

            m_camera = Singleton<CameraController>.Instance.transform;
        }

        /// <summary>
        /// If we're idle, we should be first checking the compass rotation and then moving the quest icons to show the correct direction
        /// If we're ready, or have a camera, update the compass rotation first.
        /// </summary>
        public void Update()
        {
            // All of these must hold; a hidden, paused or unspawned HUD skips the whole frame.
            if (m_compassMain && m_idle && !SelveNexGame.ATInstance.IsPaused && m_camera && atGame.partySpawned)
            {
                // Order matters: the waypoint and quest icons are placed relative to the heading
                // found here.
                UpdateCompassRotation();

                UpdatePlayerWaypoint();

                UpdateQuestRotations();
            }
        }

        /// <summary>
        /// Figure out which way the camera is pointing relative to North and rotate the compass so that it is pointing the right way.
        /// </summary>
        private void UpdateCompassRotation()
        {
            // Get Camera Rotation
            Quaternion camRot = Quaternion.LookRotation(m_camera.forward);
            // What is actually the Y rotation - We subtract 180 because Unity uses 360 degrees, but needs cam rotation between 0 and 180/0 and -180
            float y = (camRot.eulerAngles.y - 180.0f) * -1.0f;
            // Set our RectTransform position to move the compass so it reflects where we are looking.
            m_compassMain.rectTransform.localPosition = new Vector3(y * m_pixelPerAngleDegree, 0, 0);
        }

		/// <summary>
		/// Start updating the position of the compass when the animation is idle
		/// </summary>
        public void OnEnterIdle()
        {
            m_idle = true;
        }

        public void OnExitIdle()
        {
            m_idle = false;
        }

        public void ShowCompass()
        {
            // when called we should not asume what the current state is
            m_animator.SetBool(m_animVisibleID, true);
        }

        public void HideCompass()
        {
            // when called we should not asume what the current state is
            m_animator.SetBool(m_animVisibleID, false);
        }

        public void SetPlayerWaypoint(GameObject newTarget)
        {
            m_playerWaypoint = newTarget;

            TurnPlayerWaypointOnOrOff();
        }

        public void TurnPlayerWaypointOnOrOff()
        {
            if (m_playerWaypointIcon != null)
            {
                // The icon is shown only while a waypoint target exists.
                m_playerWaypointIcon.SetActive(m_playerWaypoint != null);
            }
        }

        private void UpdatePlayerWaypoint()
        {
            if(m_playerWaypoint == null)
            {
                return;
            }

            float targetBearing = GetBearingToPoint(m_playerWaypoint.transform);
            // Get the angle in X axis needed for the quest icons to point towards the quest or, if its to the side, the edges.
            targetBearing = Mathf.Clamp(targetBearing, -90.0f, 90.0f);
            // Get how much we have to move our quest icon game objects horizontally so that it points towards the quest.
            float icon_X = m_iconOffsetPerDegree * targetBearing;

            // -16 is the same vertical offset used for quest icons.
            m_playerWaypointIcon.transform.localPosition = new Vector3(icon_X, -16.0f, 0.0f);

        }

        private void SetupPlayerWaypointIcon()
        {
            if (m_playerWaypointIcon != null)
            {
                // Drops any earlier waypoint icon so calling this again leaves only one.
                DestroyObject(m_playerWaypointIcon.gameObject);
            }

            m_playerWaypointIcon = Instantiate(m_compassIcon, transform);

            // set player waypoint icon
            if (m_playerWaypointIcon != null)
            {
                Image img = m_playerWaypointIcon.GetComponentInChildren<Image>();
                img.sprite = m_iconPlayerWaypoint;

                // Activated here and then hidden again at once by the next call if no waypoint is
                // set.
                m_playerWaypointIcon.SetActive(true);
            }

            TurnPlayerWaypointOnOrOff();
        }

        /// <summary>
        /// Create a quest icon under the compass
        /// </summary>
        /// <param name="isSideQuest"> Passes true if we want to create a Side Quest icon </param>
        private HUDCompassIcon CreateQuestIcon(bool isSideQuest)
        {
            // Main and new quest icons keep the prefab sprite; only side quests are given a
            // sprite.
            GameObject go = Instantiate(m_compassIcon, transform);

            if (isSideQuest)
            {
               Image img = go.GetComponentInChildren<Image>();
                if (img != null)
                {
                    img.sprite = m_iconSideQuest;
                }
            }

            go.SetActive(true);
            return go.GetComponent<HUDCompassIcon>();
        }


        /// <summary>
        /// Add a Quest Objective to the Dictionary and create a compass pointer to represent it.
        /// </summary>
        /// <param name="quest"> The Quest Objective to be registered </param>
        public void RegisterQuest(QuestObjective quest)
        {
            // A duplicate register does nothing, so no second icon is made.
            if (m_registeredQuests.ContainsKey(quest))
            {
                return;
            }

            // need this in first line, as we may need to remove the current side quest
            bool isSideQuest = quest.questCondition.quest.isSideQuest;
            
            // A side quest shows only once the quest log has activated it.
            if (isSideQuest && !SelveNexGame.ATInstance.playerProgress.questLog.HasActivatedSideQuest(quest.questCondition.quest))
            {
                return;
            }

            // only add 1 side quest at a time
            if (isSideQuest)
            {
                // Breaking out right after DeRegisterQuest removes the entry is needed; carrying
                // on would enumerate a dictionary that has just changed.
                foreach (KeyValuePair<QuestObjective, HUDCompassIcon> regQuest in m_registeredQuests)
                {
                    QuestObjective curquest = regQuest.Key;
                    if (curquest.questCondition.quest.isSideQuest)
                    {
                        DeRegisterQuest(curquest);
                        break;
                    }
                }
            }
            
            m_registeredQuests.Add(quest, CreateQuestIcon(isSideQuest));
        }

        /// <summary>
        /// Get the questObjective out of the Dictionary and remove it
        /// </summary>
        public void DeRegisterQuest(QuestObjective quest)
        {
            // If the quest exists..
            if (m_registeredQuests.ContainsKey(quest))
            {
                //..destroy its game object..
                Destroy(m_registeredQuests[quest].gameObject);
                //..and remove it from the dictionary.
                m_registeredQuests.Remove(quest);
            }
        }

        /// <summary>
        /// Calculate the distance of our active quests (if any) in meters
        /// </summary>
        private void UpdateQuestRotations()
        {
            // If theleader doesn't exist, return.
            if(atGame.party.leader == null)
            {
                return;
            }

            // Quests reached are collected and removed after the loop, since removing inside the
            // enumeration would break it.
            List<QuestObjective> questsToRemove = null;

            Dictionary<QuestObjective, HUDCompassIcon>.Enumerator etr = m_registeredQuests.GetEnumerator();
            while (etr.MoveNext())
            {
                HUDCompassIcon icon = etr.Current.Value;

                QuestObjective quest = etr.Current.Key;
                Transform questTransform = quest.transform;

                // Get the position of the quest and the player
                Vector3 questPosition = questTransform.position;
                Vector3 playerPosition = atGame.party.leader.transform.position;

                // Get the total distance between the player and the questMarker
                float dist = Vector3.Distance(questPosition, playerPosition);
                // If we're within the disappear radius, de-register the quest
                if (dist < quest.disappearRadius)
                {
                    if (questsToRemove == null)
                    {
                        questsToRemove = new List<QuestObjective>();
                    }
                    questsToRemove.Add(quest);
                    continue;
                }


                // Get the angle we actually are looking relative to world-space
                float angleToQuestItem = GetBearingToPoint(questTransform);
                // Get the angle in X axis needed for the quest icons to point towards the quest or, if its to the side, the edges.
                angleToQuestItem = Mathf.Clamp(angleToQuestItem, -90.0f, 90.0f);
                // Get how much we have to move our quest icon game objects horizontally so that it points towards the quest.
                float icon_X = m_iconOffsetPerDegree * angleToQuestItem;

                icon.transform.localPosition = new Vector3(icon_X, -16.0f, 0.0f);
                // Distance is cut to whole metres; 0.9 m becomes 0 and its text is hidden.
                icon.SetDistanceAndPos((int)dist, icon_X);

                // Compare against the other icons that have already been updated this frame.
                Dictionary<QuestObjective, HUDCompassIcon>.Enumerator etr2 = m_registeredQuests.GetEnumerator();
                // Only icons already updated this frame have hasNewValues set, so each close pair
                // is compared once, by the later icon.
                while (etr2.MoveNext())
                {
                    // The icons have to be different to update the visibility.
                    HUDCompassIcon otherIcon = etr2.Current.Value;
                    if(otherIcon == icon)
                    {
                        continue;
                    }

                    // If the other icon doesn't have new values it hasn't calculated its values yet, so skip it.
                    if(otherIcon.hasNewValues)
                    {
                        // Get the distance in X Space between the 2 icons.
                        float xDist = Mathf.Abs(icon_X - otherIcon.compassPos);

                        // If the icons are close together in X space..
                        if(xDist < 90.0f)
                        {
                            // .. Check quest positions

                            // If the quest has a lower distance, it has priority so we set the other one to not show it's distance.
                            if(otherIcon.GetCurrentDistance() < icon.GetCurrentDistance())
                            {
                                icon.showDistance = false;
                                // The rest of this icon's comparisons are skipped once it has lost
                                // to one neighbour.
                                break;
                            }
                            else // The other is greater, set it to not show
                            {
                                otherIcon.showDistance = false;
                            }
                        }
                    }
                }
            }

            if (questsToRemove != null)
            {
                foreach (QuestObjective quest in questsToRemove)
                {
                    DeRegisterQuest(quest);
                }
            }

            // Show Text.
            Dictionary<QuestObjective, HUDCompassIcon>.Enumerator etr3 = m_registeredQuests.GetEnumerator();
            // Runs after every overlap check so each icon shows the final showDistance of the
            // frame, and clears hasNewValues for the next one.
            while (etr3.MoveNext())
            {
                etr3.Current.Value.ShowText();
            }
        }

        /// <summary>
        /// Get the bearing towards an object based on our rotation, on one axis. 
        /// This is used mainly to point quest icons horizontally on the minimap so you know which way to go
        /// </summary>
        private float GetBearingToPoint(Transform target)
        {
            // Get a look rotation towards the target
            Quaternion objectBearing = Quaternion.LookRotation(target.position - m_camera.position);
            // Get the Y rotation as a float - Have to subtract 180 as thats how unity sets it to:
            // The values returned by eulerAngles are usually between 0 and 360. So when we have a rotation of 90 degrees, 
            // we call.. eulerAngles we’ll get to 90. But if our 90-degree rotation continued clockwise, once we pass 180 degrees, 
            // the eulerAngles value returned is now (360 – 180), so 180. We get values that look like our camera flips upside down after 180 degrees 
            // and starts counting down, (90 degrees returns (360 – 180 = 180), 180 degrees returns (360 – 180 = 180), and 270 returns (360 - 270 = 90)). 
            // This is confusing for simple math, and Unity actually has code to flip this over so it returns positive values after 180 (internally, 
            // quaternions actually can only have values from –180 to 180, but that’s not what eulerAngles returns). 
            // It’s just flipped for us when we access it in the editor.
            // # http://answers.unity3d.com/questions/1255497/why-is-transformrotationeuleranglesy-sometimes-nega.html #

            float yTargetRot = (objectBearing.eulerAngles.y - 180.0f) * -1.0f;

            // Get a look rotation towards where the camera is currently facing.
            Quaternion camBear = Quaternion.LookRotation(m_camera.forward);
            // Get the Y rotation as a float - Have to subtract 180 as thats how unity sets it to (For a more detailed description see above)
            float yCamRot = (camBear.eulerAngles.y - 180.0f) * -1.0f;

            return AngleDifference(yTargetRot, yCamRot);
        }

        /// <summary>
        /// Figure out the difference in angle between 2 angles, ie: 45 approx (90 approx to 135 approx)
        /// </summary>
        private float AngleDifference(float angle1, float angle2)
        {
            // C# % keeps the sign, so the result can be below -180 and is pulled back into range
            // here; a diff of -270 becomes 90.
            float diff = (angle2 - angle1) % 360;

            // Normalize Value - By default, the value returns as an angle, we need to re-normalize it.
            if (diff < -180)
            {
                diff += 360;
            }
            // normalize
            if (diff >= 180)
            {
                diff -= 360;
            }

            return diff;
        }

    }
} // namespace Sellaren.SelveNex
