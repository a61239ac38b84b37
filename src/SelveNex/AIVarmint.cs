/*
 * Hatches an AI pawn out of an egg that is thrown as a projectile. PreHatch shows the egg, hides
 * the pawn's mesh, puts the state machine into battle, fires the projectile at a point ahead of
 * the target and stores the target. When the projectile calls back into Hatch, a coroutine places
 * the pawn in front of the target and triggers the hatch animations. It shows the enemy health bar
 * after one second and hides the egg after another. PreHatch must run before Hatch, because the
 * coroutine reads the stored target transform; PostHatch then starts the battle and disables this
 * component.
 */
using UnityEngine;

namespace Sellaren.SelveNex
{
    [SelectionBase]
    public class AIVarmint : ATAIPawn
    {
        [SerializeField]
        private GameObject m_egg = null;
        [SerializeField]
        private Animator m_eggAnimator = null;
        [SerializeField]
        private ATProjectile m_projectile = null;
        [SerializeField]
        private ATPawnStateMachine m_pawnStateMachine = null;
        [SerializeField]
        private GameObject m_mesh = null;
        private Transform m_targetTransform = null;
        [SerializeField]
        private float m_eggOffset = 2.14f;
        [SerializeField]
        private float m_positionOffset = 1.0f;
        private int m_animHatchID = Animator.StringToHash("Hatch");

        /// <summary>
        /// Only a pawn in a squad reacts here: it reports itself down to the squad and destroys its
        /// GameObject. A pawn without a squad is left untouched.
        /// </summary>
        internal override void SquadDeath()
        {
            if(hasSquad)
            {
                m_squad.SquadMemberDown(this);
                Destroy(gameObject);
            }
        }

        protected override void Start()
        {
            base.Start();

            if(m_navMeshAgent)
            {
                m_navMeshAgent.enabled = true;
            }
        }

        private void PlayDeathVFX()
        {
            int vfxID = 35;
            ATVFXObject inst = Singleton<VFXPool>.Instance.GetFromPool(vfxID, transform.position) as ATVFXObject;
            inst.PlayVFX(vfxID);
        }

        private void PlayGroundVFX(int enter)
        {
            // Any positive value selects the first effect; zero or a negative value selects the
            // second.
            int vfxID = enter > 0 ? 36 : 37;
            ATVFXObject inst = Singleton<VFXPool>.Instance.GetFromPool(vfxID, transform.position) as ATVFXObject;
            inst.PlayVFX(vfxID);
        }

        private void Hide()
        {
            gameObject.SetActive(false);
        }

        public void PreHatch(Transform target, float angle)
        {
            m_egg.SetActive(true);
            m_mesh.SetActive(false);

            // StartBattleState runs only when there is no current state or the current state is
            // not Battle, so a pawn already in battle is not restarted.
            if (m_pawnStateMachine.currentState != null)
            {
                InGameState state = (InGameState)m_pawnStateMachine.currentState;
                if (state != InGameState.Battle)
                {
                    m_pawnStateMachine.StartBattleState();
                }
            }
            else
            {
                m_pawnStateMachine.StartBattleState();
            }

            m_projectile.SetExtraRotation(Quaternion.Euler(-90, 0, 0));
            // The aim point lies eggOffset + positionOffset ahead of the target. With the defaults
            // that is 2.14 + 1.0 = 3.14 units. WiggleWiggle later puts the pawn 1.0 ahead with the
            // egg at local z 2.14, so at unit scale the egg sits where the projectile was aimed.
            m_projectile.Fire(this, Hatch, target.position + (target.forward * (m_eggOffset + m_positionOffset)), angle, -1, true);
            m_targetTransform = target;
        }

        public void PostHatch()
        {
            info.StartBattle();
            enabled = false;
        }

        private void Hatch(IBattlePawn varmint)
        {
            StartCoroutine(WiggleWiggle());
        }

        private System.Collections.IEnumerator WiggleWiggle()
        {
            // The pawn copies the target's rotation, so its local forward matches the target's
            // forward and the egg's local offset lines up with the landing point.
            transform.position = m_targetTransform.position + m_targetTransform.forward * m_positionOffset;
            transform.rotation = m_targetTransform.rotation;
            m_egg.transform.localPosition = new Vector3(0, 0, m_eggOffset);
            m_egg.transform.localRotation = Quaternion.identity;
            m_mesh.SetActive(true);
            bsm.animator.SetTrigger(m_animHatchID);
            m_eggAnimator.SetTrigger(m_animHatchID);
            bsm.ResetDirection();

            // The health bar appears one second after the hatch triggers, and the egg stays
            // visible one more second before it is hidden.
            yield return new WaitForSeconds(1.0f);
            Singleton<InGameUI>.Instance.BattleHUD.ShowEnemyHealthBar(this);
            yield return new WaitForSeconds(1.0f);
            m_egg.SetActive(false);
        }
    }
}
