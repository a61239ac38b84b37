/*
 * Caches its own GameObject and Transform in Awake and hooks into the UpdateManager singleton for
 * per-frame and fixed-step callbacks, which subclasses receive through DoUpdate and DoFixedUpdate.
 * The first registration happens in Start, which also sets m_canBeAddedToUpdateManager. Only after
 * that do OnEnable and OnDisable register and unregister, so enabling an object before its Start
 * adds no callbacks. Unregistering is skipped while the Game singleton reports that the
 * application is quitting.
 */
using System;

using UnityEngine;

namespace Sellaren
{
	public class BaseObject : MonoBehaviour, IUpdateObject, IFixedUpdateObject
	{
		[NonSerialized]
		public GameObject	gameObject;					// Cached for performance.

		[NonSerialized]
		public Transform	transform;					// Cached for performance.

		[NonSerialized]
		public bool			awoken;						// Bool to stop the update being performed before the object is awoken.

		protected bool		m_canBeAddedToUpdateManager;
		protected UpdateManager m_updateManager;

		/// <summary>
		/// Joins the scene name, object name and position x and y at two decimals; for example,
		/// scene "A" with object "Door" at (3, 4.5) gives "A.Door.3.00-4.50".
		/// </summary>
		protected string puid
		{
			get { return gameObject.scene.name + "." + gameObject.name + "." + transform.position.x.ToString("0.00") + "-" + transform.position.y.ToString("0.00"); }
		}

		#region Unity Methods

		protected virtual void OnEnable ()
		{
			if (m_canBeAddedToUpdateManager)
			{
				if (m_updateManager == null)
				{
					m_updateManager = Singleton<UpdateManager>.Instance;
				}

				m_updateManager.RegisterUpdate(this);
				m_updateManager.RegisterFixedUpdate(this);
			}
		}

		protected virtual void OnDisable ()
		{
			if (m_canBeAddedToUpdateManager && Singleton<Game>.applicationIsQuitting == false)
			{
				if (m_updateManager == null)
				{
					m_updateManager = Singleton<UpdateManager>.Instance;
				}

				m_updateManager.UnregisterUpdate(this);
				m_updateManager.UnregisterFixedUpdate(this);
			}
		}

		protected virtual void OnDestroy ()
		{
		}

		#endregion Unity Methods

		#region Virtual Base Methods

		protected virtual void Disable ()
		{
			// Unregisters only if Start or OnEnable has already stored a manager reference.
			if (m_updateManager && Singleton<Game>.applicationIsQuitting == false)
			{
				m_updateManager.UnregisterUpdate(this);
				m_updateManager.UnregisterFixedUpdate(this);
			}
		}

		public virtual void DoUpdate ()
		{
		}

		public virtual void DoFixedUpdate ()
		{
		}

		public void SetEnabled(bool enabled)
		{
			base.enabled = enabled;
		}

		#endregion Virtual Base Methods

		#region Virtual Awake Methods

		public virtual bool PreAwake (int stage)
		{
			return true;
		}

		protected virtual void Awake ()
		{
			// These fields hide the inherited gameObject and transform and stay null until this
			// runs, so overriding Awake methods must call base.Awake before using them.
			transform		= GetComponent<Transform>();
			gameObject		= base.gameObject;
		}

		public virtual void Initialize()
		{
			base.gameObject.SetActive(true);
		}

		public virtual void PostAwake ()
		{
		}

		#endregion Virtual Awake Methods

		#region Virtual Start Methods
		
		protected virtual void Start ()
		{
			// Set before registering so that later disable and enable cycles toggle registration.
			m_canBeAddedToUpdateManager = true;

			m_updateManager	= Singleton<UpdateManager>.Instance;
			m_updateManager.RegisterUpdate(this);
			m_updateManager.RegisterFixedUpdate(this);
		}

		#endregion Virtual Start Methods


		public string fullName
		{
			get { return gameObject.scene.name + "::" + base.name; }
		}
	}
}
