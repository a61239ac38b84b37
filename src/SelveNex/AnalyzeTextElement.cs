/*
 * Fills one or two TextMeshPro labels with analyze-panel text chosen by the configured text type,
 * fetching each string from the analyze controller.
 */
using TMPro;
using UnityEngine;

namespace Sellaren.SelveNex
{

    public class AnalyzeTextElement : AnalyzeElement
    {
        public enum TextType { NameHeader,Fact,Tip,BunkEffectActive};

        //Text type
        [SerializeField]
        private TextType m_textType;
        //Data
        [SerializeField]
        private TextMeshProUGUI[] m_text;

        public override void Setup(IBattlePawn enemy, object data = null)
        {
            GetText(enemy, data);
        }

        private void GetText(IBattlePawn enemy, object data = null)
        {
            // Name, fact and tip use only the first label and derive their text from the enemy;
            // any other type leaves the labels unchanged.
            switch (m_textType)
            {
                case TextType.NameHeader:
                    m_text[0].text = AnalyzeController.GetPawnName(enemy);
                    break;
                case TextType.Fact:
                    m_text[0].text = AnalyzeController.GetEmbarassingFact(enemy);      
                    break;
                case TextType.Tip:
                    m_text[0].text = AnalyzeController.GetGameplayTip(enemy);
                    break;
                case TextType.BunkEffectActive:
                    // Needs data to hold a BunkEffectType and two labels: the title goes in the
                    // first, the description in the second.
                    m_text[0].text = AnalyzeController.GetBunkEffectTitle((BunkEffectType)data);
                    m_text[1].text = AnalyzeController.GetBunkEffectDescription((BunkEffectType)data);
                    break;
                default:
                    break;
            }
        }
    }
}
