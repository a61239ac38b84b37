/*
 * Runs a one-time lookout point that, once activated, registers a set of linked locked chests on
 * the map and saves their state together with its own. In Awake it hands itself to every non-null
 * chest in its list, and in Start it waits for player progress to finish loading before restoring
 * its activation flag and the chests' states from the save entry keyed by GetID. While inactive it
 * shows an effect object, keeps its collider on and, if map-tracked, registers a tracked marker on
 * the UI bus. Activation through an ability removes that marker, saves progress, reports an
 * achievement and shows a timed dialog.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Sellaren.SelveNex
{
	public class PirateLookout : BaseObject, ISavable
	{
		// String unique ID for save references to the lookout, unique per game
		[SerializeField, UniqueIdentifier]
		private string uniqueId = string.Empty;
        
        [SerializeField]
        private AbilityTrigger m_abilityTrigger;
        [SerializeField]
        private GameObject m_activeVFX;

        [SerializeField]
        private ATCharacterSoundEvent m_activateSoundEvent;

        [SerializeField]
        private Dialog m_lookoutCompletedDialog;

        /// <summary>
        /// When true, the lookout registers a UI marker while inactive, removes it on ability
        /// activation and reports its last position on destroy.
        /// </summary>
        [SerializeField]
        public bool m_isMapTracked = true;

        /// <summary>
        /// LoadProgress matches these chests to saved states by index, so reordering the list
        /// changes which chest receives which saved state.
        /// </summary>
        [SerializeField]
        public List<LockedChest> m_lockedChestToMap;
        
        private Party m_party;
        private SelveNexGame m_atGame;
        
        /// <summary>
        /// Holds the last state passed to ActivateLookout; chests are registered on the map only
        /// when this goes from false to true.
        /// </summary>
        private bool m_hasBeenActivated = false;
        
        private Collider m_collider;

        /// <summary>
        /// ISavable implementation
        /// </summary>
        /// <returns></returns>
        public string GetID()
        {
            // Without a generated ID it logs an error and returns the object name plus instance
            // ID, so callers still get a non-empty key.
            if (uniqueId == string.Empty)
			{
				Debug.LogError("[FIX!!!] Empty Unique ID for ISavable PirateLookout " + this.name +
										"\nGo to editor and hit the \"Generate\" button in the UniqueID", this);
				return name + "_" + GetInstanceID();
			}
			return uniqueId;
        }

        /// <summary>
        /// Assigns a new GUID string when the ID is empty or forced is true and reports whether it
        /// changed; with forced false an existing ID is kept.
        /// </summary>
        public bool InitUniqueID(bool forced = false)
        {
            if (uniqueId == string.Empty || forced)
			{
				Guid g = Guid.NewGuid();
				uniqueId = g.ToString();
                return true;
			}
            return false;
        }

        public bool IsLookoutActivated
		{
			get
			{
                return m_hasBeenActivated;
			}
        }

        /// <summary>
        /// Editor check that logs each null chest slot, skipped for objects whose scene has no
        /// name.
        /// </summary>
        private void OnValidate()
        {
            int chestCount = m_lockedChestToMap.Count;
			GameObject gameObj = this.gameObject;
			if (!string.IsNullOrEmpty(gameObj.scene.name))
			{
				for (int i = 0; i < chestCount; i++)
				{
					if (m_lockedChestToMap[i] == null)
					{
						Debug.Log("NullReferenceException: Object reference not set to an instance of an object (PirateLookout): " + gameObj.name + " in scene: " + gameObj.scene.name, this);
					}
				}
			}
        }

        // Need to init in awake so that chest, that is registered in Start, is aware of the lockout when it is time to load state
        protected override void Awake()
		{
			base.Awake();
            // A missing or empty list only logs an error; the lookout itself still works.
            if (m_lockedChestToMap == null || m_lockedChestToMap.Count == 0)
			{
				Debug.LogError("PirateLookout NO LockedChest REF TO SAVE IN: " + name);
			}
			else
			{
                // init chests to share save data ref
                int chestCount = m_lockedChestToMap.Count;
                for (int i = 0; i < chestCount; i++)
				{
                    if (m_lockedChestToMap[i] != null)
					{
                        m_lockedChestToMap[i].InitLookout(this);
					}
				}
			}
        }

        protected override void Start()
		{
			base.Start();
            m_collider = GetComponent<Collider>();

            m_party = SelveNexGame.ATInstance.party;
			m_atGame = SelveNexGame.ATInstance;
			
			// If progress is still loading, LoadProgress is deferred to the load-complete event;
			// otherwise it runs now.
			if (!m_atGame.playerProgress.isLoaded)
			{
				m_atGame.playerProgress.OnLoadComplete += OnPlayerProgressLoaded;
			}
			else
			{
				LoadProgress();
			}
		}

        private void OnPlayerProgressLoaded()
		{
			// Unsubscribes first so that a later load-complete event does not load state again
			// over runtime changes.
			m_atGame.playerProgress.OnLoadComplete -= OnPlayerProgressLoaded;
			LoadProgress();
		}

		private void LoadProgress()
		{
			// A null entry means nothing is saved for this ID yet, so the lookout stays inactive
			// and, if tracked, registers its marker.
			PirateLookoutSave lookoutSave = m_atGame.playerProgress.GetSavePirateLookoutAndChests(GetID());
			if (lookoutSave != null)
			{
				int i, chestCount = m_lockedChestToMap.Count;
				// Chest states are applied by position only when the counts match; for example,
				// three chests with two saved states logs an error and loads no chest state, but
				// the activation flag is still restored below.
				if (chestCount == lookoutSave.chestStates.Count)
				{
					for (i = 0; i < chestCount; i++)
					{
						m_lockedChestToMap[i].LoadState(lookoutSave.chestStates[i]);
					}
				}
				else
				{
					Debug.LogError("PirateLookout LoadProgress bad save data");
				}
				
                // Passes isFromAbility as false, so loading does not replay the sound, dialog,
                // marker removal or save.
                ActivateLookout(lookoutSave.activationState);

                // just load the state, but dont show the UI MapMarker thing since its has already been "used"
                if (!lookoutSave.activationState)
                {
                    if (m_isMapTracked)
                    {
                        NotifyUI();
                    }
                }
            }
            else
            {
                if (m_isMapTracked)
                {
                    NotifyUI();
                }                                  
            }
		}

        private void NotifyUI()
        {
            // Registers a marker at the current position with Always tracking in the ocean region,
            // keyed by uniqueId, the same key used by the remove and status-change events.
            SelveNexGame.ATInstance.uiEventBus.FireEvent(
				new ATUIEvent.RegisterTrackedObjectEvent(
					uniqueId,
					transform,
					GetLastPos(),
					ObjectMarkerType.PirateLookout,
					ObjectTrackingPhase.Always,
					GameRegion.Ocean,
					false
				)
			);
        }

        public void SavePirateLookoutAndChestsState()
		{
			m_atGame.playerProgress.SavePirateLookoutAndChests(this);
		}

		/// <summary>
		/// Removes itself from leader-switch notifications, so it runs at most once per
		/// subscription, either on trigger exit or on the first leader switch.
		/// </summary>
		private void ClearLookoutValue(ATPlayerPawn pawn)
		{
			SelveNexGame.ATInstance.party.OnLeaderSwitch -= ClearLookoutValue;
		}

        private void OnTriggerEnter(Collider other)
        {
            ATPlayerPawn player = other.GetComponent<ATPlayerPawn>();
            
            // Only the current party leader counts, and only when an ability trigger is assigned.
            if (player != null && m_party.leader == player)
            {
                if(m_abilityTrigger != null)
                    SelveNexGame.ATInstance.party.OnLeaderSwitch += ClearLookoutValue;
            }
        }

        private void OnTriggerExit(Collider other)
        {
            ATPlayerPawn player = other.GetComponent<ATPlayerPawn>();
            if (player != null && m_party.leader == player)
            {
                if (m_abilityTrigger != null)
                    ClearLookoutValue(player);
            }
        }

        public void ActivateLookout(bool activationState, bool isFromAbility = false)
        {
            // A second call with true does not register the chests again.
            if (activationState && !m_hasBeenActivated)
            {
                for (int i = 0, max = m_lockedChestToMap.Count; i < max; i++)
                {
                    m_lockedChestToMap[i].RegisterInMap();
                }
            }

            m_hasBeenActivated = activationState;
            // The effect object is shown only while inactive; the collider below follows the same
            // rule, so an activated lookout stops receiving trigger callbacks.
            m_activeVFX.SetActive(!m_hasBeenActivated);
            
            // Only an ability activation runs these one-time reactions: the dialog, the sound,
            // marker removal, recording this lookout with its chests, the achievement call and a
            // full progress save.
            if (isFromAbility && m_hasBeenActivated)
            {
                StartCoroutine(DelayedShowPrompt());

                m_activateSoundEvent.Trigger(null, null);
                if (m_isMapTracked)
                {
                    SelveNexGame.ATInstance.uiEventBus.FireEvent(
                        new ATUIEvent.RemoveTrackedObjectEvent(uniqueId)
                    );
                }
                SavePirateLookoutAndChestsState();
                Singleton<AchievementManager>.Instance.CallLookoutCollected();
                m_atGame.playerProgress.Save(null);
            }

            if(m_collider != null)
                m_collider.enabled = !m_hasBeenActivated;
        }

        private IEnumerator DelayedShowPrompt()
        {
            // Without a dialog nothing happens; otherwise the dialog appears 1 second after
            // activation and is closed 3 seconds later if it is still showing.
            if (m_lookoutCompletedDialog != null)
            {
                yield return new WaitForSeconds(1f);
                m_lookoutCompletedDialog.Show();

                yield return new WaitForSeconds(3f);
                if (m_lookoutCompletedDialog.showing)
                {
                    m_lookoutCompletedDialog.Close();
                }
            }
        }

        private Vector3 GetLastPos()
        {
            if (transform != null)
			{
				return transform.position;
			}
			return Vector3.zero;
        }

        protected override void OnDestroy()
		{
			// On a normal destroy, not an application quit, a tracked lookout sends a status
			// change under its key carrying null and its last position.
			if (!Singleton<Game>.applicationIsQuitting && m_isMapTracked && Singleton<Game>.HasInstance)
			{
                if (SelveNexGame.ATInstance.uiEventBus != null)
                {
                    if (transform != null)
                    {
                        SelveNexGame.ATInstance.uiEventBus.FireEvent(
                            new ATUIEvent.ChangeTrackedObjectStatusEvent(uniqueId, null, GetLastPos())
                        );
                    }
                }
			}
			// Removing a handler that was never added does nothing, so both unsubscriptions are
			// done whether or not Start or OnTriggerEnter subscribed.
			if (Singleton<Game>.HasInstance)
			{
				SelveNexGame gameInstance = SelveNexGame.ATInstance;
				if (gameInstance.party != null)
				{
					gameInstance.party.OnLeaderSwitch -= ClearLookoutValue;
				}
				gameInstance.playerProgress.OnLoadComplete -= OnPlayerProgressLoaded;
            }
            base.OnDestroy();
		}
    }
}
