/*
 * Shows whether an enemy is immune to one bunk effect, using an icon, immunity text from
 * AnalyzeController and a background sprite chosen by the result.
 */
namespace Sellaren.SelveNex
{
    using UnityEngine;
    using UnityEngine.UI;
    using TMPro;

    public class AnalyzeBunkImmunityElement : AnalyzeElement
    {
        private BunkEffectType m_bunkEffect;

        [SerializeField] private Image m_effectIcon;
        [SerializeField] private TextMeshProUGUI m_text;
        [SerializeField] private Image m_effectIconbackground;
        [SerializeField] private Sprite[] m_backgroundSprites;
        
        public override void Setup(IBattlePawn enemy, object data = null)
        {
            // Data is a bit index, not an effect value, so 2 becomes the flag 1 << 2 = 4.
            m_bunkEffect = (BunkEffectType)(1 << (int)data);

            bool immunity = false;
            
            // This enemy ID overrides the enemy's own immunity data, making it immune to every
            // effect except Boggled and Freeze.
            if (enemy.info.ID == "NME_FireGiant_1")
            {
                 immunity = m_bunkEffect != BunkEffectType.Boggled && m_bunkEffect != BunkEffectType.Freeze;
            }
            else
            {
                immunity = enemy.info.CheckImunity(m_bunkEffect);
            }
            
            
            m_effectIcon.overrideSprite = AnalyzeController.GetBunkEffectIcon(m_bunkEffect);
            m_text.text = AnalyzeController.GetBunkImmunity(m_bunkEffect, immunity);
            
            
            // Sprite 0 means not immune and sprite 1 means immune, so the array needs at least two
            // entries.
            m_effectIconbackground.sprite = m_backgroundSprites[immunity ? 1 : 0];
        }
    }
}
