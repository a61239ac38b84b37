/*
 * Lets one piece of a larger enemy stand in battle as its own target by implementing IBattlePawn
 * on a MonoBehaviour. Awake fills in any unassigned mesh or info reference from the same
 * GameObject. Start then hands this pawn to its BodyPartInfo, which holds the health and position
 * that the properties read back. Hurt and Heal do no math of their own; they only raise events for
 * listeners to act on.
 */
using UnityEngine;

namespace Sellaren.SelveNex
{
    public class BodyPart : MonoBehaviour, IBattlePawn
    {
        [SerializeField]
        private ActionExecutor[] m_actionExecutors;
        [SerializeField]
        SkinnedMeshRenderer m_mesh;
        [SerializeField]
        BodyPartInfo m_pawnInfo;

        BattlePosition m_battlePosition;

        public event DeathHandler OnDeath;

        public event HurtHandler OnHurt;

        public event HealHandler OnHeal;

        /// <summary>
        /// Returns null rather than a list, so the part has no actions of its own to choose from.
        /// </summary>
        public BattleActionList battleActions
        {
            get
            {
                return null;
            }
        }

        public PawnInfo info
        {
            get
            {
                return m_pawnInfo;
            }
        }

        public Team team
        {
            get
            {
                return Team.Enemy;
            }
        }

        /// <summary>
        /// Fixed at -1, like the fixed Enemy team and the size of 2; none of these depend on the
        /// part's state.
        /// </summary>
        public float initiative
        {
            get
            {
                return -1f;
            }
        }

        public bool isAlive
        {
            get
            {
                return m_pawnInfo.isAlive;
            }
        }

        public int size
        {
            get
            {
                return 2;
            }
        }

        public BattlePosition battlePosition
        {
            get
            {
                return m_battlePosition;
            }
            set
            {
                m_battlePosition = value;
            }
        }

        public BattleStateMachine bsm
        {
            get
            {
                return null;
            }
        }

        public ActionExecutor[] actionExecutors
        {
            get
            {
                return m_actionExecutors;
            }
        }

        public GameObject go
        {
            get
            {
                return gameObject;
            }
        }

        /// <summary>
        /// The getter reads the info's stored position, but the setter moves the transform
        /// directly, so the two sides go through different objects.
        /// </summary>
        public Vector3 pos
        {
            get
            {
                return m_pawnInfo.position;
            }
            set
            {
                transform.position = value;
            }
        }

        private void Awake()
        {
            if (m_pawnInfo == null)
            {
                m_pawnInfo = GetComponent<BodyPartInfo>();
            }
            if (m_mesh == null)
            {
                m_mesh = GetComponent<SkinnedMeshRenderer>();
            }
        }

        /// <summary>
        /// Unity runs Start after Awake, so m_pawnInfo has already been looked up when Initialize
        /// receives this part.
        /// </summary>
        private void Start()
        {
            m_pawnInfo.Initialize(this);
        }

        /// <summary>
        /// Raises OnHurt first, then OnDeath only if the part is no longer alive and the hit did
        /// some damage; a zero-damage hit on a dead part raises no death.
        /// </summary>
        public void Hurt(IBattlePawn instigator, int damage, DamageType damageType, bool overskronked)
        {
            OnHurt(instigator, this, damage, damageType);

            if (!isAlive && damage > 0 && OnDeath != null)
                OnDeath(instigator, this, overskronked);
        }

        public void Heal(IBattlePawn instigator, int value, bool revive = false)
        {
            if (OnHeal != null)
            {
                OnHeal(instigator, this, value, revive);
            }
        }

        public void EnableMesh(bool enable)
        {
            m_mesh.enabled = enable;
        }
    }
}
