/*
 * Adds action points when the "Regen" animation event fires. The amount is the BMO defence
 * upgrade's unscaled power, read when the action starts. "Vfx" plays a pooled effect at the owner,
 * and other keys go to the base.
 */
using UnityEngine;

namespace Sellaren.SelveNex
{
	public class BmoRegen : AbilityExecutor
	{
		private int m_upgradeAmount;

		public BmoRegen()
			: base()
		{
		}

		public override void ExecuteAction(EndActionCallBack endAction)
		{
			base.ExecuteAction(endAction);

			HeroStat hero = Singleton<UpgradeManager>.Instance.GetUpgradeInfo(ATPlayerPawn.PlayerType.BMO).defence;
			// The cast truncates toward zero, so a power of 2.7 grants 2 action points.
			m_upgradeAmount = (int)hero.currentPowerUnscaled;
		}

		public override void HandleAnimationEvent(string key)
		{
			switch (key)
			{
			case "Vfx":
				if (m_vfxID >= 0)
				{
					ATVFXObject vfx = (ATVFXObject)Singleton<VFXPool>.Instance.GetFromPool(m_vfxID, m_action.owner.pos, false);
					vfx.PlayVFX(m_vfxID);
				}
				break;
			case "Regen":
				SelveNexGame.ATInstance.battleController.ChangeActionPoints(m_upgradeAmount);
				break;
			default:
				base.HandleAnimationEvent(key);
				break;
			}
		}
	}
}
