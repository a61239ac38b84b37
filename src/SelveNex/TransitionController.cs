namespace Sellaren.SelveNex
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;

    /*! @brief Class containing settings for a transition configuration */
    [Serializable]
    public class TransitionConfiguration
    {
        // Class for a transition configuration
        public TransitionController.TransitionType transitionType;
        public TransitionDisplayStyle displayStyle;
        public Material transitionMaterial;
        public Texture sprite;
        public string text;
        public float delay;

        /*! @brief Enum flag to set which style to display in transitions */
        [Flags]
        public enum TransitionDisplayStyle
        {
            /// <summary>
            /// Flags, so Image | Text (3) shows both.
            /// </summary>
            None = 0,
            Image = 1 << 0,
            Text = 1 << 1,
        }
    }

    /*! @brief Controller handling all interaction level management. */
    public class TransitionController : Singleton<TransitionController>
    {
        // Enums
        /*! @brief Enum that is passed to RaiseEvent to determine the type of event being emitted */
        public enum TransitionEventType
        {
            TransitionBegin,
            TransitionIdle,
            TransitionEnd,
        }

        /*! @brief Enum determines the type of interaction transition that is used */
        public enum TransitionType
        {
            CombatStandard,
            CombatAmbush,
            CombatSneak,
            Interrogation
        }

        // Configuration
        [SerializeField] private GameObject m_transitionPrefab;
        [SerializeField] private Transform m_transitionAnchor;
        [SerializeField] private List<TransitionConfiguration> m_configurations;
        /// <summary>
        /// Filled from m_configurations in Awake. A type with no entry makes StartTransition throw
        /// when it looks it up.
        /// </summary>
        private Dictionary<TransitionType, TransitionConfiguration> m_hashedConfigurations;

        // Components
        private TransitionHUD m_transitionHUD;

        // State
        private bool m_transitioning;
        private string m_sceneToLoad;
        private TransitionType m_currentTransitionType;
        public bool useTransitions;

        // Resource control
        private List<int> m_resourcesToWaitFor;

        // Delegates 
        public delegate void OnTransitionBeginHandler(TransitionConfiguration configuration);
        public delegate void OnTransitionEndHandler(TransitionType transitionType);
        public delegate void OnTransitionIdleEnterHandler();

        /// <summary>
        /// Run once no registered resources remain outstanding.
        /// </summary>
        private delegate void ResourceYieldCallbackHandler();

        // The actual events
        public event OnTransitionBeginHandler OnTransitionBegin;
        private event OnTransitionIdleEnterHandler OnTransitionIdle;
        public event OnTransitionEndHandler OnTransitionEnd;

        // Prioritised actions //
        private List<PrioritisedDelegate> m_prioritisedIdleHandlers;

        /// <summary>
        /// An idle handler paired with a priority; higher priorities are called first.
        /// </summary>
        public class PrioritisedDelegate
        {
            public uint priority;
            public OnTransitionIdleEnterHandler handler;

            public PrioritisedDelegate(uint priority, OnTransitionIdleEnterHandler handler)
            {
                this.priority = priority;
                this.handler = handler;
            }
        }

        // Transition HUD //
        public TransitionHUD transitionHUD { get { return m_transitionHUD; } }

        public bool transitioning { get { return m_transitioning; } }

        protected override void Awake()
        {
            m_resourcesToWaitFor = new List<int>();
            HashConfigurations();
            // The HUD is created here, and its own Awake subscribes to this controller's events.
            m_transitionHUD = Instantiate(m_transitionPrefab, m_transitionAnchor).GetComponent<TransitionHUD>();
            m_prioritisedIdleHandlers = new List<PrioritisedDelegate>();
        }

        /*! @brief Function to register a callback that will fire at a certain point in the transition*/
        public void RegisterPrioritisedCallback(uint priority, OnTransitionIdleEnterHandler handler, bool safe = true)
        {
            bool register = true;

            // With safe set, a handler already registered is not added twice. Registration is also
            // skipped while the list is still null, before Awake has run.
            if (safe)
            {
                if (m_prioritisedIdleHandlers != null)
                {
                    for (int i = 0; i < m_prioritisedIdleHandlers.Count; ++i)
                    {
                        if (m_prioritisedIdleHandlers[i].handler == handler)
                        {
                            register = false;
                            break;
                        }
                    }
                }
                else
                {
                    register = false;
                }
            }

            if (register)
            {
                var callback = new PrioritisedDelegate(priority, handler);
                // With safe off, the same handler can be added more than once and will then run
                // once per entry.
                m_prioritisedIdleHandlers.Add(callback);

                SortCallbacks();
            }
        }

        /*! @brief Function to deregister a previously registered transition callback*/
        public void DeregisterPrioritisedCallback(OnTransitionIdleEnterHandler handler)
        {
            // Only the first matching entry is removed.
            for (int i = 0; i < m_prioritisedIdleHandlers.Count; ++i)
            {
                if (m_prioritisedIdleHandlers[i].handler == handler)
                {
                    m_prioritisedIdleHandlers.RemoveAt(i);
                    break;
                }
            }

            SortCallbacks();
        }

        /*! @brief Function to kick off a transition*/
        public void StartTransition(TransitionType transitionType, string scene = "")
        {
            // Requests made while a transition is running are ignored, until the end callback
            // clears the flag.
            if (!m_transitioning)
            {
                switch (transitionType)
                {
                    case TransitionType.CombatStandard:
                    case TransitionType.CombatAmbush:
                    case TransitionType.CombatSneak:
                        // Hooked onto the HUD's idle animation event; each handler unhooks itself
                        // so a later transition does not run it twice.
                        m_transitionHUD.OnTransitionIdle += OnShouldLoadLevel;
                        break;
                    case TransitionType.Interrogation:
                        m_transitionHUD.OnTransitionIdle += OnShouldLoadInterrogation;
                        break;
                }

                m_currentTransitionType = transitionType;
                m_transitioning = true;
                // An empty scene name is allowed, but a combat transition then asks StreamDirector
                // to open it and waits for a load with that name.
                m_sceneToLoad = scene;

                RaiseEvent(TransitionEventType.TransitionBegin, m_hashedConfigurations[transitionType]);
            }
        }

        /*! @brief Function to raise transition events*/
        public void RaiseEvent(TransitionEventType eventType, params object[] args)
        {
            switch (eventType)
            {
                case TransitionEventType.TransitionBegin:
                    // Input stays disabled until the HUD's return animation raises
                    // "EnableControls".
                    SelveNexGame.ATInstance.inputManager.DisableInput();

                    if (OnTransitionBegin != null)
                    {
                        // TransitionBegin expects a TransitionConfiguration in args[0].
                        OnTransitionBegin((TransitionConfiguration)args[0]);
                    }
                    break;
                case TransitionEventType.TransitionIdle:
                    Resources.UnloadUnusedAssets();

                    if (OnTransitionIdle != null)
                    {
                        OnTransitionIdle();
                    }
                    break;
                case TransitionEventType.TransitionEnd:
                    Resources.UnloadUnusedAssets();
                    // The end event is held back until every registered resource has been
                    // deregistered. A guid that is never deregistered keeps the transition running
                    // and StartTransition blocked.
                    StartCoroutine(YieldWhileResourcesLoad(() =>
                    {
                        m_transitioning = false;

                        if (OnTransitionEnd != null)
                        {
                            // TransitionEnd expects a TransitionType in args[0].
                            OnTransitionEnd((TransitionType)args[0]);
                        }
                    }));
                    break;
            }
        }

        /*! @brief Function to register resources to wait for when a transition is occurring*/
        public void RegisterWaitForResource(int guid)
        {
            // Duplicates are kept, so a guid registered twice must be deregistered twice.
            m_resourcesToWaitFor.Add(guid);
        }

        /*! @brief Function to deregister resources to wait for when a transition is occurring*/
        public void DeregisterWaitForResource(int guid)
        {
            if (m_resourcesToWaitFor.Contains(guid))
            {
                m_resourcesToWaitFor.Remove(guid);
            }
        }

        /*! @brief Function to hash the configurations for searching period*/
        private void HashConfigurations()
        {
            m_hashedConfigurations = new Dictionary<TransitionType, TransitionConfiguration>();

            for (int i = 0; i < m_configurations.Count; ++i)
            {
                // Dictionary.Add throws on a second configuration with the same transition type.
                m_hashedConfigurations.Add(m_configurations[i].transitionType, m_configurations[i]);
            }
        }

        /*! @brief Function to sort the registered callbacks*/
        private void SortCallbacks()
        {
            // Sorts in descending priority. The multicast delegate is rebuilt in that order, so
            // OnTransitionIdle calls handlers from highest priority to lowest.
            m_prioritisedIdleHandlers.Sort((a, b) => { return b.priority.CompareTo(a.priority); });
            OnTransitionIdle = null;

            for (int i = 0; i < m_prioritisedIdleHandlers.Count; ++i)
            {
                OnTransitionIdle += m_prioritisedIdleHandlers[i].handler;
            }
        }

        /*! @brief Functions fired when transition controller is informed that stream director has loaded the scene*/
        private void OnShouldLoadLevel()
        {
            m_transitionHUD.OnTransitionIdle -= OnShouldLoadLevel;

            // Subscribes before OpenScene so that a load reported during the call is not missed.
            Singleton<StreamDirector>.Instance.OnSceneLoaded += OnSceneLoaded;
            Singleton<StreamDirector>.Instance.OpenScene(m_sceneToLoad);

            RaiseEvent(TransitionEventType.TransitionIdle);
        }

        private void OnShouldLoadInterrogation()
        {
            m_transitionHUD.OnTransitionIdle -= OnShouldLoadInterrogation;
            RaiseEvent(TransitionEventType.TransitionIdle);
        }

        /*! @brief Function fired when a new scene has loaded*/
        private void OnSceneLoaded(string scene)
        {
            // Loads of other scenes are ignored; the handler stays subscribed until the requested
            // scene arrives.
            if (scene == m_sceneToLoad)
            {
                Singleton<StreamDirector>.Instance.OnSceneLoaded -= OnSceneLoaded;
                RaiseEvent(TransitionEventType.TransitionEnd, m_currentTransitionType);
            }
        }

        private void OnInterrogationLoaded()
        {
            RaiseEvent(TransitionEventType.TransitionEnd, m_currentTransitionType);
        }

        /*! @brief Yield while resources that have been registered for are back to being available*/
        private IEnumerator YieldWhileResourcesLoad(ResourceYieldCallbackHandler callback)
        {
            // Checked once per frame.
            while (m_resourcesToWaitFor.Count > 0)
            {
                yield return null;
            }

            if (callback != null) callback();
        }
    }
}
