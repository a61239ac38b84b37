/*
 * Places party members on an arena's four battle slots and on its end-of-combat slots. Start maps
 * the current party to playerPositions according to who is present, then registers the arena with
 * the battle controller. SetHerosResultScreenPositions later reads those slots to fill
 * endCombatPositions and moves each assigned pawn onto its anchor.
 */
using UnityEngine;

namespace Sellaren.SelveNex
{
	[System.Serializable]
	public class BattlePositionInfo
	{
		public Transform transform;
		/// <summary>
		/// Filled at runtime by Arena and not saved with the scene.
		/// </summary>
		[System.NonSerialized]
		public ATPlayerPawn associatedPawn;
	}

	public class Arena : MonoBehaviour
	{
		#region fields

		[SerializeField]
		public BattlePositionInfo[] playerPositions;

		[SerializeField]
		public BattlePositionInfo[] enemiesPositions;

		[SerializeField]
		public BattlePositionInfo[] endCombatPositions;

		[SerializeField]
		public Transform[] expWidgetAnchors;

		[SerializeField]
		public BattleCamera battleCamera;

		[SerializeField]
		public AnalyzeCamera analyzeCamera;

		[SerializeField]
		public bool useSpecailAbilitiesCamera = true;

		#endregion

		#region public
		#endregion

		#region protected
		#endregion

		#region private

		private void Start()
		{
			Party party = SelveNexGame.ATInstance.party;

			// Needs at least four player slots. In parties of one, three or four, Marceline always
			// takes slot 3. A party of zero or more than four members leaves the slots as they
			// were.
			switch (party.members.Count)
			{
				case 4:
				{
					playerPositions[0].associatedPawn = party.finn;
					playerPositions[1].associatedPawn = party.jake;
					playerPositions[2].associatedPawn = party.bmo;
					playerPositions[3].associatedPawn = party.marceline;
				}
				break;

				case 3:
				{
					bool has_marcy = false;
					bool has_bmo = false;
					bool has_finn = false;

					int count = party.members.Count;
					for (int i = 0; i < count; i++)
					{
						switch (party.members[i].playerType)
						{
							case ATPlayerPawn.PlayerType.Finn:
								has_finn = true;
								break;
							case ATPlayerPawn.PlayerType.Marceline:
								has_marcy = true;
								break;
							case ATPlayerPawn.PlayerType.BMO:
								has_bmo = true;
								break;
						}
					}

					// With Marceline, slot 0 stays empty and the other two fill slots 1 and 2 in
					// Finn, Jake, BMO order. Without her, slot 3 stays empty.
					if (has_marcy)
					{
						playerPositions[0].associatedPawn = null;
						if (has_finn)
						{
							playerPositions[1].associatedPawn = party.finn;
							playerPositions[2].associatedPawn = (has_bmo ? party.bmo : party.jake);
						}
						else
						{
							playerPositions[1].associatedPawn = party.jake;
							playerPositions[2].associatedPawn = party.bmo;
						}
						playerPositions[3].associatedPawn = party.marceline;
					}
					else
					{
						playerPositions[0].associatedPawn = party.finn;
						playerPositions[1].associatedPawn = party.jake;
						playerPositions[2].associatedPawn = party.bmo;
						playerPositions[3].associatedPawn = null;
					}
				}
				break;

				case 2:
				{
					playerPositions[0].associatedPawn = null;
					// Two members take the middle slots in party order.
					playerPositions[1].associatedPawn = party.members[0];
					playerPositions[2].associatedPawn = party.members[1];
					playerPositions[3].associatedPawn = null;
				}
				break;

				case 1:
				{
					playerPositions[0].associatedPawn = null;
					playerPositions[2].associatedPawn = null;

					if (party.members[0].playerType == ATPlayerPawn.PlayerType.Marceline)
					{
						playerPositions[1].associatedPawn = null;
						playerPositions[3].associatedPawn = party.members[0];
					}
					else
					{
						playerPositions[1].associatedPawn = party.members[0];
						playerPositions[3].associatedPawn = null;
					}
				}
				break;
			}

			SelveNexGame.ATInstance.battleController.SetArena(this);
		}

		public void SetHerosResultScreenPositions(bool wonBattle, ATPlayerPawn winner)
		{
			//Reset all end combat postions
			// if we have no winner (for example in case of swtiching to automatic mode the case of enemy winning)
			for (int i = 0; i < endCombatPositions.Length; i++)
			{
				endCombatPositions[i].associatedPawn = null;
			}

			//all players lost
			if (wonBattle == false)
			{
				// A defeated party fills end slots 3 to 6 in reverse slot order, so at least seven
				// end positions are needed.
				endCombatPositions[3].associatedPawn = playerPositions[3].associatedPawn;
				endCombatPositions[4].associatedPawn = playerPositions[2].associatedPawn;
				endCombatPositions[5].associatedPawn = playerPositions[1].associatedPawn;
				endCombatPositions[6].associatedPawn = playerPositions[0].associatedPawn;
			}
			else
			{
				// Winners fill from end slot 0: the winner first, then living pawns from the
				// rightmost player slot leftward.
				int post_index = 0;
				if (winner != null)
				{
					endCombatPositions[post_index++].associatedPawn = winner;
				}


				//All players that won. marcy and bmo might have lost
				for (int i = playerPositions.Length - 1; i >= 0; i--)
				{
					ATPlayerPawn pawn = playerPositions[i].associatedPawn;
					if (pawn != null && pawn != winner && pawn.info.isAlive)
					{
						endCombatPositions[post_index++].associatedPawn = pawn;
					}
				}

				//Also fill in the players that have lost if we have less than four winners
				if (post_index != 4)
				{
					//Reset the position since we might add 2 lost player at once
					post_index = 3;

					// Dead pawns start at end slot 3. For example, if Finn wins with Jake and BMO
					// alive, slots 0 to 2 are filled and a dead Marceline goes to slot 3.
					for (int i = playerPositions.Length - 1; i >= 0; i--)
					{
						ATPlayerPawn pawn = playerPositions[i].associatedPawn;
						if (pawn != null && !pawn.info.isAlive)
						{
							endCombatPositions[post_index++].associatedPawn = pawn;
						}
					}
				}
			}


			//Reposition and rotation
			for (int i = 0; i < endCombatPositions.Length; i++)
			{
				// Empty end slots are skipped, so pawns that were not placed keep their current
				// transform.
				if (endCombatPositions[i].associatedPawn != null)
				{
					Transform tr = endCombatPositions[i].associatedPawn.transform;
					Transform anchor = endCombatPositions[i].transform;
					tr.position = anchor.position;
					tr.rotation = anchor.rotation;
				}
			}
		}

		#endregion
	}
}
