/*
 * Narrows the timed base trigger's CanTrigger check. A non-empty object list limits triggering to
 * those objects only. Otherwise the trigger can be limited to the party leader, to a set of player
 * types, or to both.
 */
#pragma warning disable 649
using System;
using UnityEngine;
using Sellaren.SelveNex;

using Random = UnityEngine.Random;


namespace Sellaren.SelveNex
{
	[SelectionBase]
	public class ATEventTrigger : TimedEventTrigger
	{

		/// <summary>
		/// If set, this trigger will only trigger on the pawns in the supported players field.
		/// </summary>
		[SerializeField]
		[Tooltip( "If set, this trigger will only trigger on the pawns in the supported players field." )]
		bool m_limitToSupportedPlayers;

		[SerializeField, Sellaren.EnumFlags]
		ATPlayerPawn.PlayerType m_supportedPlayers;

		[SerializeField]
		[Tooltip("Set this to true if you only want the active character to be able to trigger this.")]
		protected bool m_limitToActivePlayer = true;

		[SerializeField]
		GameObject[] m_triggeredByObjects = new GameObject[] { };

		/// <summary>
		/// Cached in Awake, so the loop in CheckObjectTriggers relies on the array staying the same
		/// after that.
		/// </summary>
		int m_numberOfObjects;

		protected override void Awake()
		{
			base.Awake();
			m_numberOfObjects = m_triggeredByObjects.Length;
		}

		protected override bool CanTrigger( Collider collider )
		{
			if ( base.CanTrigger( collider ) )
			{
				// When the object list has entries and a collider is given, the list alone decides
				// the result and the player limits are skipped.
				if ( m_numberOfObjects > 0 && collider != null )
					return CheckObjectTriggers( collider.gameObject );

				else if ( m_limitToActivePlayer || m_limitToSupportedPlayers )
				{
					// A null collider, such as when the trigger is fired from code, passes both
					// limits.
					if ( collider == null )
						return true;

					ATPlayerPawn player = collider.gameObject.GetComponent<ATPlayerPawn>();
					if ( m_limitToActivePlayer)
                    {
						// Colliders without an ATPlayerPawn pass the leader check. Only a pawn
						// that is not the leader is rejected here.
						if ( player && !player.IsLeader )
							return false;
					}
					if ( m_limitToSupportedPlayers )
					{
						if ( player )
						{
							// This is a flag subset test. With supported set to Finn|Jake and a
							// Jake pawn, the AND gives Jake, so the pawn is accepted.
							bool canTrigger = (m_supportedPlayers & player.playerType) == player.playerType;
							return canTrigger;
						}
						else
						{
							// When limiting to supported players, any collider that is not a
							// player pawn is rejected.
							return false;
						}
					}
				}
				return true;
			}
			return false;
		}

		private bool CheckObjectTriggers( GameObject objectGO )
		{
			for (int i = 0; i < m_numberOfObjects; i++)
			{
				if (objectGO == m_triggeredByObjects[i])
					return true;
			}
			return false;
		}
	}
}
