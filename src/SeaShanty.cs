/*
 * Trigger volume that plays a sea shanty when a collider tagged "Boat" enters it: the music, plus
 * a voice track on each party member who is present. It starts with its collider and component
 * disabled. Once player progress has loaded, and again whenever the watched quest's status
 * changes, ShouldActivateShanty sets the collider from the quest log and loads the shanty's audio
 * assets. After a trigger, DoUpdate counts up to m_shantyLength and asks the game to stop the
 * shanty; Stop silences every track and unloads the assets.
 */
using UnityEngine;

namespace Sellaren
{
    namespace SelveNex
    {
        [RequireComponent(typeof(Collider))]
        public class SeaShanty : TriggerEvent
        {
            /// <summary>
            /// Only colliders with this tag start the shanty.
            /// </summary>
            private const string BoatTag = "Boat";

            [SerializeField] private Quest m_activateOnQuest;

            [SerializeField] private Fabric.AssetLoaderItem[] m_audioAssetsToLoad;
            [SerializeField] private string m_shantyMusicAudioEvent;
            [SerializeField] private string m_finnAudioEvent;
            [SerializeField] private string m_jakeAudioEvent;
            [SerializeField] private string m_marcelineAudioEvent;
            [SerializeField] private string m_bmoAudioEvent;
            [Tooltip("How long the shanty is in seconds. (Needed for knowing when to unload audio assets, so doesn't need to be exact)")]
            [SerializeField] private float m_shantyLength;

            /// <summary>
            /// Fabric event IDs, resolved from the names above in Awake.
            /// </summary>
            private int m_shantyMusicAudioEventID;
            private int m_jakeAudioEventID;
            private int m_marcelineAudioEventID;
            private int m_bmoAudioEventID;
            private int m_finnAudioEventID;

            private Party m_party;

            /// <summary>
            /// Only ever set to true, by Trigger. Once set, it stops ShouldActivateShanty from
            /// re-enabling the collider and makes OnTriggerEnter ignore boats.
            /// </summary>
            private bool m_hasTriggered;
            /// <summary>
            /// Guards LoadAudioAssets and UnloadAudioAssets so each does its work only once per
            /// load or unload. Trigger refuses to play while it is false.
            /// </summary>
            private bool m_assetsAreLoaded;
            private float m_shantyTimer;

            /// <summary>
            /// When not assigned, Awake falls back to the Collider on this object.
            /// </summary>
            [SerializeField] private Collider m_collider;


   
            protected override void Awake()
            {
                base.Awake();

                if(m_collider == null)
                {
                    m_collider = GetComponent<Collider>();
                }

                m_shantyMusicAudioEventID = Fabric.EventManager.GetIDFromEventName(m_shantyMusicAudioEvent);
                m_finnAudioEventID        = Fabric.EventManager.GetIDFromEventName(m_finnAudioEvent);
                m_jakeAudioEventID        = Fabric.EventManager.GetIDFromEventName(m_jakeAudioEvent);
                m_marcelineAudioEventID   = Fabric.EventManager.GetIDFromEventName(m_marcelineAudioEvent);
                m_bmoAudioEventID         = Fabric.EventManager.GetIDFromEventName(m_bmoAudioEvent);
            }

            protected override void Start()
            {
                base.Start();

                SelveNexGame atGame = SelveNexGame.ATInstance;

                m_party = atGame.party;

                // Stays off until ShouldActivateShanty reads the quest log.
                m_collider.enabled = false;

                enabled = false;

                PlayerProgress playerProgress = atGame.playerProgress;

                // When progress hasn't loaded yet, the quest check is deferred to OnLoadComplete.
                if(!playerProgress.isLoaded)
                {
                    playerProgress.OnLoadComplete += OnLoadComplete;
                }
                else
                { 
                    ShouldActivateShanty();
                }

                // Checks again whenever the quest's status changes. OnDestroy removes this
                // registration.
                playerProgress.questLog.RegisterQuestStatusChangedNotification(m_activateOnQuest, OnQuestStatusChanged);
            }

            private void OnLoadComplete()
            {
                // Unsubscribes itself, so the check runs only once for the load.
                SelveNexGame.ATInstance.playerProgress.OnLoadComplete -= OnLoadComplete;
                ShouldActivateShanty();
            }

            private void OnQuestStatusChanged(Quest quest)
            {
                ShouldActivateShanty();
            }

            private void ShouldActivateShanty()
            {
                if(m_hasTriggered)
                {
                    return;
                }

                // The collider is enabled exactly when HasActivatedQuest returns true for
                // m_activateOnQuest.
                bool hasNotActivatedQuest = SelveNexGame.ATInstance.playerProgress.questLog.HasActivatedQuest(m_activateOnQuest);

                m_collider.enabled = hasNotActivatedQuest;

                // Assets load whichever way the quest check went, so they are ready before a boat
                // can enter.
                LoadAudioAssets();
            }

            private void OnTriggerEnter(Collider collider)
            {
                if (m_hasTriggered == true)
                {
                    return;
                }

                if(collider.CompareTag(BoatTag))
                {
                    // Trigger ignores its arguments, so nulls are passed.
                    Trigger(null, null);
                }
            }

