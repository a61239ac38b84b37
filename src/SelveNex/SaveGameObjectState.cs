/*
 * Persists one referenced GameObject through the game's player progress: its active state,
 * position, rotation and its listed children's active states. Start waits for player progress to
 * finish loading if needed and then applies any state saved under this object's ID. It also
 * subscribes to OnBeforeSave so that the progress object can read the current state through the
 * public properties just before each save. When m_saveOnlyObjectState is set, a load restores
 * activation and children but not position or rotation. OnDestroy removes both event
 * subscriptions.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

namespace Sellaren.SelveNex
{
    public class SaveGameObjectState : BaseObject, ISavable
	{

		/// <summary>
		/// Key into player progress; when it is empty, GetID logs an error and falls back to the
		/// object's name plus its instance ID.
		/// </summary>
		[UniqueIdentifier][SerializeField] string uniqueId = string.Empty;
		[SerializeField] private bool m_saveOnlyObjectState = false;
		[SerializeField] private GameObject m_objectToSave = null;
		[SerializeField] private List<GameObject> m_childsState = null;
		[SerializeField] private bool m_initialEnableState = true;

		private SelveNexGame m_atGame = null;
		private bool m_currentEnableState = true;

		// ISavable implementation.
		public string GetID()
		{
			if (uniqueId == string.Empty)
			{
				Debug.LogError("[FIX!!!] Empty Unique ID for ISavable SaveGameObjectState " + name 
					+ "\nGo to editor and hit the \"Generate\" button in the UniqueID", this);
				return name + "_" + GetInstanceID();
			}
			else
			{
				return uniqueId;
			}
		}

		/// <summary>
		/// Makes a new GUID only when the ID is empty or forced is true, and returns whether the ID
		/// changed.
		/// </summary>
		public bool InitUniqueID(bool forced = false)
		{
			if (uniqueId == string.Empty || forced)
			{
				System.Guid guid = System.Guid.NewGuid();
				uniqueId = guid.ToString();

				return true;
			}

			return false;
		}

        public bool SaveOnlyObjectState
        {
            get
            {
                return m_saveOnlyObjectState;
            }
            set
            {
                m_saveOnlyObjectState = value;
            }
        }

		public GameObject ObjectToSave
		{
			get
			{
				return m_objectToSave;
			}
		}

		public List<GameObject> ChildsState
		{
			get
			{
				return m_childsState;
			}
		}

		public bool CurrentEnableState
		{
			get
			{
				// Reads the live object rather than m_currentEnableState, and falls back to the
				// initial state when no object is set.
				return m_objectToSave != null ? m_objectToSave.activeSelf : m_initialEnableState;
			}
			set
			{
				m_currentEnableState = value;

				if (m_objectToSave != null)
				{
					m_objectToSave.SetActive(value);
				}
			}
		}

		public Vector3 CurrentPosition
		{
			get
			{
				return m_objectToSave != null ? m_objectToSave.transform.position : Vector3.zero;
			}
			set
			{
				if (m_objectToSave != null)
				{
					m_objectToSave.transform.position = value;
				}
			}
		}

		public Quaternion CurrentRotation
		{
			get
			{
				return m_objectToSave != null ? m_objectToSave.transform.rotation : Quaternion.identity;
			}
			set
			{
				if (m_objectToSave != null)
				{
					m_objectToSave.transform.rotation = value;
				}
			}
		}

		public List<bool> ChildsStates
		{
			get
			{
				List<bool> states = new List<bool>();

				// Null entries are stored as false so that the saved list stays aligned index by
				// index with m_childsState for the setter.
				int maxChilds = m_childsState.Count;

				for (int i = 0; i < maxChilds; ++i)
				{
					if (m_childsState[i] != null)
					{
						states.Add(m_childsState[i].activeSelf);
					}
					else
					{
						Debug.LogError("Tried to save the state of a null reference. Please fix: " + gameObject.name);
						states.Add(false);
					}
				}

				return states;
			}
			set
			{
				// Applied only when the lengths match; 3 saved values against 4 children leaves
				// every child untouched.
				if (m_childsState.Count == value.Count)
				{
					int maxChilds = m_childsState.Count;
	
					for (int i = 0; i < maxChilds; ++i)
					{
						if (m_childsState[i] != null)
						{
							m_childsState[i].SetActive(value[i]);
						}
						else
						{
							Debug.LogError("Tried to load the state of a null reference. Please fix: " + gameObject.name);
						}
					}
				}
			}
		}

        protected override void Start()
        {
            base.Start();

			m_currentEnableState = m_initialEnableState;

			if (m_objectToSave == null)
			{
				Debug.LogError("SaveGameObjectState NO OBJECT REF TO SAVE IN: " + name);
			}

			m_atGame = SelveNexGame.ATInstance;

			// When progress isn't loaded yet, both the load and the OnBeforeSave subscription wait
			// for OnPlayerProgressLoaded, so this object is not saved before its state has been
			// restored.
			if (!m_atGame.playerProgress.isLoaded)
			{
				m_atGame.playerProgress.OnLoadComplete += OnPlayerProgressLoaded;
			}
			else
			{
				LoadProgress();
				m_atGame.playerProgress.OnBeforeSave += OnPlayerProgressBeforeSave;
			}

			// Runs after LoadProgress, so a state loaded right away is applied again here. On the
			// delayed path this applies the initial state now and the saved state one frame later.
			if (m_objectToSave != null)
			{
				m_objectToSave.SetActive(m_currentEnableState);
			}
        }

		/// <summary>
		/// Unsubscribes first so that it runs only once.
		/// </summary>
		private void OnPlayerProgressLoaded()
		{
			m_atGame.playerProgress.OnLoadComplete -= OnPlayerProgressLoaded;

			LoadProgress();

			m_atGame.playerProgress.OnBeforeSave += OnPlayerProgressBeforeSave;
		}

		private void LoadProgress()
		{
			// When nothing was saved under this ID, the object keeps its initial state.
			SavedObjectState currentState = m_atGame.playerProgress.GetSaveObjectState(GetID());
			
			if(currentState != null)
			{
				// HACK: be careful this is just to avoid an issue with in some objects.
				if (m_objectToSave.GetComponent<QuickAnimationEvent>() == null)
				{
				// Objects without QuickAnimationEvent get the loaded state immediately; those that
				// have it get it one frame later through the coroutine.
				SetLoadProgress(currentState);
			}
			else
			{	
					StartCoroutine(DelayedLoadedProgress(currentState));
				}
			}
		}

		private void SetLoadProgress(SavedObjectState loadedState)
		{
            CurrentEnableState = loadedState.activationState;
            
            // Position and rotation are restored only when the full state is saved.
            if(!m_saveOnlyObjectState)
            {
			    CurrentPosition = loadedState.positionState;
			    CurrentRotation = loadedState.rotationState;
            }
			ChildsStates = loadedState.childsStates;
		}

		private IEnumerator DelayedLoadedProgress(SavedObjectState loadedState)
		{
			yield return null;

			SetLoadProgress(loadedState);
		}

		private void OnPlayerProgressBeforeSave()
		{
			// The progress object reads this component's properties to record the state.
			m_atGame.playerProgress.SaveObjectState(this);
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();

			if (m_atGame != null && m_atGame.playerProgress != null)
			{
				// Both handlers are removed because either one may still be subscribed, depending
				// on when progress finished loading.
				m_atGame.playerProgress.OnBeforeSave -= OnPlayerProgressBeforeSave;
				m_atGame.playerProgress.OnLoadComplete -= OnPlayerProgressLoaded;
			}
		}
    }
}
