/*
 * A basic attack usable only while the linked throw ability holds its weapon, or when the owner is
 * a friend.
 */
using UnityEngine;

namespace Sellaren.SelveNex {
    public class PirateBasicAbility : BasicAbility {
        [SerializeField] private ThrowWeaponAbility m_ability1;
        private bool m_isFriend;

        public override bool isAvailable {
            get {
                return m_ability1.hasWeapon || m_action.owner.bsm.isFriend;
            }
        }
    }
}
