/*
 * A wave that scales between its min and max size. It grows until it reaches its maximum or comes
 * near the player, then shrinks to its minimum and raises OnRespawn, where Poseidon moves it or
 * pools it. SetPosition places it facing a point, and the player transform is kept current through
 * the spawn and leader-switch callbacks.
 */
using UnityEngine;

namespace Sellaren.SelveNex
{
	public class WavePeak : BaseObject 
	{

		[SerializeField]
		private float m_minWidth;
		[SerializeField]
		private float m_maxWidth;
		[SerializeField]
		private float m_minHeight;
		[SerializeField]
		private float m_maxHeight;

		[SerializeField]
		private float m_speed;

        [SerializeField]
        private float m_minDistanceToPlayer;
        /// <summary>
        /// Squared once so DoUpdate can compare against sqrMagnitude.
        /// </summary>
        private float m_minDistanceToPlayerSqr;

		private float m_width;
		private float m_height;

		private bool m_growing;
		private Transform m_playerTransform;

        public delegate void RespawnHandler(WavePeak wave);
		public event RespawnHandler OnRespawn;

		#region Monobehaviour Methods
		protected override void Awake()
		{
            base.Awake();

            SelveNexGame atGame = SelveNexGame.ATInstance;

			// One random value drives both axes: widths 1..3, heights 0.5..1 and random 0.5 give
			// width 2 and height 0.75.
			float random = atGame.random.value;
			m_width = m_minWidth + ((m_maxWidth - m_minWidth) * random);
			m_height = m_minHeight + ((m_maxHeight - m_minHeight) * random);

			m_growing = true;

            m_minDistanceToPlayerSqr = m_minDistanceToPlayer * m_minDistanceToPlayer;

            // Set up handle for the player.
            SelveNexGame.ATInstance.GetPlayer(HandlePlayerSpawned);
            SelveNexGame.ATInstance.party.OnLeaderSwitch += HandlePartyLeaderSwitch;
        }
		#endregion

		private void HandlePlayerSpawned(Pawn pawn)
		{
			if (pawn != null)
			{
				m_playerTransform = pawn.transform;
			}
		}

		private void HandlePartyLeaderSwitch(ATPlayerPawn pawn)
		{
			m_playerTransform = pawn.transform;
		}

		public override void DoUpdate()
		{
			if (!m_playerTransform)
			{
				return;
			}

			// The share of the full range moved this frame. Speed 0.5 and delta 0.02 move 1% of
			// the range, so a full grow takes 1 / m_speed = 2 seconds.
			float farAway = Time.deltaTime * m_speed;

			if (m_growing)
			{
                float sqrDist = (m_playerTransform.position - transform.position).sqrMagnitude;
                // Coming near the player stops growth from the next frame; this frame still grows.
                if(sqrDist <= m_minDistanceToPlayerSqr)
                {
                    m_growing = false;
                }

				m_width += (m_maxWidth - m_minWidth) * farAway;
				m_height += (m_maxHeight - m_minHeight) * farAway;

				// Only the width is checked; the height snaps to its maximum along with it.
				if(m_width >= m_maxWidth)
				{
					m_width = m_maxWidth;
					m_height = m_maxHeight;

					m_growing = false;
				}
			}
			else
			{
				m_width -= (m_maxWidth - m_minWidth) * farAway;
				m_height -= (m_maxHeight - m_minHeight) * farAway;

				if(m_width <= m_minWidth)
				{
					m_width = m_minWidth;
					m_height = m_minHeight;

					m_growing = true;

					// Fires after the reset to minimum, so a handler may move the wave or
					// deactivate it.
					if(OnRespawn != null)
					{
						OnRespawn(this);
					}
				}
			}

			transform.localScale = new Vector3(m_width, m_height, 1.0f);
		}

		internal void SetPosition(Vector3 pos, Vector3 lookAtPos)
		{
			transform.position = pos;

			// Matching heights keeps the LookAt rotation to yaw only.
			lookAtPos.y = pos.y;

			transform.LookAt(lookAtPos, Vector3.up);
		}

		#region Monobehaviour Methods
		protected override void OnDestroy()
		{
			base.OnDestroy();

			// Unhooks the callbacks only when a Game singleton exists, checking party separately.
			if (Singleton<Game>.HasInstance)
			{
				SelveNexGame.ATInstance.UnRegisterFromGetPlayer(HandlePlayerSpawned);
				if (SelveNexGame.ATInstance.party != null)
				{
					SelveNexGame.ATInstance.party.OnLeaderSwitch -= HandlePartyLeaderSwitch;
				}
			}
		}
		#endregion
	}
}
