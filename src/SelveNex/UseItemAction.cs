/*
 * An item command that allows one use until Reset. Its targeting properties come from the current
 * item, so item must be set before they are read. A shield orb path reopens the command for a
 * self-targeted use. Executing hands the item to a UseItemExecutor.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Sellaren.SelveNex
{
	public class UseItemAction : TargetableAction
	{
		private bool m_usedItem;
		private bool m_applyShieldOrb = false;

	    private ATInventoryItem m_currentItem;

	    public UseItemAction(IBattlePawn pawn)
	        : base(pawn, BattleActionType.UseItem, "UseItem", "TID_Combat_Menu_Main_Items")
	    {
	    }

	    public override TargetType targetType
	    {
	        get { return m_currentItem.targetType; }
	    }

	    public override bool canSeeDeadPeople
	    {
	        get { return m_currentItem.canSeeDeadPeople; }
	    }

	    public override int size
	    {
	        get { return m_currentItem.size; }
	    }

		public override bool isAvailable
		{
			// Closed once an item has been used and while the owner is charging. Under the
			// Inspiratopn effect, it opens only for a pending shield orb.
			get { return !m_usedItem && (!m_owner.info.CheckItemEffect(ItemEffectType.Inspiratopn) || m_applyShieldOrb) && !m_owner.bsm.isCharging; }
		}

	    public ATInventoryItem item
	    {
	        get { return m_currentItem; }
	        set { m_currentItem = value; }
	    }

	    public TargetType currentTargetType
	    {
			get
			{
				// A friendly use whose targets include the owner counts as Self.
				if (targetType == TargetType.Friendly)
				{
					return targets.Contains(m_owner) ? TargetType.Self : TargetType.Friendly;
				}

				return TargetType.Hostile;
			}
		}

		public void Reset()
		{
			m_usedItem = false;
	        m_currentItem = null;
	    }

		/// <summary>
		/// The item is handed to the executor before it starts, because the executor plays that
		/// item's sound and applies it.
		/// </summary>
		public override void ExecuteAction(EndActionCallBack endAction)
		{
	        (m_actionExecutor as UseItemExecutor).currentItem = m_currentItem;

			// When testBunkEffects is on, a player pawn's use is not counted as spent.
			if (!Singleton<ATItemsManager>.Instance.testBunkEffects || owner.team == Team.Enemy)
			{
				m_usedItem = true;
			}

			// Only the shield orb path marks the action as used and clears its flag. For a BMO
			// player pawn, other uses update the ultimate ability instead.
			if (m_applyShieldOrb)
			{
				m_owner.info.usedAction = true;
				m_applyShieldOrb = false;
			}
			else if (m_owner.team == Team.Player && (m_owner as ATPlayerPawn).playerType == ATPlayerPawn.PlayerType.BMO)
			{
	            (m_owner.info as PlayerPawnInfo).UpdateUltimateAbility();
	        }

			base.ExecuteAction(endAction);
		}
	    
		/// <summary>
		/// Reopens the command for one self-targeted use. Assigning through targets also moves
		/// targetPosition onto the owner.
		/// </summary>
		public void ApplyShieldOrb(ATInventoryItem item)
		{
			m_usedItem = false;
			m_applyShieldOrb = true;
			m_currentItem = item;

			this.targets = new List<IBattlePawn>() { m_owner };
		}
	}
}
