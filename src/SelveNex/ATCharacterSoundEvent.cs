/*
 * Posts a Fabric audio event, either play or stop, on a chosen game object when the trigger fires.
 * Awake works out once whether an event name was given, its Fabric ID and which action to use.
 * Trigger then picks the target object and posts the event on it.
 */
using UnityEngine;
using Fabric;
using UnityEngine.Serialization;

namespace Sellaren.SelveNex
{
	public class ATCharacterSoundEvent : TriggerEvent
	{
		enum CharacterTarget
		{
			Finn = ATPlayerPawn.PlayerType.Finn,
			Jake = ATPlayerPawn.PlayerType.Jake,
			Marceline = ATPlayerPawn.PlayerType.Marceline,
			BMO = ATPlayerPawn.PlayerType.BMO,
			/// <summary>
			/// This member is not a party player type, so Trigger checks for it before the
			/// remaining values are cast to ATPlayerPawn.PlayerType.
			/// </summary>
			PrincessBubblegumBoat = 1 << 4
		}

		[SerializeField]
		string m_sfxEvent;

		[SerializeField]
		bool m_sfxStopEvent;

		/// <summary>
		/// If set, will play an audio event on this object instead of a player.
		/// </summary>
		[SerializeField]
		[Tooltip("If set, will play an audio event on this object instead of a player.")]
		GameObject m_characterGOToPlayEvent;

		[SerializeField, FormerlySerializedAs("m_playerTarget")]
		[Tooltip("The character on which this sound needs to be played if the assigned game object is null.")]
		CharacterTarget m_characterTarget;

		[HideInInspector, SerializeField]
		bool m_hasAudioEvent;

		[HideInInspector, SerializeField]
		int m_sfxEventID;

		[HideInInspector, SerializeField]
		EventAction m_eventAction;

		protected override void Awake()
		{
			base.Awake();

			// An empty or null event name makes every later Trigger call return at once. In that
			// case the event ID is never looked up.
			m_hasAudioEvent = !string.IsNullOrEmpty ( m_sfxEvent );
			if ( m_hasAudioEvent )
			{
				m_sfxEventID = Fabric.EventManager.GetIDFromEventName( m_sfxEvent );
			}

			m_eventAction = m_sfxStopEvent ? Fabric.EventAction.StopSound : Fabric.EventAction.PlaySound;
		}

		public override void Trigger( Collider collider, GameObject sender )
		{
			if ( !m_hasAudioEvent )
				return;

			GameObject soundObject;

			// The target is chosen in this order: the assigned object first, then the boat's
			// Princess Bubblegum, then the party member whose player type matches.
			if ( m_characterGOToPlayEvent != null )
				soundObject = m_characterGOToPlayEvent;
			else if ( m_characterTarget == CharacterTarget.PrincessBubblegumBoat )
				soundObject = SelveNexGame.ATInstance.boat.PrincessBubblegum;
			else
				soundObject = SelveNexGame.ATInstance.party.GetMember( ( ATPlayerPawn.PlayerType )m_characterTarget ).gameObject;

			Fabric.EventManager.Instance.PostEvent( m_sfxEventID, m_eventAction, null, soundObject );
		}
	}
}
