/*
 * Drives an AI character's spoken lines through Fabric events. Awake caches components and the
 * party, and Start turns each configured event name into an ID prefixed by the pawn's
 * VoiceIdentifier. An outside caller ticks UpdateIdleVoice, which waits a random delay and then
 * continues a greeting to the player, tries a habitat chat with the nearest NPC, or plays an idle
 * line. Every line goes through PlayVoice, which restarts the delay, can refuse the line, and
 * records it so StopCurrentVoiceEvent can stop it.
 */
namespace Sellaren.SelveNex
{
    using UnityEngine;

    public class ATVoiceHandler : MonoBehaviour
    {
        private enum VoiceEvent
        {
            POI,
            MeetPlayer,
            MeetNPC,
            Idle,
            ChasePlayer,
            EndChase
        }

        [SerializeField]
        private float m_meetPlayerDistance = 1.0f;
        [SerializeField]
        private float m_meetNPCRadius = 1.0f;
        [SerializeField, MinMaxLimit(0, 2)]
        private MinMax m_delayBetweenVoices = new MinMax(0, 2);

        /// <summary>
        /// Event names are stored without the voice prefix; SetupAudioEvents prepends
        /// VoiceIdentifier to each.
        /// </summary>
        [SerializeField]
        private string m_sndPOIEvent;
        [SerializeField]
        private string m_sndMeetPlayerEvent;
        [SerializeField]
        private string m_sndMeetNPCEvent;
        [SerializeField]
        private string m_sndIdleEvent;
        [SerializeField]
        private string m_sndChasePlayerEvent;
        [SerializeField]
        private string m_sndEndChaseEvent;

        [SerializeField]
        private ATAIStateMachine m_stateMachine;
        [SerializeField]
        private ATAIPawn m_pawn;

        private int m_sndMeetNPCEventID;
        private int m_sndMeetPlayerEventID;
        private int m_sndPOIEventID;
        private int m_sndIdleEventID;
        private int m_sndChasePlayerEventID;
        private int m_sndEndChaseEventID;
        /// <summary>
        /// Squared so IsNearPlayer can compare against sqrMagnitude. It is set in Awake, so later
        /// changes to m_meetPlayerDistance have no effect.
        /// </summary>
        private float m_meetPlayerDistanceSqr;

        /// <summary>
        /// m_voiceTimer counts seconds up to m_voiceTime, the drawn wait. m_voiceTime starts at 0,
        /// so the first UpdateIdleVoice call acts at once.
        /// </summary>
        private float m_voiceTimer;
        private float m_voiceTime;

        private Party m_party;
        private ATHabitat m_habitat;

        /// <summary>
        /// Fixed buffer for the NPC overlap query, so at most 20 hits are considered.
        /// </summary>
        private Collider[] m_colliderBuffer = new Collider[20];
        private int m_npcLayerMask;

        /// <summary>
        /// m_startingPlayerConversation keeps the handler in the greeting routine, and
        /// m_startPlayerConversation turns true once the player is in front.
        /// m_playerConversationTime is -1 until the greeting has played, then accumulates until the
        /// routine ends at 2.
        /// </summary>
        private bool m_startingPlayerConversation;
        private bool m_startPlayerConversation;
        private float m_playerConversationTime;

        /// <summary>
        /// These fields hide the inherited Component properties and are filled in Awake, so they
        /// are null before Awake runs.
        /// </summary>
        [System.NonSerialized]
        public new Transform transform;
        [System.NonSerialized]
        public new GameObject gameObject;

        private VoiceEvent m_currentVoiceEvent;

        public int POIEventID
        {
            get { return m_sndPOIEventID; }
        }

        public int MeetPlayerEventID
        {
            get { return m_sndMeetPlayerEventID; }
        }

        public int MeetNPCEventID
        {
            get { return m_sndMeetNPCEventID; }
        }

