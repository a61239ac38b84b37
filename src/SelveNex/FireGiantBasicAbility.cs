/*
 * A basic ability offered only while its owner is not Boggled.
 */
using UnityEngine;

namespace Sellaren.SelveNex
{
    public class FireGiantBasicAbility : BasicAbility
    {
        public override bool isAvailable => !m_action.owner.info.CheckBunkEffect(BunkEffectType.Boggled);
    }
}
