/*
 * A radial battle action menu that follows the acting pawn on screen and refills five button
 * anchors as the player battle director changes selection state. StartBattle subscribes to the
 * director's state, selection and arrow events, and EndBattle removes the same handlers and hides
 * the menu. OnActionSelectionStateChanged drives the menu animator, the sounds and the central
 * button for each state, and InitButtons assigns actions to anchors for that state. SelectAction
 * tracks the highlighted anchor and shows the description text. The fields m_nextState, m_isHiding
 * and m_selectedButton are shared between these handlers and the EnableMenu and SetDescriptionText
 * coroutines, and DoUpdate keeps the menu over the pawn every frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Sellaren.SelveNex
{
	public class BattleActionSelection : BaseObject
	{
        /// <summary>
        /// Subtracted from the pawn's height to get the anchor point. For a pawn of height 2 and
        /// the default 0.3, the menu sits 1.7 units above the pawn's position.
        /// </summary>
        [SerializeField]
        private float m_offset = 0.3f;

        [SerializeField]
        private Animator m_menuAnimator;

        /// <summary>
        /// InitButtons addresses indices 0 to 4 directly, so this list needs at least five entries.
        /// SelectAction also treats a RadialMenuIconSelection value cast to int as an index into
        /// it.
        /// </summary>
        [SerializeField]
        private List<BattleActionSelectionButtonAnchor> m_actionButtonAnchors;

        [SerializeField]
        private BattleActionSelectionCenterButton m_centralButton;

        /// <summary>
        /// Start reads one tint per anchor by the same index, so this list needs at least as many
        /// entries as m_actionButtonAnchors.
        /// </summary>
        [SerializeField]
        private List<Color> m_backgroundColors;

        [SerializeField]
        private BattleAttackSelectionText m_actionText;

        [SerializeField]
        private Sprite m_confirmIcon;

        [SerializeField]
        private Sprite m_cancelIcon;

        [SerializeField]
        private Color m_confirmColor;

        [SerializeField]
        private Color m_cancelColor;

        [SerializeField][HideInInspector]
        private int m_animShowActionMenuID;

        [SerializeField][HideInInspector]
        private int m_animHideActionMenuID;

        [SerializeField][HideInInspector]
        private int m_animSubMenuID;

        /// <summary>
        /// Sound event names are turned into Fabric IDs once in Awake, and all playback uses those
        /// IDs. Editing a name after Awake has no effect.
        /// </summary>
        [SerializeField]
        private string m_sndMenuOpenEvent = "sfx/gui/battle/gen/menu_open";

        [SerializeField]
        private string m_sndMenuHLightEvent = "sfx/gui/battle/gen/menu_hlight";

        [SerializeField]
        private string m_sndMenuHLightLockEvent = "sfx/gui/battle/gen/menu_hlight_lock";

        [SerializeField]
        private string m_sndMenuBackEvent = "sfx/gui/battle/gen/menu_back";

        [SerializeField]
        private string m_sndSubMenuOpenEvent = "sfx/gui/battle/gen/sub_menu_open";

        [SerializeField][HideInInspector]
        private int m_sndMenuOpenEventID;

        [SerializeField][HideInInspector]
        private int m_sndMenuHLightEventID;

        [SerializeField][HideInInspector]
        private int m_sndMenuHLightLockEventID;

        [SerializeField][HideInInspector]
        private int m_sndMenuBackEventID;

        [SerializeField][HideInInspector]
        private int m_sndSubMenuOpenEventID;

        /// <summary>
        /// The last state received from the director. ResetButtons, SetDescriptionText and
        /// SelectAction read it after the transition has started.
        /// </summary>
        private PlayerBattleDirector.States m_nextState;

        private BattleController m_battle;

        private IBattlePawn m_currentPawn;

        private ATPlayerBattleStateMachine m_currentStateMachine;

        private Camera m_camera;

        /// <summary>
        /// Cleared on every state change and set again only by SetMenuReadyForInteraction.
        /// </summary>
        private bool m_menuReadyForInteraction;

        /// <summary>
        /// True while a state transition is hiding the menu. SetDescriptionText waits for it to
        /// clear. It is cleared only on a fresh opening of SelectAction or by ResetButtons.
        /// </summary>
        private bool m_isHiding;

        /// <summary>
        /// Index of the highlighted anchor, or -1 when nothing or the center is selected.
        /// </summary>
        private int m_selectedButton;

        /// <summary>
        /// True when the director is a TutorialPlayerBattleDirector. InitButtons then uses the
        /// counter-driven tutorial layout.
        /// </summary>
        private bool m_isTutorail;

        private Vector3 m_worldPosition;

        public bool isMenuReadyForInteraction {
            get {
                return m_menuReadyForInteraction;
            }
        }

        protected override void Awake ()
        {
            base.Awake ();

            m_animShowActionMenuID = Animator.StringToHash ("ShowActionMenu");
            m_animHideActionMenuID = Animator.StringToHash ("HideActionMenu");
            m_animSubMenuID = Animator.StringToHash ("SubMenu");

            m_sndMenuBackEventID = Fabric.EventManager.GetIDFromEventName (m_sndMenuBackEvent);
            m_sndMenuHLightEventID = Fabric.EventManager.GetIDFromEventName (m_sndMenuHLightEvent);
            m_sndMenuHLightLockEventID = Fabric.EventManager.GetIDFromEventName (m_sndMenuHLightLockEvent);
            m_sndMenuOpenEventID = Fabric.EventManager.GetIDFromEventName (m_sndMenuOpenEvent);
            m_sndSubMenuOpenEventID = Fabric.EventManager.GetIDFromEventName (m_sndSubMenuOpenEvent);

            // The menu starts hidden and is only activated by the director's state events. The
            // camera is cached for DoUpdate's screen projection.
            gameObject.SetActive (false);
            m_camera = Singleton<CameraController>.Instance.GetComponent<Camera> ();
        }

        protected override void Start ()
        {
            base.Start ();
            // Gives each anchor its button, tinted by the color at the same index.
            for (int idx = 0; idx < m_actionButtonAnchors.Count; ++idx) {
                m_actionButtonAnchors [idx].Init (m_backgroundColors [idx]);
            }
        }

        /// <summary>
        /// Must run before any director events arrive. The three subscriptions here pair with the
        /// three removals in EndBattle, so adding a handler needs both sides.
        /// </summary>
        public void StartBattle ()
        {
            m_battle = SelveNexGame.ATInstance.battleController;
            // The as cast yields null for any other director type, which makes this false.
            m_isTutorail = m_battle.playerBattleDirector as TutorialPlayerBattleDirector != null;
            m_battle.playerBattleDirector.OnPlayerActionSelectionStateChanged += OnActionSelectionStateChanged;
            m_battle.playerBattleDirector.OnPlayerActionSelectionChanged += SelectAction;
            m_battle.playerBattleDirector.OnPlayerActionSelectionArrowChanged += SelectArrowDirection;
            m_selectedButton = -1;
            m_centralButton.StartBattle ();
        }

        public void EndBattle ()
        {
            gameObject.SetActive (false);
            m_battle.playerBattleDirector.OnPlayerActionSelectionStateChanged -= OnActionSelectionStateChanged;
            m_battle.playerBattleDirector.OnPlayerActionSelectionChanged -= SelectAction;
            m_battle.playerBattleDirector.OnPlayerActionSelectionArrowChanged -= SelectArrowDirection;
            m_centralButton.EndBattle ();
        }

        private void OnActionSelectionStateChanged (PlayerBattleDirector.States newState, PlayerBattleDirector.States lastState, IBattlePawn currentPawn)
        {
            // Every transition first marks the menu as not ready and hiding. Only the branches
            // that open the menu or call ResetButtons clear m_isHiding again.
            m_menuReadyForInteraction = false;
            m_isHiding = true;
            m_nextState = newState;
            switch (newState) {
            case PlayerBattleDirector.States.SelectAction:
                // Idle as the previous state means the menu is opening for a new turn, so the
                // animator is reset instead of playing the back sound.
                if (lastState != PlayerBattleDirector.States.Idle) {
                    Fabric.EventManager.Instance.PostEvent (m_sndMenuBackEventID, Fabric.EventAction.PlaySound, gameObject);
                } else {
                    m_menuAnimator.Rebind ();
                }
                // Coming back from flee confirmation or the ability submenu keeps the current pawn
                // and buttons here. Only the hide trigger is set before the show trigger below.
                if (lastState == PlayerBattleDirector.States.ConfirmFlee) {
                    m_menuAnimator.SetTrigger (m_animHideActionMenuID);
                } else if (lastState == PlayerBattleDirector.States.SelectAbility) {
                    m_centralButton.HideButtons ();
                    m_menuAnimator.SetTrigger (m_animHideActionMenuID);
                } else {
                    // Any other previous state, Idle included, opens the menu fresh. The pawn is
                    // captured, the buttons are filled, and EnableMenu shows the menu once the
                    // pawn is idle.
                    m_currentPawn = currentPawn;
                    m_currentStateMachine = m_currentPawn.bsm as ATPlayerBattleStateMachine;
                    m_isHiding = false;
                    gameObject.SetActive (true);
                    InitButtons (newState);
                    StartCoroutine (EnableMenu ());
                }
                // After Idle the show trigger is left to EnableMenu, so the menu does not appear
                // before the pawn's idle animation.
                if (lastState != PlayerBattleDirector.States.Idle) {
                    m_menuAnimator.SetTrigger (m_animShowActionMenuID);
                }
                m_menuAnimator.SetBool (m_animSubMenuID, false);
                // m_currentPawn must already be set here. On a fresh opening it was just assigned
                // above.
                CheckForUltimateButton ();
                break;
            case PlayerBattleDirector.States.SelectAbility:
                if (lastState == PlayerBattleDirector.States.SelectSubAbility) {
                    Fabric.EventManager.Instance.PostEvent (m_sndMenuBackEventID, Fabric.EventAction.PlaySound, gameObject);
                }
                // Hide and show triggers are queued together, with SubMenu set to true so the
                // animator plays the submenu version.
                m_centralButton.ShowCancelButton ();
                m_menuAnimator.SetTrigger (m_animHideActionMenuID);
                m_menuAnimator.SetTrigger (m_animShowActionMenuID);
                m_menuAnimator.SetBool (m_animSubMenuID, true);
                break;
            case PlayerBattleDirector.States.SelectSubAbility:
                // The default branch deactivated the menu during target selection. It is
                // reactivated here, and the buttons are refilled at once through ResetButtons,
                // which also clears m_isHiding.
                if (lastState == PlayerBattleDirector.States.SelectTarget) {
                    gameObject.SetActive (true);
                    m_centralButton.ShowCancelButton ();
                    Fabric.EventManager.Instance.PostEvent (m_sndMenuBackEventID, Fabric.EventAction.PlaySound, gameObject);
                    ResetButtons ();
                } else {
                    m_menuAnimator.SetTrigger (m_animHideActionMenuID);
                }
                m_menuAnimator.SetTrigger (m_animShowActionMenuID);
                break;
            // Item selection removes the radial menu entirely. The back sound plays only when
            // returning from target selection.
            case PlayerBattleDirector.States.SelectItem:
                if (lastState == PlayerBattleDirector.States.SelectTarget) {
                    Fabric.EventManager.Instance.PostEvent (m_sndMenuBackEventID, Fabric.EventAction.PlaySound, gameObject);
                }
                gameObject.SetActive (false);
                break;
            case PlayerBattleDirector.States.ConfirmFlee:
                m_centralButton.HideButtons ();
                m_menuAnimator.SetTrigger (m_animHideActionMenuID);
                m_menuAnimator.SetTrigger (m_animShowActionMenuID);
                break;
            default:
                // Any state not listed, such as target selection or idle, hides both the menu and
                // the description text.
                m_actionText.gameObject.SetActive (false);
                gameObject.SetActive (false);
                break;
            }
        }

        /// <summary>
        /// Polls once per frame until the pawn's state machine reports its idle animation, then
        /// places the menu and fires the show trigger. Deactivating the object stops this wait.
        /// </summary>
        IEnumerator EnableMenu ()
        {
            while (!m_currentStateMachine.IsPlayingIdleAnimation ()) {
                yield return null;
            }
            // Same position formula as DoUpdate, computed here so the position is current when the
            // show trigger fires.
            m_worldPosition = m_currentPawn.go.transform.position + (m_currentPawn.info.height - m_offset) * Vector3.up;
            m_menuAnimator.SetTrigger (m_animShowActionMenuID);
        }

        /// <summary>
        /// Clears m_isHiding so pending SetDescriptionText coroutines can proceed. Only the four
        /// menu states refill buttons, and any other state leaves them unchanged.
        /// </summary>
        private void ResetButtons ()
        {
            m_isHiding = false;
            switch (m_nextState) {
            case PlayerBattleDirector.States.SelectAction:
            case PlayerBattleDirector.States.SelectAbility:
            case PlayerBattleDirector.States.SelectSubAbility:
            case PlayerBattleDirector.States.ConfirmFlee:
                InitButtons (m_nextState);
                break;
            }
        }

        private void InitButtons (PlayerBattleDirector.States newState)
        {
            // Passing null to SetAction hides that anchor's button, so each state decides which
            // slots are visible.
            switch (newState) {
            case PlayerBattleDirector.States.SelectAction:
                // m_battle.actionCounter picks a scripted layout. Anchor 0 is always hidden,
                // anchor 2 always holds the basic ability, and anchor 4 glows only at counters 8
                // and 9.
                if (m_isTutorail) {
                    int counter = m_battle.actionCounter;
                    m_actionButtonAnchors [0].Button.SetAction (null);
                    m_actionButtonAnchors [2].Button.SetAction (m_currentPawn.battleActions.basicAbility);
                    m_actionButtonAnchors [1].Button.EneabeGlow (false);
                    m_actionButtonAnchors [2].Button.EneabeGlow (false);
                    m_actionButtonAnchors [3].Button.EneabeGlow (false);
                    m_actionButtonAnchors [4].Button.EneabeGlow (counter == 8 || counter == 9);
                    // Counter 0 shows only the glowing basic ability. Counter 3 adds the item.
                    // Counter 4 adds a glowing special ability while defend stays hidden. Any
                    // other counter shows every action except flee.
                    switch (counter) {
                    case 0:
                        m_actionButtonAnchors [1].Button.SetAction (null);
                        m_actionButtonAnchors [3].Button.SetAction (null);
                        m_actionButtonAnchors [4].Button.SetAction (null);
                        m_actionButtonAnchors [2].Button.EneabeGlow (true);
                        break;
                    case 3:
                        m_actionButtonAnchors [1].Button.SetAction (null);
                        m_actionButtonAnchors [3].Button.SetAction (m_currentPawn.battleActions.useItemAction);
                        m_actionButtonAnchors [4].Button.SetAction (null);
                        // item is true when the item action is not available, so the glow falls
                        // back to the basic ability in that case.
                        bool item = !m_currentPawn.battleActions.useItemAction.isAvailable;
                        m_actionButtonAnchors [3].Button.EneabeGlow (!item);
                        m_actionButtonAnchors [2].Button.EneabeGlow (item);
                        break;
                    case 4:
                        m_actionButtonAnchors [1].Button.EneabeGlow (true);
                        m_actionButtonAnchors [1].Button.SetAction (m_currentPawn.battleActions.specialAbility);
                        m_actionButtonAnchors [3].Button.SetAction (m_currentPawn.battleActions.useItemAction);
                        m_actionButtonAnchors [4].Button.SetAction (null);
                        break;
                    default:
                        m_actionButtonAnchors [1].Button.SetAction (m_currentPawn.battleActions.specialAbility);
                        m_actionButtonAnchors [3].Button.SetAction (m_currentPawn.battleActions.useItemAction);
                        m_actionButtonAnchors [4].Button.SetAction (m_currentPawn.battleActions.defendAction);
                        break;
                    }
                } else {
                    // Normal layout: flee in 0, shown only if escape is allowed, then special,
                    // basic, item and defend in anchors 1 to 4.
                    m_actionButtonAnchors [0].Button.SetAction (m_battle.canEscapeFromTheFight ? m_currentPawn.battleActions.fleeAction : null);
                    m_actionButtonAnchors [1].Button.SetAction (m_currentPawn.battleActions.specialAbility);
                    m_actionButtonAnchors [2].Button.SetAction (m_currentPawn.battleActions.basicAbility);
                    m_actionButtonAnchors [3].Button.SetAction (m_currentPawn.battleActions.useItemAction);
                    m_actionButtonAnchors [4].Button.SetAction (m_currentPawn.battleActions.defendAction);
                }
                break;
            case PlayerBattleDirector.States.SelectAbility:
                // The first three special abilities go into the middle anchors, so
                // specialAbilities needs at least three entries. The outer anchors are hidden.
                m_actionButtonAnchors [0].Button.SetAction (null);
                m_actionButtonAnchors [1].Button.SetAction (m_currentPawn.battleActions.specialAbilities [0]);
                m_actionButtonAnchors [2].Button.SetAction (m_currentPawn.battleActions.specialAbilities [1]);
                m_actionButtonAnchors [3].Button.SetAction (m_currentPawn.battleActions.specialAbilities [2]);
                m_actionButtonAnchors [4].Button.SetAction (null);
                break;
            case PlayerBattleDirector.States.SelectSubAbility:
                // The current action is cast to PlayerSpecialAbilityAction, and its first three
                // sub-abilities fill anchors 1 to 3. Anchors 0 and 4 are not touched in this
                // state.
                PlayerSpecialAbilityAction parentAbility = m_currentPawn.battleActions.currentAction as PlayerSpecialAbilityAction;
                m_actionButtonAnchors [1].Button.SetAction (parentAbility.subAbilities [0]);
                m_actionButtonAnchors [2].Button.SetAction (parentAbility.subAbilities [1]);
                m_actionButtonAnchors [3].Button.SetAction (parentAbility.subAbilities [2]);
                break;
            case PlayerBattleDirector.States.ConfirmFlee:
                // Anchors 0 and 4 become confirm and cancel icons; SetIcon leaves their stored
                // actions unchanged. The flee confirmation text appears once the hide finishes.
                m_actionButtonAnchors [1].Button.SetAction (null);
                m_actionButtonAnchors [2].Button.SetAction (null);
                m_actionButtonAnchors [3].Button.SetAction (null);
                m_actionButtonAnchors [0].Button.SetIcon (m_confirmIcon, m_confirmColor);
                m_actionButtonAnchors [4].Button.SetIcon (m_cancelIcon, m_cancelColor);
                StartCoroutine (SetDescriptionText (m_currentPawn.battleActions.fleeAction));
                m_actionText.gameObject.SetActive (true);
                break;
            }
            // Re-applies the previous highlight with normalSelection false, which forces
            // IsSelected on regardless of index. It only runs while active, because StartCoroutine
            // needs an active object.
            if (m_selectedButton >= 0 && gameObject.activeSelf) {
                StartCoroutine (m_actionButtonAnchors [m_selectedButton].Button.SetSelected (BattleHUD.RadialMenuIconSelection.BUTTON_CENTER, false));
            }
        }

        /// <summary>
        /// Waits out any hide transition, then picks flee confirmation text or normal selection
        /// text from m_nextState at that moment.
        /// </summary>
        IEnumerator SetDescriptionText (BattleAction action)
        {
            while (m_isHiding) {
                yield return null;
            }
            if (m_nextState == PlayerBattleDirector.States.ConfirmFlee) {
                StartCoroutine (m_actionText.SetFleeConfirmationText (action));
            } else {
                StartCoroutine (m_actionText.SetSelectionText (action));
            }
        }

        private void SelectAction (BattleHUD.RadialMenuIconSelection idx, BattleAction action)
        {
            // Center maps to -1, and any other selection value is used directly as the anchor
            // index.
            int index = idx == BattleHUD.RadialMenuIconSelection.BUTTON_CENTER ? -1 : (int)idx;
            // Unhighlights the old anchor by passing it the new selection. For example, moving
            // from 2 to 3 calls anchor 2 with idx 3, which does not match its own index, so
            // IsSelected goes false.
            if (m_selectedButton >= 0 && index != m_selectedButton) {
                StartCoroutine (m_actionButtonAnchors [m_selectedButton].Button.SetSelected (idx, true));
            }
            m_selectedButton = index;
            // During flee confirmation, any non-center anchor highlights with the normal sound,
            // and the description text is left as it is.
            if (m_nextState == PlayerBattleDirector.States.ConfirmFlee) {
                if (m_selectedButton >= 0) {
                    Fabric.EventManager.Instance.PostEvent (m_sndMenuHLightEventID, Fabric.EventAction.PlaySound, gameObject);
                    StartCoroutine (m_actionButtonAnchors [m_selectedButton].Button.SetSelected (idx, true));
                }
            } else if (m_selectedButton >= 0 && m_actionButtonAnchors [m_selectedButton].Button.action != null) {
                int sndEvent = m_actionButtonAnchors [m_selectedButton].Button.action.isAvailable ? m_sndMenuHLightEventID : m_sndMenuHLightLockEventID;
                Fabric.EventManager.Instance.PostEvent (sndEvent, Fabric.EventAction.PlaySound, gameObject);
                StartCoroutine (m_actionButtonAnchors [m_selectedButton].Button.SetSelected (idx, true));
                StartCoroutine (SetDescriptionText (action));
                m_actionText.gameObject.SetActive (true);
            } else {
                m_actionText.gameObject.SetActive (false);
            }
        }

        private void SelectArrowDirection (Vector2 direction, bool show)
        {
            m_centralButton.SetArrowDirection (direction, show);
        }

        public override void DoUpdate ()
        {
            // Skipped until the first opening captures a pawn. After that, the screen point is
            // written straight into transform.position every frame.
            if (m_currentPawn != null) {
                m_worldPosition = m_currentPawn.go.transform.position + (m_currentPawn.info.height - m_offset) * Vector3.up;
                transform.position = m_camera.WorldToScreenPoint (m_worldPosition);
            }
        }

        private void CheckForUltimateButton ()
        {
            BattleAction action = m_currentPawn.battleActions.ultimateAbility;
            // The ultimate button is shown only when the pawn has an ultimate ability, it is
            // available, and the super ability is ready. Nothing here hides it again.
            if (action != null && action.isAvailable && m_currentPawn.info.isSuperAbilityReady) {
                m_centralButton.ShowUltimateButton ();
            }
        }

        public void SetMenuReadyForInteraction ()
        {
            m_menuReadyForInteraction = true;
        }

        public void PlayOpenSound ()
        {
            Fabric.EventManager.Instance.PostEvent (m_sndMenuOpenEventID, Fabric.EventAction.PlaySound, gameObject);
        }

        public void PlaySubMenuOpenSound ()
        {
            Fabric.EventManager.Instance.PostEvent (m_sndSubMenuOpenEventID, Fabric.EventAction.PlaySound, gameObject);
        }
    }
}