        private void Awake()
        {
            transform = GetComponent<Transform>();
            gameObject = base.gameObject;
            m_party = SelveNexGame.ATInstance.party;

            // Both components are fetched only when no pawn was assigned; an assigned pawn leaves
            // m_stateMachine as serialized.
            if (m_pawn == null)
            {
                m_stateMachine = GetComponent<ATAIStateMachine>();
                m_pawn = GetComponent<ATAIPawn>();
            }

            m_meetPlayerDistanceSqr = m_meetPlayerDistance * m_meetPlayerDistance;
            m_npcLayerMask = 1 << LayerMask.NameToLayer("NPC");
        }
        
        private void Start()
        {
            if (m_pawn != null)
            {
                SetupAudioEvents(m_pawn.VoiceIdentifier);
            }
            else
            {
                Debug.LogError("[FIX!!!] ATVoiceHandler with no ATAIPawn " + name);
            }
        }

        /// <summary>
        /// Each ID is looked up under the prefixed name, for example "Guard_" plus "Idle" gives
        /// "Guard_Idle". The method is virtual, so a subclass can resolve other names.
        /// </summary>
        protected virtual void SetupAudioEvents(string voiceIdentifier)
        {
            m_sndPOIEventID = Fabric.EventManager.GetIDFromEventName(voiceIdentifier + m_sndPOIEvent);
            m_sndMeetPlayerEventID = Fabric.EventManager.GetIDFromEventName(voiceIdentifier + m_sndMeetPlayerEvent);
            m_sndMeetNPCEventID = Fabric.EventManager.GetIDFromEventName(voiceIdentifier + m_sndMeetNPCEvent);
            m_sndIdleEventID = Fabric.EventManager.GetIDFromEventName(voiceIdentifier + m_sndIdleEvent);
            m_sndChasePlayerEventID = Fabric.EventManager.GetIDFromEventName(voiceIdentifier + m_sndChasePlayerEvent);
            m_sndEndChaseEventID = Fabric.EventManager.GetIDFromEventName(voiceIdentifier + m_sndEndChaseEvent);
        }

        public void SetHabitat(ATHabitat homeBase)
        {
            m_habitat = homeBase;
        }

        /// <summary>
        /// Meant to be called every frame by the owner. It accumulates UpdateManager.deltaTime and
        /// acts only once the drawn wait has passed, giving priority to an ongoing greeting, then
        /// habitat behaviour, then combat idle.
        /// </summary>
        public void UpdateIdleVoice()
        {
            m_voiceTimer += UpdateManager.deltaTime;

            if (m_voiceTimer < m_voiceTime)
                return;

            // reset timer for next voice
            m_voiceTimer = 0;

            if (m_startingPlayerConversation)
            {
                UpdatePlayerConversation();
            }
            else if (m_habitat != null)
            {
                UpdateHabitatVoice();
            }
            else
            {
                UpdateCombatIdleVoice();
            }
        }

        private void UpdateHabitatVoice()
        {
            // While the habitat blocks voices nothing happens. The wait is not redrawn, so the
            // check repeats after the same wait.
            if (!m_habitat.CanPlayVoice)
                return;

            // A player close and in front takes priority. The state machine is forced idle and the
            // greeting starts with the -1 sentinel.
            if (IsNearPlayer())
            {
                m_stateMachine.SetForceIdleFlag(true);
                m_startingPlayerConversation = true;
                m_playerConversationTime = -1;
                return;
            }

            int count = Physics.OverlapSphereNonAlloc(transform.position, m_meetNPCRadius, m_colliderBuffer, m_npcLayerMask);
            float distSqr, distMin = float.PositiveInfinity;
            GameObject otherBuff = null;

            // Keeps the nearest collider whose transform is not this one.
            for (int i = 0; i < count; ++i)
            {
                if (m_colliderBuffer[i].transform == transform)
                    continue;

                distSqr = (transform.position - m_colliderBuffer[i].transform.position).sqrMagnitude;
                if (distSqr < distMin)
                {
                    distMin = distSqr;
                    otherBuff = m_colliderBuffer[i].gameObject;
                }
            }

            if (otherBuff != null)
            {
                // A conversation starts only if that NPC also has a handler; both handlers are
                // then passed to the habitat.
                ATVoiceHandler voiceHandler = otherBuff.GetComponent<ATVoiceHandler>();

                if (voiceHandler != null)
                    m_habitat.StartConversation(this, otherBuff.GetComponent<ATVoiceHandler>());
            }
        }

