/*
 * Level badge that hovers over an enemy pawn's neck and faces the camera. Associate stores the
 * pawn and its level and works out the vertical offset. The condition delegates from
 * AssignConditionDelegates choose a sprite index, and SetImage runs on Refresh and whenever the
 * controller reports a higher highest level. ReturnToPool only clears the Visible animator flag,
 * while ReturnToPoolInternal drops the pawn and hands the object back to the general pool.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Sellaren.SelveNex
{
    public class EnemyLevelIndicator : BaseObject
    {
        [SerializeField]
        private Image m_image;
        [SerializeField]
        private TextMeshProUGUI m_text;
        [SerializeField]
        private Animator m_animator;

        private ATAIPawn m_associatedBattlePawn;
        private Transform m_camera;
        private Vector3 m_offsetVector;
        private EnemyLevelIndicatorController m_controller;
        private EnemyIndicatorCondition.ConditionTestHandler[] m_conditions;
        private int m_pawnLevel;
        private int m_animVisibleID = Animator.StringToHash("Visible");

        #region MonoBehaviour
        protected override void Awake()
        {
            base.Awake();
            m_controller = Singleton<EnemyLevelIndicatorController>.Instance;
            m_controller.OnHighestLevelIncreased += OnHighestLevelIncreased;
        }

        protected override void Start()
        {
            base.Start();
            m_camera = Singleton<CameraController>.Instance.transform;
        }
        #endregion

        #region Public
        public void Associate(ATAIPawn pawn)
        {
            m_associatedBattlePawn = pawn;

            m_pawnLevel = pawn.info.level;

            // The offset is the pawn height minus the neck's height above the root, so neck plus
            // offset sits at root plus height. Example: a height of 2 with the neck 1.5 above the
            // root gives an offset of 0.5.
            float height = m_associatedBattlePawn.info.height - (m_associatedBattlePawn.info.neck.position.y - m_associatedBattlePawn.go.transform.position.y);
            m_offsetVector = Vector3.up * height;
        }

        public override void DoUpdate()
        {
            if (m_associatedBattlePawn != null)
            {
                // Skipped once unassociated, so a pooled indicator stays where it was.
                if (m_associatedBattlePawn.transform != null)
                {
                    transform.position = m_associatedBattlePawn.info.neck.position + m_offsetVector;
                    transform.forward = m_camera.forward;
                }
            }
        }

        public void AssignConditionDelegates(EnemyIndicatorCondition.ConditionTestHandler[] conditions)
        {
            m_conditions = conditions;
        }

        public void Refresh()
        {
            SetImage();
        }

        public void ReturnToPool()
        {
            m_animator.SetBool(m_animVisibleID, false);
        }

        public void ReturnToPoolInternal()
        {
            if (m_associatedBattlePawn != null)
            {
                m_associatedBattlePawn = null;
            }

            Singleton<GeneralPool>.Instance.ReturnToPool((int)GeneralPool.ObjectType.EnemyIndicator, this);
        }
        #endregion

        #region Private
        private void SetImage()
        {
            int result = 0;
            for (int i = 0; i < m_conditions.Length; ++i)
            {
                if (m_conditions[i].Invoke(m_pawnLevel))
                {
                    result = i;
                    break;
                }
            }

            m_image.sprite = m_controller.GetSprite(result);

            m_text.text = m_pawnLevel.ToString();

            // The same index decides whether the level number is shown.
            m_text.enabled = m_controller.GetDisplayEnemyLevel(result);
        }

        private void OnHighestLevelIncreased(ATPlayerPawn.PlayerType playerType, int newLevel)
        {
            if (m_conditions != null)
            {
                SetImage();
            }
        }

        #endregion
    }
}
