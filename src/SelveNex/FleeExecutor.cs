/*
 * Plays the flee for one pawn. When started with a callback, it makes each other living teammate
 * flee too after a short random delay, then ends the battle through RunFromBattle.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Sellaren.SelveNex
{
	public class FleeExecutor : ActionExecutor
	{
		public FleeExecutor()
		{
		}

		public override void ExecuteAction(EndActionCallBack endAction)
		{
			base.ExecuteAction(endAction);

			// Companions are started with a null callback, so their own flee does not spread the
			// flee again.
			if (endAction != null)
			{
				List<IBattlePawn> pawns = m_action.owner.team == Team.Enemy ? SelveNexGame.ATInstance.battleController.enemyTeam : SelveNexGame.ATInstance.battleController.playerTeam;
				int count = pawns.Count;
				for (int i = 0; i<count; ++i)
				{
					if (pawns[i] != m_action.owner && pawns[i].info.isAlive)
					{
						StartCoroutine(FleeWithDelay(pawns[i]));
					}
				}
			}
	    }

		IEnumerator FleeWithDelay(IBattlePawn pawn)
		{
			// The delay is drawn between 0.2 and 1.0 seconds so the companions leave one after
			// another.
			float delay = SelveNexGame.ATInstance.random.Range(0.2f, 1.0f);
			yield return new WaitForSeconds(delay);
	        pawn.battleActions.fleeAction.executor.ExecuteAction(null);
		}

	    protected override IEnumerator Execute()
	    {
			yield return base.Execute();

	        //Add a delay after the animation is finished.
			yield return new WaitForSeconds(SelveNexGame.ATInstance.battleController.fleeDelay);

			// Only an executor with ActionCallback set ends the battle and the action.
			if (ActionCallback != null)
			{
	            SelveNexGame.ATInstance.battleController.RunFromBattle();
	            StartCoroutine(EndAction());
	        }
	    }
	}
}
