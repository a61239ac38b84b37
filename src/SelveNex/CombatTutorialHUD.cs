/*
 * Drives the in-battle tutorial popups and the on-screen stick hints. StartBattle hooks three
 * things: bunk-effect changes on every pawn, hero deaths while the knocked-out tutorial is
 * unfinished, and battle state changes for heroes whose ultimate tutorial is unfinished. Each hook
 * fills in a TutorialCombatEvent and passes it to the battle controller's ShowTutorialMessage.
 * ShowTutorial picks a popup by type and shows it using context those handlers left behind:
 * m_currentBunkEffect selects the animation clip, and m_genericInfo has already been set up with
 * title, body and icon. The stick hints follow the current input method through the input
 * manager's change event.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

namespace Sellaren.SelveNex
{
    public class CombatTutorialHUD :   MonoBehaviour
    {
        public enum CombatTutorialType
        {
            Dialog,
            EnergyInfo,
            AwesomeHit,
            BlockInfo,
            BunkEffectInfo,
            Items,
            KnockedOut,
            Ultimate,
        }


        /// <summary>
        /// Inspector pairing of a bunk effect type with its demo clip; ShowTutorial takes the first
        /// entry whose type equals m_currentBunkEffect.
        /// </summary>
        [Serializable]
        public struct BunkEffectAnimations
        {
            public BunkEffectType bunkEffectType;
            public AnimationClip bunkEffectanimation;
        }


        [SerializeField]
        private TutorialCombatEvent m_bunkEfectTutorail;
        [SerializeField]
        private TutorialCombatEvent m_knockedOutTutorail;
        [SerializeField]
        private TutorialCombatEvent m_useUltimateTutorail;
        [SerializeField]
        private Transform m_stickHorizontalLocator;
        [SerializeField]
        private Transform m_stickVerticalLocator;
        [SerializeField]
        private CombatTutorialPopUp m_awesomeHit;
        [SerializeField]
        private CombatTutorialPopUp m_energyInfo;
        [SerializeField]
        private CombatTutorialPopUp m_blockInfo;
        [SerializeField]
        private CombatTutorialPopUp m_itemsInfo;
        [SerializeField]
        private CombatTutorialPopUp m_bunkEffectInfo;
        /// <summary>
        /// Shared by the Ultimate and KnockedOut types. Its text and icon are set through SetUp in
        /// OnHeroDeath or OnBattleStateChanged, so it shows whatever was set up last.
        /// </summary>
        [SerializeField]
        private CombatTutorialPopUp m_genericInfo;
        [SerializeField]
        private List<BunkEffectAnimations> m_bunkEffectAnimations;
        [SerializeField]
        private Sprite m_muffinIcon;

        /// <summary>
        /// Popup chosen by the last ShowTutorial call, and the one HideTutorial hides; it stays
        /// null until a type with a popup has been shown.
        /// </summary>
        private CombatTutorialPopUp m_currentMessage;
        /// <summary>
        /// Written by ShowBunkEffectTutorial before it sends the bunk tutorial event. ShowTutorial
        /// then reads it to find the BunkEffectInfo clip and passes it to every popup's Show.
        /// </summary>
        private BunkEffectType m_currentBunkEffect;

        private GameObject m_stickH;
        private GameObject m_stickV;

        private Animator m_stickHAnimator;
        private Animator m_stickVAnimator;

        /// <summary>
        /// Animator parameter hashes: Direction is set true for the vertical hint and false for the
        /// horizontal one, and Using Keyboard is true only for MouseKeyboard input.
        /// </summary>
        private int m_directionID = Animator.StringToHash("Direction");
        private int m_usingKeyboard = Animator.StringToHash("Using Keyboard");

        private PlayerProgress m_playerProgress;

        /// <summary>
        /// Party heroes still owed an ultimate tutorial in this battle. Entries are removed as each
        /// message is sent, and the state-change handler detaches once the list is empty.
        /// </summary>
        private List<IBattlePawn> m_ultimateHeroes = new List<IBattlePawn>(4);

        #region MonoBehaviour
        private void Awake()
        {
            // Both hints come from the same prefab, parented under their own locators, and stay
            // hidden until ShowStickAnimation turns one on.
            m_stickH = GameObject.Instantiate(Resources.Load("Buttons/TutorialStick_PC") as GameObject, m_stickHorizontalLocator);
            m_stickV = GameObject.Instantiate(Resources.Load("Buttons/TutorialStick_PC") as GameObject, m_stickVerticalLocator);

            m_stickHAnimator = m_stickH.GetComponent<Animator>();
            m_stickVAnimator = m_stickV.GetComponent<Animator>();

            m_stickH.SetActive(false);
            m_stickV.SetActive(false);

            // Unsubscribed in OnDestroy, so the input manager's delegate stops referring to this
            // HUD once it is destroyed.
            Singleton<Game>.Instance.inputManager.OnInputMethodChangedEvent += HandleInputMethodChanged;
        }

        private void OnDestroy()
        {
            Singleton<Game>.Instance.inputManager.OnInputMethodChangedEvent -= HandleInputMethodChanged;
        }

        void HandleInputMethodChanged(InputManager.InputMethod inputMethod)
        {
            SetInputMethod(inputMethod);
        }

        void SetInputMethod(InputManager.InputMethod inputMethod)
        {
            bool usingKeyboard = inputMethod == InputManager.InputMethod.MouseKeyboard;

            // Only active animators get the flag; an inactive hint gets it when ShowStickAnimation
            // enables it and calls this again.
            if (m_stickVAnimator.isActiveAndEnabled)
            {
                m_stickVAnimator.SetBool(m_usingKeyboard, usingKeyboard);
            }
            if (m_stickHAnimator.isActiveAndEnabled)
            {
                m_stickHAnimator.SetBool(m_usingKeyboard, usingKeyboard);
            }
        }
        #endregion

        #region Public
        public void StartBattle()
        {
            gameObject.SetActive(true);

            // Cached on the first battle and reused afterwards.
            if (m_playerProgress == null)
            {
                m_playerProgress = SelveNexGame.ATInstance.playerProgress;
            }

            BattleController battleController = SelveNexGame.ATInstance.battleController;
            // Every pawn on both teams reports bunk effect changes here, so a status applied to an
            // enemy can trigger the tutorial too.
            for (int i = 0; i < battleController.enemyTeam.Count; i++)
            {
                battleController.enemyTeam[i].info.OnBunkEffectsChanged += ShowBunkEffectTutorial;
            }
            for (int i = 0; i < battleController.playerTeam.Count; i++)
            {
                battleController.playerTeam[i].info.OnBunkEffectsChanged += ShowBunkEffectTutorial;
            }

            // Death hooks are added only for player heroes and only while the knocked-out tutorial
            // is unfinished; OnHeroDeath removes them after it shows the message.
            if (!m_playerProgress.HasFinishedTutorial(Tutorial.Type.KnockedOut))
            {
                for (int i = 0; i < battleController.playerTeam.Count; i++)
                {
                    battleController.playerTeam[i].OnDeath += OnHeroDeath;
                }
            }

            // Ultimate tutorials are skipped in battles flagged isTutorial. Each of the four party
            // heroes is added only if it exists and its own tutorial is unfinished.
            if (!battleController.isTutorial)
            {
                Party party = SelveNexGame.ATInstance.party;

                if (!m_playerProgress.HasFinishedTutorial(Tutorial.Type.FinnUltimate) && party.finn != null)
                {
                    m_ultimateHeroes.Add(party.finn);
                }
                if (!m_playerProgress.HasFinishedTutorial(Tutorial.Type.JakeUltimate) && party.jake != null)
                {
                    m_ultimateHeroes.Add(party.jake);
                }
                if (!m_playerProgress.HasFinishedTutorial(Tutorial.Type.MarcelineUltimate) && party.marceline != null)
                {
                    m_ultimateHeroes.Add(party.marceline);
                }
                if (!m_playerProgress.HasFinishedTutorial(Tutorial.Type.BmoUltimate) && party.bmo != null)
                {
                    m_ultimateHeroes.Add(party.bmo);
                }

                // The state hook is attached only when at least one hero is waiting, and
                // OnBattleStateChanged removes it after the last one.
                if (m_ultimateHeroes.Count > 0)
                {
                    battleController.OnBattleStateChanged += OnBattleStateChanged;
                }
            }
        }

        public void ShowStickAnimation(bool vertical, bool show)
        {
            if (vertical)
            {
                m_stickV.SetActive(show);

                // Enabling first and then calling SetInputMethod matters, because SetInputMethod
                // skips animators that are not active and enabled.
                if (show)
                {
                    m_stickVAnimator.SetBool(m_directionID, true);
                    SetInputMethod(SelveNexGame.ATInstance.inputManager.currentInputMethod);
                }
            }
            else
            {
                m_stickH.SetActive(show);

                if (show)
                {
                    m_stickHAnimator.SetBool(m_directionID, false);
                    SetInputMethod(SelveNexGame.ATInstance.inputManager.currentInputMethod);
                }
            }
        }

        public void ShowTutorial(CombatTutorialType tutorialType)
        {
            gameObject.SetActive(true);
            enabled = true;
            AnimationClip clip = null;

            // Dialog matches no case, so m_currentMessage keeps its previous value.
            switch (tutorialType)
            {
                case CombatTutorialType.EnergyInfo:
                    m_currentMessage = m_energyInfo;
                    break;
                case CombatTutorialType.BlockInfo:
                    m_currentMessage = m_blockInfo;
                    break;
                case CombatTutorialType.AwesomeHit:
                    m_currentMessage = m_awesomeHit;
                    break;
                case CombatTutorialType.BunkEffectInfo:
                    m_currentMessage = m_bunkEffectInfo;
                    // List.Find returns a default struct when no entry matches, so an effect
                    // without a configured animation passes a null clip.
                    clip = m_bunkEffectAnimations.Find((BunkEffectAnimations a) => { return a.bunkEffectType == m_currentBunkEffect; }).bunkEffectanimation;
                    break;
                case CombatTutorialType.Ultimate:
                case CombatTutorialType.KnockedOut:
                    m_currentMessage = m_genericInfo;
                    break;
                case CombatTutorialType.Items:
                    m_currentMessage = m_itemsInfo;
                    break;
            }

            if (m_currentMessage)
            {
                m_currentMessage.Show(tutorialType, clip, m_currentBunkEffect);
            }
        }

        public void HideTutorial()
        {
            if (m_currentMessage != null)
            {
                m_currentMessage.Hide();
            }
        }

        /// <summary>
        /// Handler for OnBunkEffectsChanged on every pawn; removals (add false) are ignored. Each
        /// added effect that passes the progress check sets m_currentBunkEffect and sends the bunk
        /// tutorial event targeted at this pawn. Several qualifying effects in one list therefore
        /// send the event several times, and the field ends on the last one.
        /// </summary>
        public void ShowBunkEffectTutorial(IBattlePawn pawn, bool add, List<BunkEffectModifier> effects)
        {
            if (add)
            {
                for (int i = 0; i < effects.Count; ++i)
                {
                    if (m_playerProgress.CheckBunkEffectsTutorail(effects[i].bunkEffectType))
                    {
                        m_currentBunkEffect = effects[i].bunkEffectType;

                        m_bunkEfectTutorail.targetPlayer = pawn;
                        SelveNexGame.ATInstance.battleController.ShowTutorialMessage(m_bunkEfectTutorail);
                    }
                }
            }
        }
        #endregion

        #region Private
        /// <summary>
        /// Shows the knocked-out tutorial on a hero's death only when that hero has no AntiSkronk
        /// item effect and the party has more than one member. Otherwise the hooks stay in place
        /// for the next death. The tutorial is marked finished before the message is sent.
        /// </summary>
        private void OnHeroDeath(IBattlePawn instigator, IBattlePawn pawn, bool overskronked)
        {
            SelveNexGame selveNexGame = SelveNexGame.ATInstance;

            if (!pawn.info.CheckItemEffect(ItemEffectType.AntiSkronk) && (selveNexGame.party.members.Count > 1))
            {
                m_playerProgress.FinishTutorial(Tutorial.Type.KnockedOut);

                m_knockedOutTutorail.targetPlayer = pawn;

                // The shared generic popup is filled in before the event is sent, because
                // ShowTutorial for KnockedOut only picks m_genericInfo and does not set its text.
                m_genericInfo.SetUp("TID_SkronkedOut_Title", "TID_SkronkedOut_Body", m_muffinIcon);
                selveNexGame.battleController.ShowTutorialMessage(m_knockedOutTutorail);

                // Detaching from every party member means this message is sent at most once for
                // these heroes.
                List<ATPlayerPawn> heroes = selveNexGame.party.members;
                for (int i = 0; i < heroes.Count; i++)
                {
                    heroes[i].OnDeath -= OnHeroDeath;
                }
            }
        }

        private void OnBattleStateChanged(BattleController.States newState, BattleController.States lastState, IBattlePawn currentPawn)
        {
            // Runs when a waiting hero reaches action selection. The cast below assumes
            // currentPawn is an ATPlayerPawn.
            if (newState == BattleController.States.SelectAction && m_ultimateHeroes.Contains(currentPawn))
            {
                m_useUltimateTutorail.targetPlayer = currentPawn;

                // Finn is the default, so any player type other than Jake, Marceline or BMO marks
                // the Finn tutorial finished.
                Tutorial.Type ultimateTutorial = Tutorial.Type.FinnUltimate;

                ATPlayerPawn.PlayerType playerType = (currentPawn as ATPlayerPawn).playerType;

                switch (playerType)
                {
                    case ATPlayerPawn.PlayerType.Jake:
                        ultimateTutorial = Tutorial.Type.JakeUltimate;
                        break;
                    case ATPlayerPawn.PlayerType.Marceline:
                        ultimateTutorial = Tutorial.Type.MarcelineUltimate;
                        break;
                    case ATPlayerPawn.PlayerType.BMO:
                        ultimateTutorial = Tutorial.Type.BmoUltimate;
                        break;
                }

                m_playerProgress.FinishTutorial(ultimateTutorial);

                BattleController battleController = SelveNexGame.ATInstance.battleController;

                Sprite icon = currentPawn.battleActions.ultimateAbility.icon;
                // Keys come from the enum name, so PlayerType.BMO gives TID_Ultimate_BMO and
                // TID_Ultimate_Condition_BMO.
                string key = playerType.ToString();

                m_genericInfo.SetUp("TID_Ultimate_" + key, "TID_Ultimate_Condition_" + key, icon);

                battleController.ShowTutorialMessage(m_useUltimateTutorail);

                // Removing the hero means it gets this message once per battle, even though this
                // check runs on every state change.
                m_ultimateHeroes.Remove(currentPawn);

                if (m_ultimateHeroes.Count == 0)
                {
                    battleController.OnBattleStateChanged -= OnBattleStateChanged;
                }
            }
        }
        #endregion
    }
}
