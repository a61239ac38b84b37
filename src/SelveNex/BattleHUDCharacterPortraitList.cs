/*
 * Holds four hero portraits created in Awake and finds each one by a pawn's battle position index.
 * StartBattle hides every slot, and SetBattlePawn then assigns, shows and starts the slot for each
 * player pawn. EndBattle ends and hides all of them, including slots that never got a pawn.
 */
using UnityEngine;

namespace Sellaren.SelveNex
{
    public class BattleHUDCharacterPortraitList : MonoBehaviour
    {
        [SerializeField]
        BattleHUDCharacterPortrait m_portraitPrefab = null;

        BattleHUDCharacterPortrait[] m_portraits;

        private void Awake()
        {
            m_portraits = new BattleHUDCharacterPortrait[4];

            for (int i = 0; i < m_portraits.Length; i++)
            {
                //Instantiate character icon
                BattleHUDCharacterPortrait portrait = GameObject.Instantiate(m_portraitPrefab);
                portrait.gameObject.SetActive(true);

                // The scale is saved and restored because SetParent keeps world space by default,
                // which would change the prefab's local scale under a scaled parent.
                Vector3 scale = portrait.transform.localScale;
                portrait.transform.SetParent(transform);
                portrait.transform.localScale = scale;

                m_portraits[i] = portrait;
            }
        }

        public void SetBattlePawn(IBattlePawn pawn)
        {
            ATPlayerPawn playerPawn = pawn as ATPlayerPawn;
            // The index must be 0 to 3 and the pawn an ATPlayerPawn, since the player type is read
            // from the cast result.
            int position = pawn.battlePosition.index;
            m_portraits[position].SetBattlePawnForHealthIndicator(playerPawn.playerType, pawn);
            m_portraits[position].gameObject.SetActive(true);
            m_portraits[position].StartBattle();
        }

        public void StartBattle()
        {
            gameObject.SetActive(true);
            //turn off all icons until configured
            for (int i = 0; i < m_portraits.Length; i++)
            {
                m_portraits[i].gameObject.SetActive(false);
            }
        }

        public void EndBattle()
        {
            for (int i = 0; i < m_portraits.Length; i++)
            {
                m_portraits[i].EndBattle();
                m_portraits[i].gameObject.SetActive(false);
            }

            gameObject.SetActive(false);
        }

        public void UpdateUltimateAbility(ATPlayerPawn.PlayerType playerType, float superAbilityProgress)
        {
            // Slots without a pawn give null from the cast and are skipped; every slot whose pawn
            // has the given player type is updated.
            foreach (BattleHUDCharacterPortrait portrait in m_portraits)
            {
                ATPlayerPawn portraitPawn = portrait.Pawn as ATPlayerPawn;
                if (portraitPawn != null && portraitPawn.playerType == playerType)
                {
                    portrait.UpdateUltimateAbility(superAbilityProgress);
                }
            }
        }
    }
}
