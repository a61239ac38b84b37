/*
 * BattlePosition is one slot in a battle line-up, holding at most one pawn and linking to the
 * slots already listed on the same side. When given position info, the constructor binds the first
 * pawn to the slot. For enemies it also moves the pawns into battle: a single pawn goes to the
 * averaged position and rotation of all given markers, and a pair stands on either side of the
 * first marker. When given a BattleController, the slot adds itself as a right neighbour of every
 * slot in the matching side's list and takes those slots as its left neighbours in reverse order.
 * The getters read these lists to find a living neighbouring pawn.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Sellaren.SelveNex
{
    public class BattlePosition
    {
        /// <summary>
        /// Ordered from the most recently listed slot back to the earliest; index 0 is the only
        /// entry GetNextLeftNeighbour looks at.
        /// </summary>
        public List<BattlePosition> leftNeighbours = new List<BattlePosition>();
        public List<BattlePosition> rightNeighbours = new List<BattlePosition>();
        public int index;
        public IBattlePawn pawn;
        private Decoy m_decoy;

        public BattlePosition(IBattlePawn[] pawns = null, BattleController bc = null, BattlePositionInfo[] positionInfo = null, int index = -1)
        {
            if (positionInfo != null)
            {
                // Requires a non-empty pawns array whenever positionInfo is given; the pawn and
                // the slot are linked both ways so the pawn can find its slot.
                pawn = pawns[0];
                this.index = index;
                pawns[0].battlePosition = this;
                if (pawn.team == Team.Enemy)
                {
                    if (pawns.Length == 1)
                    {
                        Vector3 position = positionInfo[0].transform.position;
                        Quaternion rotation = positionInfo[0].transform.rotation;
                        if (positionInfo.Length > 1)
                        {
                            for (int i = 1; i < positionInfo.Length; i++)
                            {
                                position += positionInfo[i].transform.position;
                                // The weight 1/(i+1) keeps a running even blend: with three
                                // markers the second is mixed in at 1/2 and the third at 1/3, so
                                // each marker counts about equally.
                                rotation = Quaternion.Slerp(rotation, positionInfo[i].transform.rotation, 1f / (i + 1));
                            }
                            // The summed positions divided by the count give the centre, e.g.
                            // markers at x=0 and x=4 place the pawn at x=2.
                            position /= (float)positionInfo.Length;
                        }
						// Only a pawn whose battle state machine exists and is disabled is moved;
						// any other pawn is left where it stands.
						if (pawns[0].bsm != null && !pawns[0].bsm.enabled)
						{
							ATAIController component = pawns[0].go.GetComponent<ATAIController>();
							if (component != null)
							{
								component.StartBattleState(position, rotation);
							}
							else
							{
								// Without an ATAIController the pawn is placed directly, and its
								// state machine and info are started by hand.
								pawns[0].go.transform.position = position;
								pawns[0].go.transform.rotation = rotation;
								pawns[0].go.GetComponent<ATPawnStateMachine>().StartBattleState();
								pawns[0].info.StartBattle();
                                (pawns[0] as ATAIPawn).enabled = false;
							}
						}
                    }
                    else
                    {
                        // The second pawn's state machine is pointed at the first pawn, so it
                        // follows that pawn's hurt and bunk-effect events instead of its own.
                        pawns[1].go.GetComponent<BattleStateMachine>().SetPawn(pawns[0]);
						// The first pawn is offset by its width along the marker's right and 0.1
						// forward, and the second by the mirror of that; with a width of 1 they
						// stand 2 units apart.
						Vector3 position = positionInfo[0].transform.position + positionInfo[0].transform.right * pawn.info.width + positionInfo[0].transform.forward* 0.1f;
                        pawn.go.GetComponent<ATAIController>().StartBattleState(position, positionInfo[0].transform.rotation);
                        position = positionInfo[0].transform.position - positionInfo[0].transform.right * pawn.info.width - positionInfo[0].transform.forward * 0.1f;
                        pawns[1].go.GetComponent<ATAIController>().StartBattleState(position, positionInfo[0].transform.rotation);
                        (pawn.info as AIPawnInfo).AddTeamMember(pawns[1]);
                    }
                }
            }
            if (bc)
            {
                // Without position info the pawn field is still null, so the team comes from
                // pawns[0]; with no pawn at all, the slot joins the enemy list.
                IBattlePawn teamPawn = pawn ?? ((pawns != null && pawns.Length > 0) ? pawns[0] : null);
                List<BattlePosition> list = (teamPawn == null || teamPawn.team != Team.Player) ? bc.enemyBattlePositions : bc.playerBattlePositions;
                for (int j = 0; j < list.Count; j++)
                {
                    list[j].AddNeighbour(this, false);
                }
                for (int k = list.Count - 1; k >= 0; k--)
                {
                    AddNeighbour(list[k], true);
                }
            }
        }

        public Decoy decoy
        {
            get { return m_decoy; }
            set { m_decoy = value; }
        }

        public void AddNeighbour(BattlePosition pos, bool left)
        {
            if (left)
            {
                leftNeighbours.Add(pos);
            }
            else
            {
                rightNeighbours.Add(pos);
            }
        }

        /// <summary>
        /// Checks only the closest neighbour and returns null if that slot is empty or its pawn is
        /// dead, whereas GetLeftNeighbour keeps searching past such slots.
        /// </summary>
        public IBattlePawn GetNextLeftNeighbour()
        {
            return (leftNeighbours.Count > 0 && !leftNeighbours[0].isEmpty && leftNeighbours[0].pawn.isAlive) ? leftNeighbours[0].pawn : null;
        }

        public IBattlePawn GetNextRightNeighbour()
        {
            return (rightNeighbours.Count > 0 && !rightNeighbours[0].isEmpty && rightNeighbours[0].pawn.isAlive) ? rightNeighbours[0].pawn : null;
        }

        /// <summary>
        /// Walks outward and returns the first living pawn, skipping empty slots and dead pawns;
        /// returns null if none is found.
        /// </summary>
        public IBattlePawn GetLeftNeighbour()
        {
            for (int i = 0; i < leftNeighbours.Count; i++)
            {
                if (!leftNeighbours[i].isEmpty && leftNeighbours[i].pawn.isAlive)
                {
                    return leftNeighbours[i].pawn;
                }
            }
            return null;
        }

        public IBattlePawn GetRightNeighbour()
        {
            for (int i = 0; i < rightNeighbours.Count; i++)
            {
                if (!rightNeighbours[i].isEmpty && rightNeighbours[i].pawn.isAlive)
                {
                    return rightNeighbours[i].pawn;
                }
            }
            return null;
        }

        public bool isEmpty => pawn == null;
    }
}
