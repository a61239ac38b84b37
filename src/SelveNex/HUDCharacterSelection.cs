/*
 * Drives the party portrait HUD by mirroring party size and a boat flag into three animators
 * (portrait carousel, switch buttons, boat planks) and writing each member's character into the
 * icon slots. Awake subscribes to the game's party-splitting event and the party's member-changed
 * event. Member changes are ignored while a split is in progress, and a single refresh runs when
 * the split ends. A rotation request first snaps the carousel to the idle state for the current
 * size and then fires the rotate trigger. OnEnterIdle fills the icons, in array order in the boat
 * and leader-first carousel order on land; it is called here and by
 * HUDCharacterSelectionIdleAnimationBehaviour.
 */
using UnityEngine;

namespace Sellaren.SelveNex
{
    public class HUDCharacterSelection : MonoBehaviour
    {
        private Party m_party = null;
        /// <summary>
        /// Parameter and state hashes are computed once per instance, so animator calls pass ints
        /// rather than strings.
        /// </summary>
        private int m_animVisibleID = Animator.StringToHash("Visible");

        private Animator m_animator = null;
        private int m_animNumberOfCharactersID = Animator.StringToHash("NumberOfCharacters");
        private int m_animUseDoublePlanksID = Animator.StringToHash("UseDoublePlanks");
        private int m_animRotateRightID = Animator.StringToHash("RotateLeft");
        private int m_animRotateLeftID = Animator.StringToHash("RotateRight");
        /// <summary>
        /// These idle hashes are only passed to CrossFade, as the target state for each party size.
        /// </summary>
        private int m_anim1IdleStateID = Animator.StringToHash("Idle.1 Character Idle");
        private int m_anim2IdleStateID = Animator.StringToHash("Idle.2 Characters Idle");
        private int m_anim3IdleStateID = Animator.StringToHash("Idle.3 Characters Idle");
        private int m_anim4IdleStateID = Animator.StringToHash("Idle.4 Characters Idle");
        /// <summary>
        /// These are compared against fullPathHash of layer 0, so they must hash the full path
        /// including "Base Layer"; a shorter name would never match, and m_wasRotating would stay
        /// false.
        /// </summary>
        private int m_anim2RotateLeftStateID = Animator.StringToHash("Base Layer.Rotate Left.2 Characters Rotate Left");
        private int m_anim3RotateLeftStateID = Animator.StringToHash("Base Layer.Rotate Left.3 Characters Rotate Left");
        private int m_anim4RotateLeftStateID = Animator.StringToHash("Base Layer.Rotate Left.4 Characters Rotate Left");
        private int m_anim2RotateRightStateID = Animator.StringToHash("Base Layer.Rotate Right.2 Characters Rotate Right");
        private int m_anim3RotateRightStateID = Animator.StringToHash("Base Layer.Rotate Right.3 Characters Rotate Right");
        private int m_anim4RotateRightStateID = Animator.StringToHash("Base Layer.Rotate Right.4 Characters Rotate Right");
        
        [SerializeField]
        private HUDCharacterIcon[] m_characterIcons = null;
        [SerializeField]
        private Animator m_planksAnimator = null;
        [SerializeField]
        private Animator m_buttonsAnimator = null;

        [SerializeField]
        private string m_sfxChangeCharacterEvent = null;
        [SerializeField]
        private string m_sfxAbilityNearbyEvent = null;
        /// <summary>
        /// Resolved once in Awake from the serialized event names and reused for every PostEvent.
        /// </summary>
        private int m_sfxChangeCharacterEventID = 0;
        private int m_sfxAbilityNearbyEventID = 0;

        /// <summary>
        /// Set by ForceIdle when the carousel was cut off mid-rotation; the next OnEnterIdle
        /// consumes it and skips one sprite refresh.
        /// </summary>
        private bool m_wasRotating = false;
        private bool m_partyInBoat = false;
        /// <summary>
        /// While true, OnPartyMemberChanged does nothing, so several membership changes during a
        /// split produce no intermediate refreshes.
        /// </summary>
        private bool m_splittingParty = false;

