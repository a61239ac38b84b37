/*
 * Gathers experience for one battle. Last-hit and overkill bonuses add half of a pawn's
 * experience, with integer division, so 7 adds 3. EndBattle sets the base from the battle
 * controller's drop, halves it if the pawn died, and halves any overkill total.
 */
namespace Sellaren.SelveNex
{
	public struct ExpReward
	{
		public int baseExp;
		public int lastHitExp;
		public int overkillExp;

		public void Reset()
		{
			baseExp = overkillExp = lastHitExp = 0;
		}

		public void AddOverskronkedExp(AIPawnInfo info)
		{
			overkillExp += info.experience / 2;
		}

		public void AddLastHitExp(AIPawnInfo info)
		{
			lastHitExp += info.experience / 2;
		}

		public void EndBattle(bool isAlive)
		{
			baseExp = SelveNexGame.ATInstance.battleController.expDrop;
			if (!isAlive)
				baseExp /= 2;

			if (overkillExp > 0)
				overkillExp /= 2;
		}
	}
}
