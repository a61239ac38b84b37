/*
 * Serializable per-battle settings edited in the Unity inspector: music, escape permission, first
 * turn, trigger pawns and flee positions. Call HasFleeTransform before GetClosestFleeTransform,
 * because the lookup reads the player array without a null check.
 */
using System;
using System.Collections.Generic;
using UnityEngine;




namespace Sellaren.SelveNex
{
    [Serializable]
    public class BattleInfo
    {
        public string sceneName;
        public string battleMusic = "music/battle/battle001";
        public bool shouldResumeMusic = true;
        public bool canEscapeFromTheFight = true;
        public Team firstTurn;
        public List<ATAIPawn> triggerPawns;
        [HideInInspector]
        public int battleMusicId = -1;
        [Tooltip("When you flee a fight, the enemies' position and rotation will be at these spots")]
        public Transform[] enemyFleeTransforms;
        [Tooltip("When you flee a fight, the player will be put back at closest position and rotation")]
        public Transform[] playerFleeTransforms;
        public bool fadeInToGame = true;
        public PlayerBattleDirector playerBattleDirector;


        public bool HasFleeTransform()
        {
            if (playerFleeTransforms != null && playerFleeTransforms.Length > 0)
            {
                return true;
            }
            return false;
        }


        /// <summary>
        /// A linear scan comparing squared distances, which orders points the same way as true
        /// distances without a square root. For a player at the origin, (3,0,0) gives 9 and (0,2,0)
        /// gives 4, so the second is returned. Null entries are skipped, the strict comparison
        /// keeps the earlier entry on ties, and null is returned when every entry is null.
        /// </summary>
        public Transform GetClosestFleeTransform( Vector3 playerPos )
        {
            Transform closestTransform = null;
            float closestSqrDist = float.PositiveInfinity;

            for (int i = 0; i < playerFleeTransforms.Length; i++)
            {
                if(playerFleeTransforms[i] == null)
                {
                    continue;
                }

                float sqrDist = ( playerFleeTransforms[i].position - playerPos ).sqrMagnitude;
                if (sqrDist < closestSqrDist)
                {
                    closestSqrDist = sqrDist;
                    closestTransform = playerFleeTransforms[i];
                }
            }

            return closestTransform;
        }
    }
}
