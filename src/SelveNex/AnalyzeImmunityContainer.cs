using System;

namespace Sellaren.SelveNex
{
    public class AnalyzeImmunityContainer : AnalyzeElementContainer
    {
        public override void Setup(IBattlePawn enemy, object data = null)
        {
            //Get all bunk effects length
            int immunityCount = Enum.GetValues(typeof(BunkEffectType)).Length-2;//Dont want None or All

            // m_elements needs at least one entry per counted effect. Each child gets its loop
            // index as data, which matches the enum's value order.
            for (int i = 0; i < immunityCount; i++)
            {
                m_elements[i].Setup(enemy, i);
            }
        }
    }
}