        /// <summary>
        /// True when the party leader is within m_meetPlayerDistance and in front (positive dot
        /// with forward). For example, with distance 1 a leader 0.8 ahead gives 0.64 &lt;= 1 and a
        /// positive dot, so true; the same spot behind gives a negative dot, so false.
        /// </summary>
        private bool IsNearPlayer()
        {
            if(m_party == null || m_party.leader == null || m_party.leader.transform == null)
            {
                return false;
            }

            Vector3 player = m_party.leader.transform.position;
            Vector3 otherToThis = player - transform.position;
            return otherToThis.sqrMagnitude <= m_meetPlayerDistanceSqr && Vector3.Dot(otherToThis, transform.forward) > 0;
        }

        private void UpdateCombatIdleVoice()
        {
            // Only a friendly pawn greets the player; otherwise an idle line plays.
            if (m_pawn.isFriendly && IsNearPlayer())
            {
                m_stateMachine.SetForceIdleFlag(true);
                m_startingPlayerConversation = true;
                m_playerConversationTime = -1;
            }
            else
            {
                PlayVoice(VoiceEvent.Idle);
            }
        }

        private void UpdatePlayerConversation()
        {
            // Without a party leader the greeting flags are cleared.
            if (m_party == null || m_party.leader == null || m_party.leader.transform == null)
            {
                m_startingPlayerConversation = false;
                m_startPlayerConversation = false;
                return;
            }

            Vector3 player = m_party.leader.transform.position;
            Vector3 otherToThis = player - transform.position;
            // If the player is in front, turns toward them at the state machine's angular speed and
            // marks the greeting as started.
            if (Vector3.Angle(transform.forward, otherToThis) < 90)
            {
                Quaternion lookRotation = Quaternion.LookRotation(otherToThis);
                transform.rotation = Quaternion.RotateTowards(transform.rotation, lookRotation, m_stateMachine.AngularSpeed * UpdateManager.deltaTime);

                m_startPlayerConversation = true;
            }

            // If the player was never in front, nothing plays and the check repeats after the next
            // wait.
            if (m_startPlayerConversation)
            {
                // The -1 sentinel plays the greeting once and starts counting from 0.
                if (m_playerConversationTime < 0)
                {
                    PlayVoice(VoiceEvent.MeetPlayer);
                    m_playerConversationTime = 0;
                }
                else if (m_playerConversationTime >= 2)
                {
                    m_startingPlayerConversation = false;
                    m_startPlayerConversation = false;
                    m_stateMachine.SetForceIdleFlag(false);
                    ResetVoiceTimers(3, 5);
                }

                // Each tick adds the larger of the current wait and the frame time. For example,
                // with a wait of 1.5 drawn after the greeting, the count goes 0 to 1.5, then 3.0,
                // and the third tick ends the routine.
                m_playerConversationTime += Mathf.Max(m_voiceTime, UpdateManager.deltaTime);
            }
        }

        /// <summary>
        /// Each public entry returns PlayVoice's result, which is false when the line was refused.
        /// </summary>
        public bool PlayPOIVoice()
        {
            return PlayVoice(VoiceEvent.POI);
        }

        public bool PlayMeetNPCVoice()
        {
            return PlayVoice(VoiceEvent.MeetNPC);
        }

        public bool PlayChasePlayerVoice()
        {
            return PlayVoice(VoiceEvent.ChasePlayer);
        }

        public bool PlayEndChaseVoice()
        {
            return PlayVoice(VoiceEvent.EndChase);
        }

        public void ResetVoiceTimers()
        {
            m_voiceTimer = 0;
            m_voiceTime = Singleton<Game>.Instance.random.Range(m_delayBetweenVoices.min, m_delayBetweenVoices.max);
        }
        
        public void ResetVoiceTimers(float min, float max)
        {
            m_voiceTimer = 0;
            m_voiceTime = Singleton<Game>.Instance.random.Range(min, max);
        }

