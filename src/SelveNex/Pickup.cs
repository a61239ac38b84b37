/*
 * A carriable world object whose component sits on a child and always moves its parent object. Its
 * sphere trigger registers itself with player pawns that enter and unregisters them when they
 * leave. DoPickup reparents onto the pawn's prop transform, and DoPutdown/FinishPutdown or
 * TryToThrow release it. A throw adds a temporary rigidbody that DoUpdate removes once the object
 * has slowed and is grounded. Touching a death collider respawns it at a safe position, which
 * pickup, putdown and throw keep updating.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace Sellaren.SelveNex {
	[RequireComponent(typeof(SphereCollider))]
	public class Pickup : BaseObject {
		[Tooltip("Set this to true if the pickup needs to be destroyed once it's delivered.")]
		[SerializeField]
		internal bool destroyOnDelivery;

		//State
        [Header("Sounds")]
		[SerializeField] private string m_sndPickupEvent;
		/// <summary>
		/// Resolved from the event name in Awake; a zero ID skips playback.
		/// </summary>
		[SerializeField][HideInInspector] private int m_sndPickupEventID;
		[SerializeField] private string m_sndPutdownEvent;
		[SerializeField][HideInInspector] private int m_sndPutdownEventID;
		[SerializeField] private bool m_canBeThrown;
		/// <summary>
		/// True from TryToThrow until FinishThrow; m_rigidbody exists only while this is set.
		/// </summary>
		private bool m_beenThrown;
		[SerializeField] private Collider m_triggerCollider;
		[SerializeField][Tooltip("Collider MUST be on the object the rigidbody will be added to.")] private Collider m_throwCollider;
        [SerializeField][Tooltip("Will play a special sound + voice line when picked up the first time.")] private bool m_isQuestItem;
		private Rigidbody m_rigidbody;
		/// <summary>
		/// The parent the moved object had before pickup; putdown and throw restore it.
		/// </summary>
		private Transform m_originalTransform;
		/// <summary>
		/// Respawn target when not carried or thrown. It starts at the parent's position and is
		/// refreshed on pickup, putdown and throw.
		/// </summary>
		private Vector3 m_safePosition;
		private const float RespawnDelay = 1f;
        /// <summary>
        /// Set while carried, cleared in FinishPutdown; Respawn uses it to pick the carrier's last
        /// walk position.
        /// </summary>
        private ATPlayerPawn m_playerRef;
        private bool m_firstTimePickedUp = true;
        /// <summary>
        /// Pawns currently inside the trigger, kept so OnDisable can unregister from each of them.
        /// </summary>
        private List<ATPlayerPawn> m_recognizedPawns = new List<ATPlayerPawn>();

        //Constants
		[SerializeField] private int m_groundLayerMask;
		/// <summary>
		/// Assigned straight to velocity, so 15 launches at 15 units per second.
		/// </summary>
		[SerializeField] private float m_throwForce = 15f;
		[SerializeField] private float m_mass = 1f;
		[SerializeField] private float m_drag = 0.01f;

		//Events
        internal delegate void PickupHandler(Pickup pickup);
        internal event PickupHandler OnBeforePickup;
        internal event PickupHandler OnPickup;

        internal delegate void PutdownHandler(Pickup pickup);
        internal event PutdownHandler OnPutdown;

        //Properties
        public bool CanBeThrown {
            // Both the flag and a throw collider are needed; FinishThrow relies on the collider
            // being set.
            get { return m_canBeThrown && m_throwCollider != null; }
        }

		//----------------------------
		// Awake
		//----------------------------
		protected override void Awake() {
			base.Awake();

			m_sndPickupEventID = Fabric.EventManager.GetIDFromEventName( m_sndPickupEvent );
			m_sndPutdownEventID = Fabric.EventManager.GetIDFromEventName( m_sndPutdownEvent );

			// A mask with only the Default layer bit, replacing any serialized value.
			m_groundLayerMask = 1 << LayerMask.NameToLayer("Default");

			if ( !m_triggerCollider ) {    
			    m_triggerCollider = GetComponent<SphereCollider>();
            }

			if ( m_throwCollider != null ) {
				// The throw collider stays off until a throw begins.
				m_throwCollider.enabled = false;
			}

			// Requires a parent object; the starting safe position is where that parent sits.
			m_safePosition = transform.parent.position;
		}

		//----------------------------
		// OnTriggerEnter
		//----------------------------
		protected virtual void OnTriggerEnter(Collider collider) {
			if (collider.CompareTag ("DeathCollider")) {
				StartCoroutine (CoRespawn (collider));
			} else {
				ATPlayerPawn playerPawn = collider.GetComponent<ATPlayerPawn> ();
				if (playerPawn) {
					playerPawn.RegisterPickup (this);
                    // RegisterPickup still runs on every entry; the check only keeps the list free
                    // of duplicates.
                    if(!m_recognizedPawns.Contains(playerPawn)) {
                        m_recognizedPawns.Add(playerPawn);
                    }
				}
			}
		}

		//----------------------------
		// OnTriggerExit
		//----------------------------
		protected virtual void OnTriggerExit(Collider collider) {
			ATPlayerPawn playerPawn = collider.GetComponent<ATPlayerPawn> ();
			if (playerPawn) {
				playerPawn.UnregisterPickup (this);
                m_recognizedPawns.Remove(playerPawn);
			}
		}

		//----------------------------
		// CoRespawn
		//----------------------------
		IEnumerator CoRespawn(Collider deathCollider) {
			TeleportToLand teleport = deathCollider.GetComponent<TeleportToLand>();
			// Without a TeleportToLand component the respawn happens in the same frame, with no
			// effects.
			if ( teleport == null ) {
				Respawn();
				yield break;
			}

			teleport.ShowSFXAndVFX(transform);

			// Waits one second so the teleport effects play before the object moves.
			yield return new WaitForSeconds(RespawnDelay);
			Respawn();
		}

		//----------------------------
		// Respawn
		//----------------------------
		void Respawn() {
			// A thrown object is moved via its rigidbody, stopped, and has its throw ended.
			// Otherwise the parent moves to the carrier's last walk position or, if none, to the
			// safe position.
			if (m_beenThrown) {
				m_rigidbody.transform.position = m_safePosition;
				m_rigidbody.velocity = Vector3.zero;
				FinishThrow();
			} else {
                if ( m_playerRef != null ) {
                    transform.parent.position = m_playerRef.GetATController().GetLastWalkPosition();
                } else {
                    transform.parent.position = m_safePosition;
                }
			}

			// Listeners are told of a putdown after every respawn.
			if (OnPutdown != null) {
				OnPutdown(this);
			}
		}

		//----------------------------
		// BeginPickup
		//----------------------------
		internal void BeginPickup(ATPlayerPawn playerPawn) {
			if (OnBeforePickup != null) {
				OnBeforePickup(this);
			}
		}

		//----------------------------
		// DoPickup
		//----------------------------
		internal void DoPickup(ATPlayerPawn playerPawn) {
			if (m_sndPickupEventID != 0) {
				Fabric.EventManager.Instance.PostEvent(m_sndPickupEventID, Fabric.EventAction.PlaySound, gameObject);
			}

			// Ends a throw in progress so the rigidbody is gone before the object is parented to
			// the pawn.
			if (m_beenThrown) {
				FinishThrow();
			}

			Transform childObject = transform.parent; //Always move the parent object

			// Saved so FinishPutdown and TryToThrow can return it to its old parent.
			m_originalTransform = childObject.parent;
			childObject.SetParent(playerPawn.propTransform);
			childObject.localPosition = Vector3.zero;
			childObject.localRotation = Quaternion.identity;

			SelveNexGame.ATInstance.tutorial.Trigger (Tutorial.Type.Pickup);

			if (OnPickup != null) {
				OnPickup(this);
			}

			// Off while carried; FinishPutdown and TryToThrow turn it back on.
			if (m_triggerCollider != null) {
				m_triggerCollider.enabled = false;
			}
            
            // The quest sounds play on the first pickup of this instance only.
            if( m_isQuestItem && m_firstTimePickedUp ) {
                playerPawn.PlayQuestPickupSounds();
                m_firstTimePickedUp = false;
            }

			m_safePosition = playerPawn.transform.position;

            m_playerRef = playerPawn;
		}

		//----------------------------
		// DoPutdown
		//----------------------------
		internal void DoPutdown(ATPlayerPawn playerPawn, Vector3 position) {
			if (m_sndPutdownEventID != 0) {
				Fabric.EventManager.Instance.PostEvent(m_sndPutdownEventID, Fabric.EventAction.PlaySound, gameObject);
			}

			SelveNexGame.ATInstance.tutorial.Trigger (Tutorial.Type.Putdown);

			// During a throw, only the sound and tutorial fire; the object is not reparented.
			if (!m_beenThrown) {
				FinishPutdown(playerPawn, position);
			}
		}

		internal void FinishPutdown(ATPlayerPawn playerPawn, Vector3 putdownPosition) {
			playerPawn.UnregisterPickup(this);

			//Parent
			Transform childObject = transform.parent; //Always move the parent object
			childObject.position = putdownPosition;
			childObject.SetParent(m_originalTransform, true); //Unperenting should keep it's world position since we force it to stay where it was put down

			// Fired after the object is back under its old parent at the putdown position.
			if (OnPutdown != null) {
				OnPutdown(this);
			}

			if (m_triggerCollider != null) {
				m_triggerCollider.enabled = true;
			}
            
            if( playerPawn.IsLeader ) {
                m_safePosition =  playerPawn.GetATController().GetLastWalkPosition(); //If the player creates conditions where they die instantly after putting it down, we don't want to set our lastgood position to somewhere possibly close to the death collider
            } else {
                m_safePosition = putdownPosition;
            }

            // Marks the object as no longer carried for Respawn.
            m_playerRef = null;
		}

		public override void DoUpdate() {
			if (!m_beenThrown) {
				return;
			}

			// A squared speed of 0.01 means at most 0.1 units per second. The ray starts 0.1 above
			// the pivot and reaches 0.2 down, so ground must lie within 0.1 below it.
			if (m_rigidbody.velocity.sqrMagnitude <= 0.01f) {
				Vector3 pos = transform.position;
				pos.y += 0.1f;
				if(Physics.Raycast (pos, Vector3.down, 0.2f, m_groundLayerMask)) {
					FinishThrow();
				}
			}
		}

		private void FinishThrow() {
			// The rigidbody is removed and a new one is added on each throw.
			Destroy(m_rigidbody);
			m_throwCollider.enabled = false;
			m_beenThrown = false;
		}

		internal void DisablePickupObject() {           
			gameObject.SetActive(false);
		}

        protected override void OnDisable() {
            base.OnDisable();

            // Unregistering is skipped while the application is quitting.
            if(!Singleton<Game>.applicationIsQuitting) {
                int length = m_recognizedPawns.Count;
                for(int i = 0; i< length; i++) {
                    if(m_recognizedPawns[i] !=null) {
                        m_recognizedPawns[i].UnregisterPickup(this);
                    }
                }
                m_recognizedPawns.Clear();
            }
        }

		internal void Destroy() {
			// Destroys the parent object, which takes this component with it.
			Destroy(transform.parent.gameObject);
		}

		internal void TryToThrow(ATPlayerPawn playerPawn) {
			if (!CanBeThrown) { return; }

			//Parent
			Transform childObject = transform.parent;
			// Keeps the world position, so the throw starts from where it was carried.
			childObject.SetParent(m_originalTransform, true);

			if(m_triggerCollider != null) {
				m_triggerCollider.enabled = true;
			}
            
            playerPawn.UnregisterPickup(this);
            
            
			m_safePosition = playerPawn.transform.position;

			m_throwCollider.enabled = true;

			// Added to the throw collider's object, which is what moves during the throw; rotation
			// is frozen so physics cannot tip it.
			m_rigidbody = m_throwCollider.gameObject.AddComponent<Rigidbody> ();
			m_rigidbody.freezeRotation = true;
			m_rigidbody.mass = m_mass;
			m_rigidbody.drag = m_drag;

			m_beenThrown = true;
			// Launches along this transform's forward direction at m_throwForce.
			m_rigidbody.velocity = transform.forward * m_throwForce;
		}
	}
}
