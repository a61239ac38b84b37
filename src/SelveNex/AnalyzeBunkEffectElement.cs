/*
 * Holds one bunk effect for a slot and shows its icon. Setup expects the effect value itself as
 * data, and the container reads it back through BunkEffect to describe the selected slot.
 */
namespace Sellaren.SelveNex
{
    using UnityEngine;
    using UnityEngine.UI;

    public class AnalyzeBunkEffectElement : AnalyzeElement
    {
        BunkEffectType m_bunkEffect;
        [SerializeField] Image m_effectBackground;
        [SerializeField] Image m_effectIcon;

        public BunkEffectType BunkEffect { get { return m_bunkEffect; } }

        public override void InitializeElement(object data = null)
        {
            base.InitializeElement(data);
        }

        public override void Setup(IBattlePawn enemy, object data = null)
        {
            m_bunkEffect = (BunkEffectType)data;

            m_effectIcon.overrideSprite = AnalyzeController.GetBunkEffectIcon(m_bunkEffect);
        }

        public override void AnimateEntry()
        {
            base.AnimateEntry();
        }
    }
}
