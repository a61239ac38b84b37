/*
 * Displays how one attack type fares against an analyzed enemy. InitializeElement maps the passed
 * index to an attack type and sets its icon. Setup reads the enemy's raw defence against that
 * type, colors the icon, places a strength label at the weak or strong anchor and picks an
 * animator trigger. AnimateEntry then fires that trigger unless the neutral case suppressed it, so
 * Setup must run before AnimateEntry for the trigger to match the current enemy.
 */
namespace Sellaren.SelveNex
{
    using UnityEngine;
    using UnityEngine.UI;
    using TMPro;

    public class AnalyzeAttackTypeElement : AnalyzeElement
    {
        [SerializeField] Color m_neutralColor;
        [SerializeField] Color m_weakColor;
        [SerializeField] Color m_strongColor;

        [SerializeField] Image m_iconBackground;
        [SerializeField] Image m_iconImage;
        [SerializeField] Image m_iconArrow;
        [SerializeField] Image m_strengthBackground;
        [SerializeField] TextMeshProUGUI m_strengthText;
        [SerializeField] Transform m_awesomeAnchor;
        [SerializeField] Transform m_weakAnchor;

        AttackType m_attackType;
        /// <summary>
        /// Set to true in the neutral case so that AnimateEntry skips the strength trigger.
        /// </summary>
        bool m_overrideAnimationTransition;
        int m_selectedAnimHash;
        /// <summary>
        /// m_animIdleWeakID holds the "Strong" hash and is chosen in the Strong/Critical case,
        /// while m_animIdleStrongID holds the "Weak" hash and is chosen in the Weak/VeryWeak case.
        /// </summary>
        int m_animIdleWeakID = Animator.StringToHash("Strong");
        int m_animIdleStrongID = Animator.StringToHash("Weak");
        int m_animIdleID = Animator.StringToHash("Idle");
        int m_animIdleStateID = Animator.StringToHash("Base Layer.IDLE");

        protected override void Awake()
        {
            base.Awake();
        }

        public override void InitializeElement(object data)
        {
            base.InitializeElement(null);

            // The index is offset by one, so 0 becomes the AttackType whose integer value is 1.
            // data must be a boxed int, or the unboxing cast throws.
            m_attackType = (AttackType)((int)data + 1);

            m_iconImage.overrideSprite = (AnalyzeController.GetAttackTypeIcon(m_attackType));
            m_iconImage.enabled = true;
        }

        public override void Setup(IBattlePawn enemy, object data = null)
        {
            // The condition passed along is true whenever animator layer 0 is anywhere other than
            // Base Layer.IDLE.
            SetTrigger(m_animIdleID, () =>
            {
                return m_animator.GetCurrentAnimatorStateInfo(0).fullPathHash != m_animIdleStateID;
            });

            switch (enemy.info.GetRawEffectDefenceType(m_attackType))
            {
                // Weak and VeryWeak share the weak styling: translated label, weak color, label
                // moved to the weak anchor and a down arrow.
                case DamageType.VeryWeak:
                case DamageType.Weak:
                    m_strengthText.text = TextUtils.Translate("TID_Analyze_2_c", LocalizationType.Combat);
                    m_strengthText.enabled = true;

                    m_strengthBackground.color = m_weakColor;
                    m_strengthBackground.gameObject.SetActive(true);
                    m_strengthBackground.transform.position = m_weakAnchor.transform.position;
                    m_strengthBackground.transform.rotation = m_weakAnchor.transform.rotation;

                    m_iconBackground.color = m_weakColor;
                    m_iconArrow.enabled = true;
                    m_iconArrow.overrideSprite = (AnalyzeController.GetArrowIcon(AnalyzeController.ArrowType.Down));

                    m_selectedAnimHash = m_animIdleStrongID;
                    m_overrideAnimationTransition = false;
                    break;

                // Strong and Critical share the strong styling, using the awesome anchor and an up
                // arrow.
                case DamageType.Strong:
                case DamageType.Critical:
                    m_strengthText.text = TextUtils.Translate("TID_Analyze_2_a", LocalizationType.Combat);
                    m_strengthText.enabled = true;

                    m_strengthBackground.color = m_strongColor;
                    m_strengthBackground.gameObject.SetActive(true);
                    m_strengthBackground.transform.position = m_awesomeAnchor.transform.position;
                    m_strengthBackground.transform.rotation = m_awesomeAnchor.transform.rotation;

                    m_iconBackground.color = m_strongColor;
                    m_iconArrow.enabled = true;
                    m_iconArrow.overrideSprite = (AnalyzeController.GetArrowIcon(AnalyzeController.ArrowType.Up));

                    m_selectedAnimHash = m_animIdleWeakID;
                    m_overrideAnimationTransition = false;
                    break;

                // Any other defence type hides the arrow and label and uses the neutral color.
                // m_selectedAnimHash keeps its previous value, but AnimateEntry does not fire it.
                default:
                    m_iconArrow.enabled = false;
                    m_strengthBackground.gameObject.SetActive(false);

                    m_iconBackground.color = m_neutralColor;

                    m_overrideAnimationTransition = true;
                    break;
            }
        }

        public override void AnimateEntry()
        {
            base.AnimateEntry();

            if (!m_overrideAnimationTransition)
            {
                m_animator.SetTrigger(m_selectedAnimHash);
            }
        }
    }
}
