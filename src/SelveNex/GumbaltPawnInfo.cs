/*
 * Holds the boss state behind the summon, calibrate and block actions. StartBattle builds two
 * banana guards and two gnomes once, and SummonAllies reuses them. A summon places two of one kind
 * in slots 0 and 2 around the boss in slot 1, then hands that team to the battle controller and
 * the party. Turn counters, advanced in EndOfTurn only on the boss's own turn, gate when summoning
 * and calibration become available again. An ally's death clears its slot through OnAllyDeath, and
 * the boss's own death kills any allies still standing.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

namespace Sellaren.SelveNex
{
    public class GumbaltPawnInfo : AIPawnInfo
    {
        [SerializeField]
        private int m_resummonTurnCount = 6;
        [SerializeField]
        private int m_recalibrateTurnCount = 6;
        [SerializeField]
        private GameObject[] m_allies;
        [SerializeField]
        private string[] m_bananaGuardsPresetNames, m_gnomesPresetNames;
        [SerializeField]
        private ATAIInventory m_allyInventory;

        /// <summary>
        /// Counts the boss's own turns; its parity drives canDefence.
        /// </summary>
        private int m_totalTurnCounter;
        /// <summary>
        /// Last effect chosen by CalibrateGun, kept so that two calibrations in a row differ.
        /// </summary>
        private int m_currentEffect;

        private IBattlePawn[] m_bananaGuards = new IBattlePawn[2];
        private IBattlePawn[] m_gnomes = new IBattlePawn[2];

        private PawnCustomization[] m_bananaGuardsCustomization = new PawnCustomization[2];
        private PawnCustomization[] m_gnomesCustomization = new PawnCustomization[2];

        /// <summary>
        /// Slot 1 holds the boss from Initialize on; slots 0 and 2 hold summoned allies, or null
        /// after they die.
        /// </summary>
        private IBattlePawn[] m_currentTeam = new IBattlePawn[3];

        /// <summary>
        /// Both counters start at 99, so the first summon or calibration is not held back by a
        /// cooldown.
        /// </summary>
        private int m_summonTurnCounter = 99;
        private int m_calibrateTurnCounter = 99;

        private BattleController m_bc;
        private SelveNexGame m_at;

        private AbilityAction m_basicAbility, m_blasterOverload;

        public bool canCalibrate
        {
            get
            {
                // Needs at least one ally on the field and a full cooldown; with
                // m_recalibrateTurnCount at 6, the counter must reach 6 boss turns after the last
                // CalibrateGun.
                return (m_currentTeam[0] != null || m_currentTeam[2] != null) && m_calibrateTurnCounter >= m_recalibrateTurnCount;
            }
        }

        public bool canSummon
        {
            get
            {
                // Needs both ally slots empty and the cooldown met. The integer division also
                // requires a counter of at least 2, which already holds whenever
                // m_resummonTurnCount is 2 or more.
                return m_currentTeam[0] == null && m_currentTeam[2] == null && m_summonTurnCounter >= m_resummonTurnCount && (m_summonTurnCounter / 2) > 0;
            }
        }

        public bool canDefence
        {
            get
            {
                // True on the boss's turns 0, 2, 4 and so on, so blocking is offered every other
                // turn.
                return (m_totalTurnCounter % 2) == 0;
            }
        }

        public override void Initialize(IBattlePawn owner)
        {
            base.Initialize(owner);
            m_at = SelveNexGame.ATInstance;
            m_bc = m_at.battleController;
            // Places the boss in the middle slot of the team that is later passed to
            // ReplaceEnemies.
            m_currentTeam[1] = m_owner;
            m_basicAbility = m_owner.battleActions.basicAbility;
            // Expects the second special ability to be the blaster overload, so that CalibrateGun
            // can change its attack type too.
            m_blasterOverload =  m_owner.battleActions.specialAbilities[1] as AbilityAction;
            m_totalTurnCounter = 0;
        }

        public override void StartBattle()
        {
            base.StartBattle();

            // Builds the two banana guards from m_allies[0] and the two gnomes from m_allies[1];
            // they are reused for every summon and destroyed only in EndBattle.
            GameObject go = GameObject.Instantiate(m_allies[0], Vector3.zero, Quaternion.identity);
            m_bananaGuards[0] = go.GetComponent<IBattlePawn>();
            m_bananaGuardsCustomization[0] = go.GetComponent<PawnCustomization>();
            (go.GetComponent<AIPawnInfo>()).startingInventory = m_allyInventory;

            go = GameObject.Instantiate(m_allies[0], Vector3.zero, Quaternion.identity);
            m_bananaGuards[1] = go.GetComponent<IBattlePawn>();
            m_bananaGuardsCustomization[1] = go.GetComponent<PawnCustomization>();
            (go.GetComponent<AIPawnInfo>()).startingInventory = m_allyInventory;

            go = GameObject.Instantiate(m_allies[1], Vector3.zero, Quaternion.identity);
            m_gnomes[0] = go.GetComponent<IBattlePawn>();
            m_gnomesCustomization[0] = go.GetComponent<PawnCustomization>();
            (go.GetComponent<AIPawnInfo>()).startingInventory = m_allyInventory;

            go = GameObject.Instantiate(m_allies[1], Vector3.zero, Quaternion.identity);
            m_gnomes[1] = go.GetComponent<IBattlePawn>();
            m_gnomesCustomization[1] = go.GetComponent<PawnCustomization>();
            (go.GetComponent<AIPawnInfo>()).startingInventory = m_allyInventory;
        }

        public override void EndBattle(bool victory)
        {
            base.EndBattle(victory);

            GameObject.Destroy(m_gnomes[0].go);
            GameObject.Destroy(m_gnomes[1].go);
            GameObject.Destroy(m_bananaGuards[0].go);
            GameObject.Destroy(m_bananaGuards[1].go);
        }

        public override void EndOfTurn()
        {
            base.EndOfTurn();

            // Counters move only when the pawn at the head of the battle queue is the boss, so
            // other pawns' turns do not shorten its cooldowns.
            if (m_bc.battleQueue[0].battlePawn == m_owner)
            {
                m_summonTurnCounter++;
                m_calibrateTurnCounter++;
                m_totalTurnCounter++;
            }
        }

        /// <summary>
        /// One call fills both ally slots with the same kind, giving each a random preset name on
        /// both its customization and its AI info before initializing it.
        /// </summary>
        public void SummonAllies(bool summonBananaGuards)
        {
            if (summonBananaGuards)
            {
                int id = m_at.random.Range(0, m_bananaGuardsPresetNames.Length);
                m_currentTeam[0] = m_bananaGuards[0];
                m_bananaGuardsCustomization[0].SetID(m_bananaGuardsPresetNames[id]);                
                (m_currentTeam[0].info as AIPawnInfo).SetID(m_bananaGuardsPresetNames[id]);

                id = m_at.random.Range(0, m_bananaGuardsPresetNames.Length);
                m_currentTeam[2] = m_bananaGuards[1];
                m_bananaGuardsCustomization[1].SetID(m_bananaGuardsPresetNames[id]);
                (m_currentTeam[2].info as AIPawnInfo).SetID(m_bananaGuardsPresetNames[id]);

            }
            else
            {
                int id = m_at.random.Range(0, m_gnomesPresetNames.Length);
                m_currentTeam[0] = m_gnomes[0];
                m_gnomesCustomization[0].SetID(m_gnomesPresetNames[id]);
                (m_currentTeam[0].info as AIPawnInfo).SetID(m_gnomesPresetNames[id]);

                id = m_at.random.Range(0, m_gnomesPresetNames.Length);
                m_currentTeam[2] = m_gnomes[1];
                m_gnomesCustomization[1].SetID(m_gnomesPresetNames[id]);
                (m_currentTeam[2].info as AIPawnInfo).SetID(m_gnomesPresetNames[id]);
            }

            m_currentTeam[0].info.Initialize(m_currentTeam[0]);
            m_currentTeam[2].info.Initialize(m_currentTeam[2]);

            m_currentTeam[0].OnDeath += OnAllyDeath;
            m_currentTeam[2].OnDeath += OnAllyDeath;

            // Restarts the resummon cooldown; canSummon also stays false while either ally lives.
            m_summonTurnCounter = 0;

            StartCoroutine(ShowEnemies());

            // The team array, with the boss in the middle, replaces the enemy side, and each party
            // member then rebuilds its handlers against it.
            m_bc.ReplaceEnemies(m_currentTeam);

            // update new battle handlers
            System.Collections.Generic.List<ATPlayerPawn> members = SelveNexGame.ATInstance.party.members;
            for (int i = 0; i < members.Count; i++)
            {
                (members[i].info as PlayerPawnInfo).UpdateBattleHandlers(m_currentTeam);
            }
        }

        public void CalibrateGun()
        {
            m_calibrateTurnCounter = 0;

            int random = SelveNexGame.ATInstance.random.Range(2, 7);

            // Steps one past a repeated value instead of rolling again, wrapping past 7 back to 2;
            // for example, a repeat of 4 becomes 5.
            if (random == m_currentEffect)
            {
                random++;
                if (random > 7)
                {
                    random = 2;
                }
            }

            m_currentEffect = random;

            // The same type goes to both the basic shot and the blaster overload, so the two stay
            // in step.
            m_basicAbility.ChangeAttackTtype((AttackType)m_currentEffect, BunkEffectType.All);
            m_blasterOverload.ChangeAttackTtype((AttackType)m_currentEffect, BunkEffectType.All);
        }

        void OnAllyDeath(IBattlePawn instigator, IBattlePawn pawn, bool overskronked)
        {
            (pawn as ATAIPawn).ResetBattlehandlers();

            StartCoroutine(DisableAlly(pawn));

            // A pawn that is not in slot 0 is taken to be the slot 2 ally, and that slot is
            // cleared.
            if (m_currentTeam[0] == pawn)
            {
                m_currentTeam[0] = null;
            }
            else
            {
                m_currentTeam[2] = null;
            }
        }

        IEnumerator ShowEnemies()
        {
            // Both allies grow over one second from zero to slot 0's original scale, which is
            // applied to slot 2 as well.
            Vector3 targetScale = m_currentTeam[0].go.transform.localScale;
            Vector3 scale = Vector3.zero;
            m_currentTeam[0].go.transform.localScale = scale;
            m_currentTeam[2].go.transform.localScale = scale;

            m_currentTeam[0].go.SetActive(true);
            m_currentTeam[2].go.SetActive(true);

            float timer = 0f;
            while (timer < 1)
            {
                timer = Mathf.Min(timer + UpdateManager.deltaTime, 1f);
                scale = Vector3.Lerp(Vector3.zero, targetScale, timer);
                m_currentTeam[0].go.transform.localScale = scale;
                m_currentTeam[2].go.transform.localScale = scale;

                yield return null;
            }
        }

        IEnumerator DisableAlly(IBattlePawn pawn)
        {
            yield return new WaitForSeconds(3f);
            pawn.go.SetActive(false);
        }

        protected override void Hurt(IBattlePawn instigator, int damage, DamageType damageType = DamageType.Normal)
        {
            base.Hurt(instigator, damage, damageType);

            // kill all allies
            if (!isAlive)
            {
                // When a hit leaves the boss dead, each ally still alive is killed too.
                if (m_currentTeam[0] != null && m_currentTeam[0].isAlive)
                {
                    m_currentTeam[0].info.Kill();
                }

                if (m_currentTeam[2] != null && m_currentTeam[2].isAlive)
                {
                    m_currentTeam[2].info.Kill();
                }
            }
        }
    }
}
