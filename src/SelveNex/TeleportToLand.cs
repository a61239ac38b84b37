/*
 * A trigger volume for player pawns that can teleport. It plays an effect and a sound at the pawn,
 * then sends the pawn to a fixed respawn point or its last walk position. It reports water
 * respawns to achievements and tells the game about the teleport. Awake tags the object, sets its
 * layer, resolves the sound event ID and adds a kinematic, gravity-free Rigidbody when none
 * exists.
 */
using UnityEngine;
using UnityEngine.Serialization;

namespace Sellaren.SelveNex
{
	[RequireComponent(typeof(BoxCollider))]
	public class TeleportToLand : MonoBehaviour
	{

		[SerializeField]
		private ParticleSystem	m_triggerVFX;

		private ATVFXObject					m_triggerVFXObject;

		[Tooltip("When assigned, we'll use this position to respawn to.")]
		[SerializeField]
		private Transform						m_respawnPosition;

		[SerializeField]
		private string						m_triggerSndEvent;

		private int							m_triggerSndEventID = 0;

		[SerializeField]
		[FormerlySerializedAs("m_Reason")]
		private ATPlayerController.TeleportReason m_reason = ATPlayerController.TeleportReason.Other;

		#region Monobehaviour Methods
		private void Awake()
		{
			tag = "DeathCollider";
			gameObject.layer = LayerMask.NameToLayer("DeathBox");

			// The event name is resolved to an ID once and reused for every trigger.
			m_triggerSndEventID = Fabric.EventManager.GetIDFromEventName(m_triggerSndEvent);

			if (m_triggerVFX != null)
			{
				m_triggerVFXObject = m_triggerVFX.GetComponent<ATVFXObject>();
			}

			Rigidbody rb = GetComponent<Rigidbody>();

			// Unity sends trigger messages only when a Rigidbody is involved; a kinematic one
			// keeps this volume still.
			if (rb == null)
			{
				rb = gameObject.AddComponent<Rigidbody>();

				rb.useGravity = false;
				rb.isKinematic = true;
			}

		}

		private void OnTriggerEnter(Collider collider)
		{
			ATPlayerPawn pawn = collider.GetComponent<ATPlayerPawn>();
			if (pawn != null && pawn.CanTeleport())
			{
				// Effects play at the pawn's position before the teleport, so they mark where it
				// left.
				ShowSFXAndVFX(pawn.transform);

				ATPlayerController controller = pawn.GetController() as ATPlayerController;

				if (m_respawnPosition != null)
				{
					// A set respawn point wins over the last walk position.
					controller.TeleportToPosition(m_respawnPosition.position, m_reason);
				}
				else
				{
					controller.TeleportToLastWalkPosition(m_reason);
				}

				if(m_reason == ATPlayerController.TeleportReason.WaterRespawn)
				{
					Singleton<AchievementManager>.Instance.CallWaterRespawn();
				}

				SelveNexGame.ATInstance.NotifyPlayerTeleporting(controller);
			}

		}
		#endregion

		public void ShowSFXAndVFX( Transform obj )
		{
			if (m_triggerVFXObject != null)
			{
				m_triggerVFX.transform.SetPositionAndRotation(obj.position, obj.rotation);
				// Passing -1 makes the ATVFXObject hide itself at timeout instead of returning to
				// a pool.
				m_triggerVFXObject.PlayVFX(-1);
			}
			else if (m_triggerVFX != null)
			{
				// For a plain particle system, switching the object off and on restarts it from
				// scratch.
				m_triggerVFX.gameObject.SetActive(false);
				m_triggerVFX.gameObject.SetActive(true);
				m_triggerVFX.transform.SetPositionAndRotation(obj.position, obj.rotation);
				m_triggerVFX.Play();
			}

			// The sound is posted whether or not an effect exists.
			Fabric.EventManager.Instance.PostEvent(m_triggerSndEventID, Fabric.EventAction.PlaySound, obj.gameObject);
		}

	}
}