            public override void Trigger(Collider collider, GameObject sender)
            {
                // Without loaded assets the shanty doesn't play. Because m_hasTriggered stays
                // false, a later entry can try again.
                if(m_assetsAreLoaded == false)
                {
                    Debug.LogError(name + ": Shanty audio assets not loaded", this);
                    return;
                }

                SelveNexGame.ATInstance.PlaySeaShanty(this);

                Fabric.EventManager eventManager = Fabric.EventManager.Instance;

                // The music is posted without a game object. Each voice is posted on its party
                // member's object so it plays from that character, and absent members are skipped.
                eventManager.PostEvent(m_shantyMusicAudioEventID, Fabric.EventAction.PlaySound);

                if(m_party.finn != null)
                {
                    eventManager.PostEvent(m_finnAudioEventID, Fabric.EventAction.PlaySound, m_party.finn.gameObject);
                }

                if (m_party.jake != null)
                {
                    eventManager.PostEvent(m_jakeAudioEventID, Fabric.EventAction.PlaySound, m_party.jake.gameObject);
                }

                if (m_party.marceline != null)
                {
                    eventManager.PostEvent(m_marcelineAudioEventID, Fabric.EventAction.PlaySound, m_party.marceline.gameObject);
                }

                if (m_party.bmo != null)
                {
                    eventManager.PostEvent(m_bmoAudioEventID, Fabric.EventAction.PlaySound, m_party.bmo.gameObject);
                }

                m_hasTriggered = true;

                // The collider is turned off so the boat can't trigger again. The component is
                // enabled and the timer restarted for DoUpdate.
                m_collider.enabled = false;

                enabled = true;

                m_shantyTimer = 0;
            }

            public override void DoUpdate()
            {
                if(m_hasTriggered == false)
                {
                    return;
                }

                // Counts up only after a trigger. Once the timer reaches m_shantyLength, each
                // update asks the game to stop the shanty.
                m_shantyTimer += UpdateManager.deltaTime;

                if (m_shantyTimer >= m_shantyLength)
                {
                    SelveNexGame.ATInstance.StopSeaShanty();
                }
            }

            /// <summary>
            /// Stops the music and the voice of every present member, unloads the assets so a later
            /// call can load them again, and disables the component.
            /// </summary>
            public void Stop()
            {
                Fabric.EventManager eventManager = Fabric.EventManager.Instance;

                eventManager.PostEvent(m_shantyMusicAudioEventID, Fabric.EventAction.StopSound);

                if (m_party.finn != null)
                {
                    eventManager.PostEvent(m_finnAudioEventID, Fabric.EventAction.StopSound, m_party.finn.gameObject);
                }

                if (m_party.jake != null)
                {
                    eventManager.PostEvent(m_jakeAudioEventID, Fabric.EventAction.StopSound, m_party.jake.gameObject);
                }

                if (m_party.marceline != null)
                {
                    eventManager.PostEvent(m_marcelineAudioEventID, Fabric.EventAction.StopSound, m_party.marceline.gameObject);
                }

                if (m_party.bmo != null)
                {
                    eventManager.PostEvent(m_bmoAudioEventID, Fabric.EventAction.StopSound, m_party.bmo.gameObject);
                }

                UnloadAudioAssets();

                enabled = false;
            }

            private void LoadAudioAssets()
            {
                if(m_assetsAreLoaded == true)
                {
                    return;
                }

                for(int i = 0, count = m_audioAssetsToLoad.Length; i < count; i++)
                {
                    // Destination paths are stored with an underscore but used with a pipe, so
                    // "Audio Manager_dynamic" becomes "Audio Manager|dynamic". The load path is
                    // prefabPath + "/" + prefabToLoad.
                    string destinationPath = m_audioAssetsToLoad[i].destinationPath.Replace("Audio Manager_dynamic", "Audio Manager|dynamic");
                    Fabric.FabricManager.Instance.LoadAsset(m_audioAssetsToLoad[i].prefabPath + "/" + m_audioAssetsToLoad[i].prefabToLoad, destinationPath);
                }

                m_assetsAreLoaded = true;
            }

            private void UnloadAudioAssets()
            {
                if (m_assetsAreLoaded == false)
                {
                    return;
                }

                for (int i = 0, count = m_audioAssetsToLoad.Length; i < count; i++)
                {
                    string destinationPath = m_audioAssetsToLoad[i].destinationPath.Replace("Audio Manager_dynamic", "Audio Manager|dynamic");
                    // The unload key is the pipe-form destination, then "|", then the prefab name,
                    // e.g. "Audio Manager|dynamic|" followed by prefabToLoad.
                    Fabric.FabricManager.Instance.UnloadAsset(destinationPath + "|" + m_audioAssetsToLoad[i].prefabToLoad, false);
                }

                m_assetsAreLoaded = false;
            }

            protected override void OnDestroy()
            {
                base.OnDestroy();

                // Deregistration runs only when the game instance, player progress and quest log
                // all still exist.
                if (Singleton<Game>.HasInstance && SelveNexGame.ATInstance.playerProgress != null && SelveNexGame.ATInstance.playerProgress.questLog != null)
                {
                    SelveNexGame.ATInstance.playerProgress.questLog.DeregisterQuestStatusChangedNotification(m_activateOnQuest, OnQuestStatusChanged);
                }
            }
        }
    }
}
