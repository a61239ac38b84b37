using System.Collections.Generic;
using UnityEngine;

namespace Sellaren
{
    /// <summary>
    /// Calls DoUpdate, DoFixedUpdate and DoLateUpdate on the registered objects while the game is
    /// not paused, and DoUnscaledUpdate always. time is the game's clock: it stands still while the
    /// game is paused. deltaTime is the frame's step, which what runs while paused (the map's cursor)
    /// moves by.
    /// </summary>
    public class UpdateManager : Singleton<UpdateManager>
    {
        #region Properties

        // --- Properties ---

        public static float time = 0f;
        public static float deltaTime = 0f;

        private UpdateList<IUpdateObject> m_updateObjects = new UpdateList<IUpdateObject>();
        private UpdateList<IFixedUpdateObject> m_fixedUpdateObjects = new UpdateList<IFixedUpdateObject>();
        private UpdateList<ILateUpdateObject> m_lateUpdateObjects = new UpdateList<ILateUpdateObject>();
        private UpdateList<IUnscaledUpdateObject> m_unscaledUpdateObjects = new UpdateList<IUnscaledUpdateObject>();

        private static readonly System.Action<IUpdateObject> s_doUpdate = obj => obj.DoUpdate();
        private static readonly System.Action<IFixedUpdateObject> s_doFixedUpdate = obj => obj.DoFixedUpdate();
        private static readonly System.Action<ILateUpdateObject> s_doLateUpdate = obj => obj.DoLateUpdate();
        private static readonly System.Action<IUnscaledUpdateObject> s_doUnscaledUpdate = obj => obj.DoUnscaledUpdate();

        private bool isGamePaused
        {
            get { return Singleton<Game>.HasInstance && Singleton<Game>.Instance.IsPaused; }
        }

        #endregion


        #region Unity Methods

        // --- Unity Methods ---

        protected override void Awake()
        {
            base.Awake();

            // A new manager starts a new clock.
            if (Instance == this)
            {
                time = 0f;
                deltaTime = 0f;
            }
        }

        private void FixedUpdate()
        {
            if (!isGamePaused)
            {
                m_fixedUpdateObjects.Run(s_doFixedUpdate);
            }
        }

        private void Update()
        {
            deltaTime = Time.deltaTime;
            if (!isGamePaused)
            {
                time += deltaTime;

                m_updateObjects.Run(s_doUpdate);
            }

            m_unscaledUpdateObjects.Run(s_doUnscaledUpdate);
        }

        private void LateUpdate()
        {
            if (!isGamePaused)
            {
                m_lateUpdateObjects.Run(s_doLateUpdate);
            }
        }

        #endregion


        #region Registration

        // --- Registration ---

        public void RegisterUpdate(IUpdateObject obj)
        {
            m_updateObjects.Register(obj);
        }

        public void UnregisterUpdate(IUpdateObject obj)
        {
            m_updateObjects.Unregister(obj);
        }

        /// <summary>
        /// An unregistered object is held until the next pass over the list drops it.
        /// </summary>
        public bool AlreadyUnregisteredUpdate(IUpdateObject obj)
        {
            return !m_updateObjects.Holds(obj);
        }

        public void RegisterFixedUpdate(IFixedUpdateObject obj)
        {
            m_fixedUpdateObjects.Register(obj);
        }

        public void UnregisterFixedUpdate(IFixedUpdateObject obj)
        {
            m_fixedUpdateObjects.Unregister(obj);
        }

        public void RegisterLateUpdate(ILateUpdateObject obj)
        {
            m_lateUpdateObjects.Register(obj);
        }

        public void UnregisterLateUpdate(ILateUpdateObject obj)
        {
            m_lateUpdateObjects.Unregister(obj);
        }

        public void RegisterUnscaledUpdate(IUnscaledUpdateObject obj)
        {
            m_unscaledUpdateObjects.Register(obj);
        }

        public void UnregisterUnscaledUpdate(IUnscaledUpdateObject obj)
        {
            m_unscaledUpdateObjects.Unregister(obj);
        }

        #endregion


        #region Private Types

        /// <summary>
        /// Registrations and unregistrations are queued and applied around each pass, so objects
        /// may register or unregister anything while the list is being run; an object
        /// unregistered during a pass is not called for the rest of it.
        /// </summary>
        private class UpdateList<T> where T : class
        {
            private List<T> m_objects = new List<T>();
            private List<T> m_toAdd = new List<T>();
            private List<T> m_toRemove = new List<T>();

            public void Register(T obj)
            {
                m_toRemove.Remove(obj);

                if (!m_objects.Contains(obj) && !m_toAdd.Contains(obj))
                {
                    m_toAdd.Add(obj);
                }
            }

            public void Unregister(T obj)
            {
                m_toAdd.Remove(obj);

                if (m_objects.Contains(obj) && !m_toRemove.Contains(obj))
                {
                    m_toRemove.Add(obj);
                }
            }

            public bool Holds(T obj)
            {
                return m_objects.Contains(obj) || m_toAdd.Contains(obj);
            }

            public void Run(System.Action<T> call)
            {
                Apply();

                for (int i = 0, count = m_objects.Count; i < count; ++i)
                {
                    T obj = m_objects[i];

                    if (m_toRemove.Count == 0 || !m_toRemove.Contains(obj))
                    {
                        call(obj);
                    }
                }

                Apply();
            }

            private void Apply()
            {
                if (m_toRemove.Count > 0)
                {
                    for (int i = 0; i < m_toRemove.Count; ++i)
                    {
                        m_objects.Remove(m_toRemove[i]);
                    }
                    m_toRemove.Clear();
                }

                if (m_toAdd.Count > 0)
                {
                    m_objects.AddRange(m_toAdd);
                    m_toAdd.Clear();
                }
            }
        }

        #endregion
    }
}