        protected void Awake()
        {
            m_animator = GetComponent<Animator>();
            // Requires SelveNexGame.ATInstance and its party to exist before this component wakes;
            // both subscriptions are removed in OnDestroy.
            SelveNexGame.ATInstance.OnSplittingPartyStatusChanged += new SelveNexGame.SplittingPartyStatusHandler(OnSplittingPartyStatusChanged);
            m_party = SelveNexGame.ATInstance.party;
            m_party.OnMemberChanged += new Party.MemberChangedHandler(OnPartyMemberChanged);

            m_sfxChangeCharacterEventID = Fabric.EventManager.GetIDFromEventName(m_sfxChangeCharacterEvent);
            m_sfxAbilityNearbyEventID = Fabric.EventManager.GetIDFromEventName(m_sfxAbilityNearbyEvent);
        }

        protected void OnDestroy()
        {
            // The game instance is only touched if Singleton<Game> still reports one, so
            // destroying this HUD after the game has gone does not reach it.
            if (Singleton<Game>.HasInstance)
            {
                SelveNexGame.ATInstance.OnSplittingPartyStatusChanged -= new SelveNexGame.SplittingPartyStatusHandler(OnSplittingPartyStatusChanged);
            }

            if (m_party != null)
            {
                // A new delegate instance still unsubscribes, because C# delegate equality
                // compares the target and method.
                m_party.OnMemberChanged -= new Party.MemberChangedHandler(OnPartyMemberChanged);
            }
        }

        public void ShowCharacters(bool isBoat)
        {
            m_animator.SetInteger(m_animNumberOfCharactersID, m_party.partySize);
            m_animator.SetBool(m_animVisibleID, true);

            // Must be set before OnEnterIdle, because it selects array order or carousel order.
            m_partyInBoat = isBoat;
            OnEnterIdle();
            
            // The switch buttons appear only on land with more than one member; a party of 1 on
            // land, and any boat party, hides them.
            m_buttonsAnimator.SetBool(m_animVisibleID, !isBoat && m_party.partySize > 1);
            m_planksAnimator.SetBool(m_animVisibleID, isBoat);
            // Double planks are used for 3 or 4 members, and only in the boat.
            m_planksAnimator.SetBool(m_animUseDoublePlanksID, isBoat && m_party.partySize >=3);
        }

        public void HideCharacters()
        {
            m_animator.SetBool(m_animVisibleID, false);
            m_buttonsAnimator.SetBool(m_animVisibleID, false);
            m_planksAnimator.SetBool(m_animVisibleID, false);
        }

        public void RotateCharacters(bool rotateRight)
        {
            // Both triggers are cleared so that a trigger left unconsumed by an earlier request
            // cannot fire a second rotation after this one.
            m_animator.ResetTrigger(m_animRotateRightID);
            m_animator.ResetTrigger(m_animRotateLeftID);

            // Snapping to idle first means the new trigger always starts its rotation from the
            // rest layout for the current size.
            ForceIdle();

            m_animator.SetTrigger(rotateRight ? m_animRotateRightID : m_animRotateLeftID);

            Fabric.EventManager.Instance.PostEvent(m_sfxChangeCharacterEventID, Fabric.EventAction.PlaySound);
        }

        private void ForceIdle()
        {
            OnEnterIdle(); // Force the icons to update to the portrait immediately, without waiting for the next animation state to update it.

            // Party size picks which rotate-state pair is checked and which idle state is entered;
            // a CrossFade of 0 seconds jumps there at once. Any size other than 2, 3 or 4,
            // including 0, falls to the single-character idle.
            if (m_party.partySize == 4)
            {
                // The flag is recorded after the icons were refreshed above, so it only suppresses
                // the next OnEnterIdle, such as the one raised when the idle state is entered.
                m_wasRotating = (m_animator.GetCurrentAnimatorStateInfo(0).fullPathHash == m_anim4RotateLeftStateID || 
                                m_animator.GetCurrentAnimatorStateInfo(0).fullPathHash == m_anim4RotateRightStateID); 
                m_animator.CrossFade(m_anim4IdleStateID, 0f);
            }
            else if (m_party.partySize == 3)
            {
                m_wasRotating = (m_animator.GetCurrentAnimatorStateInfo(0).fullPathHash == m_anim3RotateLeftStateID ||
                                m_animator.GetCurrentAnimatorStateInfo(0).fullPathHash == m_anim3RotateRightStateID);
                m_animator.CrossFade(m_anim3IdleStateID, 0f);
            }
            else if (m_party.partySize == 2)
            {
                m_wasRotating = (m_animator.GetCurrentAnimatorStateInfo(0).fullPathHash == m_anim2RotateLeftStateID ||
                                m_animator.GetCurrentAnimatorStateInfo(0).fullPathHash == m_anim2RotateRightStateID);
                m_animator.CrossFade(m_anim2IdleStateID, 0f);
            }
            else
            {
                m_wasRotating = false;
                m_animator.CrossFade(m_anim1IdleStateID, 0f);
            }
        }

