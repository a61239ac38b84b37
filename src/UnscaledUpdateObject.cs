/*
 * Registers the component with UpdateManager for unscaled update calls, which subclasses receive
 * by overriding DoUnscaledUpdate. Start sets the flag and does the first registration, and later
 * OnEnable and OnDisable calls register and unregister it.
 */
using UnityEngine;

namespace Sellaren
{
    public class UnscaledUpdateObject : BaseObject, IUnscaledUpdateObject
    {
        #region Unity Methods

        protected override void OnEnable()
        {
            // OnEnable runs before Start, so the flag keeps the first enable from registering
            // twice.
            if (m_canBeAddedToUpdateManager)
            {
                if (!m_updateManager)
                {
                    m_updateManager = Singleton<UpdateManager>.Instance;
                }
                m_updateManager.RegisterUnscaledUpdate(this);
            }
        }


        protected override void OnDisable()
        {
            // During shutdown this skips fetching Instance, which could build a new UpdateManager;
            // the check reads Game's flag, not UpdateManager's.
            if (m_canBeAddedToUpdateManager && !Singleton<Game>.applicationIsQuitting)
            {
                // Have we assigned our update manager ?
                if (!m_updateManager)
                {
                    // Get the Update manager and unregister
                    m_updateManager = Singleton<UpdateManager>.Instance;
                }

                m_updateManager.UnregisterUnscaledUpdate(this);
            }
        }


        protected override void Disable()
        {
            if (m_updateManager)
            {
                m_updateManager.UnregisterUnscaledUpdate(this);
            }
        }

        #endregion

        #region UnScaled Update Methods

        // --- Update Methods ---

        public virtual void DoUnscaledUpdate() { }

        #endregion

        #region Member Methods And Callbacks

        protected override void Start()
        {
            m_canBeAddedToUpdateManager = true;
            m_updateManager = Singleton<UpdateManager>.Instance;
            m_updateManager.RegisterUnscaledUpdate(this);
        }
        #endregion
    }
}