        /// <summary>
        /// The wait is redrawn before the checks, so a refused line still delays the next attempt.
        /// A line is refused while the habitat blocks voices or a TransitionController transition
        /// runs, and in that case m_currentVoiceEvent stays unchanged.
        /// </summary>
        private bool PlayVoice(VoiceEvent voiceEvent)
        {
            ResetVoiceTimers();

            if (m_habitat != null && !m_habitat.CanPlayVoice)
                return false;

            if (Singleton<TransitionController>.HasInstance && Singleton<TransitionController>.Instance.transitioning)
                return false;

            m_currentVoiceEvent = voiceEvent;

            switch (voiceEvent)
            {
                case VoiceEvent.POI:
                    PostPOIEvent();
                    break;
                case VoiceEvent.MeetPlayer:
                    PostMeetPlayerEvent();
                    break;
                case VoiceEvent.MeetNPC:
                    PostMeetNPCEvent();
                    break;
                case VoiceEvent.Idle:
                    PostIdleEvent();
                    break;
                case VoiceEvent.ChasePlayer:
                    PostChasePlayerEvent();
                    break;
                case VoiceEvent.EndChase:
                    PostEndChaseEvent();
                    break;
                default:
                    break;
            }

            return true;
        }

        /// <summary>
        /// Each virtual post sends the cached ID as a sound on this object.
        /// </summary>
        protected virtual void PostMeetNPCEvent()
        {
            Fabric.EventManager.Instance.PostEvent(m_sndMeetNPCEventID, Fabric.EventAction.PlaySound, gameObject);
        }

        protected virtual void PostMeetPlayerEvent()
        {
            Fabric.EventManager.Instance.PostEvent(m_sndMeetPlayerEventID, Fabric.EventAction.PlaySound, gameObject);
        }

        protected virtual void PostPOIEvent()
        {
            Fabric.EventManager.Instance.PostEvent(m_sndPOIEventID, Fabric.EventAction.PlaySound, gameObject);
        }

        protected virtual void PostIdleEvent()
        {
            Fabric.EventManager.Instance.PostEvent(m_sndIdleEventID, Fabric.EventAction.PlaySound, gameObject);
        }

        protected virtual void PostChasePlayerEvent()
        {
            Fabric.EventManager.Instance.PostEvent(m_sndChasePlayerEventID, Fabric.EventAction.PlaySound, gameObject);
        }

        protected virtual void PostEndChaseEvent()
        {
            Fabric.EventManager.Instance.PostEvent(m_sndEndChaseEventID, Fabric.EventAction.PlaySound, gameObject);
        }

        /// <summary>
        /// Posts StopSound for the last line that PlayVoice posted. Before any line has played, the
        /// field holds POI, the enum's first value.
        /// </summary>
        public void StopCurrentVoiceEvent()
        {
            switch (m_currentVoiceEvent)
            {
                case VoiceEvent.POI:
                   Fabric.EventManager.Instance.PostEvent(m_sndPOIEventID, Fabric.EventAction.StopSound, gameObject);
                    break;
                case VoiceEvent.MeetPlayer:
                   Fabric.EventManager.Instance.PostEvent(m_sndMeetPlayerEventID, Fabric.EventAction.StopSound, gameObject);
                    break;
                case VoiceEvent.MeetNPC:
                   Fabric.EventManager.Instance.PostEvent(m_sndMeetNPCEventID, Fabric.EventAction.StopSound, gameObject);
                    break;
                case VoiceEvent.Idle:
                   Fabric.EventManager.Instance.PostEvent(m_sndIdleEventID, Fabric.EventAction.StopSound, gameObject);
                    break;
                case VoiceEvent.ChasePlayer:
                   Fabric.EventManager.Instance.PostEvent(m_sndChasePlayerEventID, Fabric.EventAction.StopSound, gameObject);
                    break;
                case VoiceEvent.EndChase:
                   Fabric.EventManager.Instance.PostEvent(m_sndEndChaseEventID, Fabric.EventAction.StopSound, gameObject);
                    break;
                default:
                    break;
            }
        }
    }
}