        public void OnEnterIdle()
        {
            // Skip setting the sprites if the rotation animation was just playing, we do it manually at the start of the animation in this case.
            if (m_wasRotating)
            {
                m_wasRotating = false;
            }
            else if (m_partyInBoat) // In boat we use the native order of the icons in the array.
            {
                for (int i = 0; i < m_party.partySize; ++i)
                {
                    m_characterIcons[i].SetCharacter(m_party.members[i].playerType);
                }
            }
            else // Else we use the animations order.
            {
                // On land, the order starts at the leader and wraps. For example, with partySize 3
                // and leaderIdx 2, slots 0, 1 and 2 receive members 2, 0 and 1.
                int memberIdx = m_party.leaderIdx;
                for (int i = 0; i < m_party.partySize; ++i)
                {
                    // NOTE: The array defines the icons in the boat, the array should always be Finn, Jake, Marceline, Bubblegum
                    // NOTE: The animation always goes Pos0, Pos1, Pos3, Pos2 (since that is how we necessarily set it up in the animator)
                    int iconIdx = i;
                    // With 4 members, slots 2 and 3 swap. With leaderIdx 1, slots 0, 1, 3 and 2
                    // receive members 1, 2, 3 and 0.
                    if (m_party.partySize == 4)
                    {
                        if (i == 2)
                        {
                            iconIdx = 3;
                        }
                        else if (i == 3)
                        {
                            iconIdx = 2;
                        }
                    }

                    m_characterIcons[iconIdx].SetCharacter(m_party.members[memberIdx].playerType);
                    ++memberIdx;
                    if (memberIdx >= m_party.partySize)
                    {
                        memberIdx = 0;
                    }
                }
            }
        }

        /// <summary>
        /// Only the first partySize slots are searched. The first slot that shows this character
        /// and is not already on its ability portrait is switched, and the break limits this to one
        /// icon. With no match, nothing happens.
        /// </summary>
        public void ShowAbility(ATPlayerPawn.PlayerType playerType, bool playSound)
        {
            for (int i = 0; i < m_party.partySize; ++i)
            {
                if (m_characterIcons[i].Character == playerType &&
                    !m_characterIcons[i].IsShowingAbilityPortrait)
                {
                    m_characterIcons[i].ShowAbilityPortrait();
                    // The nearby-ability sound plays only when requested and when the icon is not
                    // the leader's character.
                    if (playSound && m_party.leader.playerType != m_characterIcons[i].Character)
                    {
                        Fabric.EventManager.Instance.PostEvent(m_sfxAbilityNearbyEventID, Fabric.EventAction.PlaySound);
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// This is the reverse of ShowAbility: only one matching icon that is currently on its
        /// ability portrait is reset.
        /// </summary>
        public void ResetToStandard(ATPlayerPawn.PlayerType playerType)
        {
            for (int i = 0; i < m_party.partySize; ++i)
            {
                if (m_characterIcons[i].Character == playerType &&
                    m_characterIcons[i].IsShowingAbilityPortrait)
                {
                    m_characterIcons[i].ShowStandardPortrait();
                    break;
                }
            }
        }

        private void OnSplittingPartyStatusChanged(bool splitting)
        {
            m_splittingParty = splitting;
            if (!m_splittingParty)
            {
                // This single refresh catches up on every member change that was skipped during
                // the split.
                UpdateCharacters();
            }
        }

        private void OnPartyMemberChanged(ATPlayerPawn pawn, bool inParty)
        {
            if (m_splittingParty)
            {
                return;
            }
            UpdateCharacters();
        }

        /// <summary>
        /// Refreshes the count, forces idle (which redraws the icons) and the button visibility;
        /// the plank parameters keep the values last set by ShowCharacters.
        /// </summary>
        private void UpdateCharacters()
        {
            m_animator.SetInteger(m_animNumberOfCharactersID, m_party.partySize);
            ForceIdle();
            m_buttonsAnimator.SetBool(m_animVisibleID, !m_partyInBoat && m_party.partySize > 1);
        }
    }
} // namespace Sellaren.SelveNex
