/*
 * Begins combat with the assigned pirate ship when triggered, passing false to BeginCombat.
 */
using UnityEngine;

namespace Sellaren.SelveNex
{
    public class StartShipBattleEvent : TriggerEvent
    {
        [SerializeField]
        private PirateShip m_pirateShip;

        public override void Trigger(Collider collider, GameObject sender)
        {
            m_pirateShip.BeginCombat(false);
        }
    }
}
