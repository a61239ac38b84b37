/*
 * Shows queued dialog lines in a single on-screen box, with a typewriter effect, optional voice
 * audio through Fabric, a speaker portrait and name, and animator cues for interrogation scenes.
 * Show enqueues a node and starts it only when the queue was empty: WriteDialogBox sets the
 * animators, waits the node's start delay, then StartTextAndVoice loads the text and starts the
 * audio. DoUpdate reveals the text at the print delay, treating markup specially, and calls Finish
 * once the text is fully shown and m_soundIsDone is set. Finish dequeues the current line, then
 * either sets up the next queued node or hides the box and raises OnDialogFinished.
 */
using Fabric;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Sellaren.SelveNex
{
    public class DialogUI : Singleton<DialogUI>
    {
        /// <summary>
        /// The values start at Idle = 1 and count up, and these integers are what the animators'
        /// State parameter receives.
        /// </summary>
        private enum InterrogationCharacterState { Idle = 1, Listening, Speaking, End, intro }

        private struct Portrait
        {
            private string name;
            private Sprite sprite;
        }

        /// <summary>
        /// Maps the display names produced by ActorEnumToName to translation keys for the speaker
        /// name; names not listed are shown untranslated.
        /// </summary>
        private Dictionary<string, string> m_characterNameToDubName = new Dictionary<string, string>()
        {
            { "Finn", "TID_Finn" },
            { "Jake", "TID_Jake" },
            { "Ice King", "TID_IceKing" },
            { "Detective Finn", "TID_DetectiveFinn" },
            { "Detective Jake", "TID_DetectiveJake" },
            { "BMO", "TID_BMO" },
            { "Marceline", "TID_Marceline" },
            { "CandyPerson1", "TID_CandyPerson1" },
            { "CandyPerson2", "TID_CandyPerson2" },
            { "CandyPerson3", "TID_CandyPerson3" },
            { "ChooseGoose", "TID_ChooseGoose" },
            { "CinnamonBun", "TID_CinnamonBun" },
            { "ColonelCandycorn", "TID_ColonelCandycorn" },
            { "Fern", "TID_Fern" },
            { "FlamePrincess", "TID_FlamePrincess" },
            { "GumballGuardian", "TID_GumballGuardian" },
            { "LSP", "TID_LSP" },
            { "MotherVarmint", "TID_MotherVarmint" },
            { "MushroomPerson", "TID_MushroomPerson" },
            { "PeppermintButler", "TID_PeppermintButler" },
            { "PrincessBubblegum", "TID_PrincessBubblegum" },
            { "Prismo", "TID_Prismo" },
            { "Todd", "TID_Todd" },
            { "Torcho", "TID_Torcho" },
        };

        [SerializeField] private TextMeshProUGUI m_name = null;
        [SerializeField] private TextMeshProUGUI m_dialogText = null;
        [SerializeField] private TextMeshProUGUI m_tutorialText = null;
        [SerializeField] private Image m_portrait = null;
        [SerializeField] private Image m_portraitBG = null;
        [SerializeField] private Image m_title = null;
        [SerializeField] private GameObject m_portraitContainer = null;
        /// <summary>
        /// Seconds between reveal steps; DoUpdate can take several steps in one frame when a frame
        /// spans more than one delay.
        /// </summary>
        [SerializeField] private float m_printDelay = 0.01f;
        [SerializeField] private Animator m_animator = null;

        /// <summary>
        /// These three lists run in parallel, so entry i of the names, sprites and colours forms
        /// one portrait. Awake loops over the sprite count, so the other two lists need at least
        /// that many entries, and at least one sprite is required for the default.
        /// </summary>
        [SerializeField] private List<string> m_potraitNames = null;
        [SerializeField] private List<Sprite> m_potraitSprites = null;
        [SerializeField] private List<Color> m_potraitBGColors = null;

        /// <summary>
        /// The head of the queue is the line on screen; nodes from later Show calls wait behind it
        /// until Finish dequeues it.
        /// </summary>
        private Queue<DialogNode> m_queue = new Queue<DialogNode>();
        private bool m_disabledInput = false;
        private string m_fabricID;
        private GameObject m_target;

        private bool m_currentLineHasAudio;
        private float m_autoHideTimeout;
        private float m_nextTime;
        private TextMeshProUGUI m_content;
        /// <summary>
        /// Holds the full translated text of the current line; m_content shows its prefix up to
        /// m_cursorIdx.
        /// </summary>
        private string m_contentText = string.Empty;
        private int m_cursorIdx;
        /// <summary>
        /// Set when the cursor moved, so the label text is rebuilt only on frames where something
        /// changed.
        /// </summary>
        private bool m_dirty;
        private float m_currentPrintDelay;
        /// <summary>
        /// Becomes true only after the voice reports it has finished and the end delay has passed,
        /// and DoUpdate will not close a line before then.
        /// </summary>
        private bool m_soundIsDone;

        /// <summary>
        /// Parameter hashes are computed once so that animator calls avoid string lookups.
        /// </summary>
        private int m_animVisibleID = Animator.StringToHash("Visible");
        private int m_animInterrogationCharacterState = Animator.StringToHash("State");
        private int m_animEmotionID = Animator.StringToHash("Emotion");
        private int m_animInteractingCharacterID = Animator.StringToHash("InteractingCharacter");
        private int m_animRandomID = Animator.StringToHash("Random");

        private bool m_writeLine;

        private Dictionary<string, Sprite> m_portraitDict;

        private Dictionary<string, Color> m_portraitBGDict;

        private Coroutine m_writeCoroutine;
        private Coroutine m_waitAfterVOCoroutine;

        /// <summary>
        /// Marks the start of an inline sprite tag, which is revealed as one step rather than
        /// character by character.
        /// </summary>
        private string m_spriteTag = "<sprite=";
        /// <summary>
        /// Absolute index of the next sprite tag at or after the cursor. When none remains it holds
        /// the cursor minus 1, because IndexOf's -1 is offset by the cursor.
        /// </summary>
        private int m_spriteTagIndex = -1;


        internal delegate void FinishDialogHandler();
        internal event FinishDialogHandler OnDialogFinished;

        private bool m_isVisible;
        public bool IsVisible { get { return m_isVisible; } }

        protected override void Awake()
        {
            base.Awake();

            // Only the registered singleton instance builds the portrait tables and hides itself.
            if (Singleton<DialogUI>.Instance != this)
            {
                return;
            }

            m_portraitDict = new Dictionary<string, Sprite>();
            m_portraitBGDict = new Dictionary<string, Color>();
            for (int i = 0; i < m_potraitSprites.Count; i++)
            {
                // Dictionary.Add throws on a repeated key, so portrait names must be unique and
                // none may be empty, since the empty key is used for the default added below.
                m_portraitDict.Add(m_potraitNames[i], m_potraitSprites[i]);
                m_portraitBGDict.Add(m_potraitNames[i], m_potraitBGColors[i]);
            }

            // Default portrait name
            m_portraitDict.Add(string.Empty, m_potraitSprites[0]);
            m_portraitBGDict.Add(string.Empty, m_potraitBGColors[0]);

            // The box starts hidden, and Show activates the object again.
            gameObject.SetActive(false);
            m_isVisible = false;

            m_currentPrintDelay = m_printDelay;
        }

        public void ShowSidequest(DialogNode node)
        {
            Show(node, false, true);
        }

        public void ShowTutorial(DialogNode node)
        {
            Show(node, true, false);
        }

        /// <summary>
        /// Each call makes the box visible and queues the node, but only a node that starts an
        /// empty queue sets the layout and starts writing. The tutorial and sidequest flags of
        /// later nodes are not applied, so they keep the first node's layout.
        /// </summary>
        public void Show(DialogNode node, bool isTutorial = false, bool isSidequest = false)
        {
            gameObject.SetActive(true);
            m_isVisible = true;

            m_queue.Enqueue(node);
            // Another line is already in progress, so this node waits until Finish reaches it.
            if (m_queue.Count > 1)
            {
                return;
            }

            SetPortrait(node.speaker);

            m_tutorialText.gameObject.SetActive(isTutorial);
            m_dialogText.gameObject.SetActive(!isTutorial);
            // Tutorial lines use their own label and hide the portrait and title; sidequest lines
            // keep the dialog label but also hide the portrait and title.
            m_content = isTutorial ? m_tutorialText : m_dialogText;
            m_portraitContainer.SetActive(!isTutorial && !isSidequest);
            m_title.gameObject.SetActive(!isTutorial && !isSidequest);

            if (m_queue.Count == 1)
            {
                // Only the node that opens the queue decides whether control is paused, and Hide
                // resumes it when the queue empties.
                m_disabledInput = node.disableInput;
                if (m_disabledInput)
                {
                    SelveNexGame.ATInstance.PauseControl();
                }

                m_writeCoroutine = StartCoroutine(WriteDialogBox(m_queue.Peek()));
            }
        }

        private void SetPortrait(InterrogationActor speaker)
        {
            // An actor with no matching name leaves the previous portrait and colour in place.
            if (m_portraitDict.TryGetValue(ActorEnumToName(speaker), out Sprite portrait))
            {
                m_portrait.sprite = portrait;
            }
            if (m_portraitBGDict.TryGetValue(ActorEnumToName(speaker), out Color portraitBG))
            {
                m_portraitBG.color = portraitBG;
            }
        }

        /// <summary>
        /// Returns true if the node is anywhere in the queue, including the line on screen.
        /// </summary>
        public bool IsShowing(DialogNode node)
        {

            for (int i = 0; i < m_queue.Count; i++)
            {
                if (m_queue.Contains(node))
                {
                    return true;
                }
            }
            return false;
        }

        public bool IsShowingAnyDialog()
        {
            return m_queue.Count > 0;
        }

        /// <summary>
        /// Runs for a node that starts an empty queue: the animators react first, the start delay
        /// passes, then the text and voice begin. Revealing only starts once TimeToWrite is called,
        /// since nothing here sets m_writeLine; Finish calls it for the lines that follow.
        /// </summary>
        private IEnumerator WriteDialogBox(DialogNode line)
        {
            ActLine(line);

            yield return new WaitForSeconds(line.startDelay);

            StartTextAndVoice(line);

            m_writeCoroutine = null;
        }

        public void OnDialogVOFinished(EventNotificationType type, string eventName, object info, GameObject go)
        {
            if (type == EventNotificationType.OnFinished)
            {
                // Only OnFinished starts the end-delay wait that lets the line close.
                m_waitAfterVOCoroutine = StartCoroutine(WaitAfterVO());
            }
        }

        private IEnumerator WaitAfterVO()
        {
            yield return new WaitForSeconds(m_autoHideTimeout);

            m_soundIsDone = true;
        }

        private void ResetSoundIsDone()
        {
            // Cancels a pending end-delay wait so that it cannot mark the next line's sound as
            // done.
            if (m_waitAfterVOCoroutine != null)
            {
                StopCoroutine(m_waitAfterVOCoroutine);
                m_waitAfterVOCoroutine = null;
            }
            m_soundIsDone = false;
        }

        /// <summary>
        /// Advances the reveal cursor by one visible step. On a sprite tag it jumps past the
        /// closing '&gt;' at once: with &lt;sprite=2&gt; at index 4, the cursor goes from 4 to 14,
        /// so the whole tag appears together.
        /// </summary>
        private int GetNextCursorIndex()
        {
            if (m_cursorIdx == m_spriteTagIndex)
            {
                do
                {
                    ++m_cursorIdx;
                } while (m_cursorIdx < m_contentText.Length && m_contentText[m_cursorIdx - 1] != '>');

                GetNextSpriteTagIndex();

                return m_cursorIdx;
            }

            // A character counts as markup if it is '<', '/' or '>', or directly follows '<' or
            // '/'; those are skipped before moving one more, so from 0 the text <b>x is revealed
            // in one step. The loop stops when the next character starts a sprite tag, so the
            // cursor lands on it and the next call takes the sprite branch.
            while (m_cursorIdx < m_contentText.Length &&
                    (m_cursorIdx + 1 != m_spriteTagIndex) &&
                    (m_contentText[m_cursorIdx] == '>' ||
                    m_contentText[m_cursorIdx] == '<' ||
                    m_contentText[m_cursorIdx] == '/' ||
                    (m_cursorIdx > 0 && (m_contentText[m_cursorIdx - 1] == '/' || m_contentText[m_cursorIdx - 1] == '<'))))
            {
                ++m_cursorIdx;
            }
            ++m_cursorIdx;
            // Min keeps the later Substring call in range when the final step goes past the end.
            return Mathf.Min(m_cursorIdx, m_contentText.Length);
        }

        public override void DoUpdate()
        {
            if (m_writeLine)
            {
                // Catches up by elapsed time rather than by frames: with a 0.01 s delay and a 0.05
                // s frame, about five steps run in one update.
                while (m_nextTime <= UpdateManager.time && m_cursorIdx < m_contentText.Length)
                {
                    m_nextTime += m_currentPrintDelay;
                    m_dirty = true;
                    m_cursorIdx = GetNextCursorIndex();
                }
                if (m_dirty)
                {
                    m_content.text = m_contentText.Substring(0, m_cursorIdx);
                    m_dirty = false;
                }
                // A line closes on its own only once it is fully revealed and m_soundIsDone is
                // set.
                if (m_cursorIdx >= m_contentText.Length && m_soundIsDone)
                {
                    Finish();
                }
            }
        }

        internal void CloseAllOpenDialogs()
        {
            // Each Finish removes one node, so this loop empties the queue. Nodes in between are
            // briefly set up, and their audio is started and then stopped; the last call hides the
            // box and raises OnDialogFinished once.
            while (m_queue.Count > 0)
            {
                Finish();
            }
        }

        internal void Finish()
        {
            if (m_writeCoroutine != null)
            {
                StopCoroutine(m_writeCoroutine);
                m_writeCoroutine = null;
            }
            m_content.text = string.Empty;
            m_writeLine = false;
            // Dequeue throws on an empty queue, so Finish is only valid while a line is queued.
            DialogNode previousNode = m_queue.Dequeue();
            ResetSoundIsDone();
            if (m_currentLineHasAudio)
            {
                // Stops the voice of the removed line with that line's own ID and target, not the
                // next node's.
                Fabric.EventManager.Instance.PostEventNotify(previousNode.fabricID, EventAction.StopSound, null, previousNode.fabricTarget, OnDialogVOFinished);
                m_currentLineHasAudio = false;
            }

            bool isLastLine = m_queue.Count == 0;

            if (isLastLine)
            {
                Hide();
                if (OnDialogFinished != null)
                {
                    OnDialogFinished();
                }
            }
            else
            {
                // Sets up the next line directly, without its start delay or the animator cues
                // that WriteDialogBox gives a line that opens the queue.
                m_cursorIdx = 0;
                m_nextTime = UpdateManager.time;
                DialogNode nextNode = m_queue.Peek();
                m_autoHideTimeout = nextNode.endDelay;
                m_animator.SetBool(m_animVisibleID, true);
                SetPortrait(nextNode.speaker);
                m_currentLineHasAudio = nextNode.fabricID != string.Empty;

                if (m_currentLineHasAudio)
                {
                    Fabric.EventManager.Instance.PostEventNotify(nextNode.fabricID, EventAction.PlaySound, null, nextNode.fabricTarget, OnDialogVOFinished);
                }

                m_name.text = TranslateActorName(nextNode.speaker);

                // SetText runs after the cursor reset above, because it searches for the next
                // sprite tag starting at the cursor.
                SetText(nextNode.text);

                TimeToWrite();
            }
        }

        private void SetText(string textID)
        {
            m_contentText = TextUtils.Translate(textID, LocalizationType.Generic);
            GetNextSpriteTagIndex();
        }

        private void GetNextSpriteTagIndex()
        {
            // Searches from the cursor and converts the result back to an absolute index, so a tag
            // 3 characters past cursor 10 gives 13.
            m_spriteTagIndex = m_contentText.Substring(m_cursorIdx).IndexOf(m_spriteTag) + m_cursorIdx;
        }

        private void StartTextAndVoice(DialogNode line)
        {
            m_content.text = string.Empty;
            // The cursor is reset before SetText so that the sprite-tag search starts at the
            // beginning of the text.
            m_cursorIdx = 0;
            m_name.text = line.speaker == InterrogationActor.None ? string.Empty : TranslateActorName(line.speaker);
            SetText(line.text);
            m_target = line.fabricTarget;
            m_fabricID = line.fabricID;
            m_autoHideTimeout = line.endDelay;
            m_animator.SetBool(m_animVisibleID, true);
            // Clears a done flag or end-delay wait left from an earlier line before the new audio
            // starts.
            ResetSoundIsDone();
            // An ID equal to string.Empty marks a silent line, and no audio is posted for it.
            m_currentLineHasAudio = line.fabricID != string.Empty;
            if (m_currentLineHasAudio)
            {
                Fabric.EventManager.Instance.PostEventNotify(m_fabricID, EventAction.PlaySound, null, m_target, OnDialogVOFinished);
            }
        }

        /// <summary>
        /// Sets the scene's animator parameters. The speaker gets a random variant, the actor it
        /// faces, its emotion and the Speaking state; a listener animator, if any, faces the
        /// speaker and gets Listening. Listed bystanders go back to Idle. The two warnings only
        /// log, and their values are still applied.
        /// </summary>
        private void ActLine(DialogNode line)
        {
            if (line.animator)
            {
                SetNewRandom(line.animator);
                if (line.speakingTowardAnimator)
                {
                    SetNewRandom(line.speakingTowardAnimator);
                    SetCharInteractingWith(line.speakingTowardAnimator, line.speaker);
                    line.speakingTowardAnimator.SetInteger(m_animInterrogationCharacterState, (int)InterrogationCharacterState.Listening);
                }
                if (line.speakingToward == InterrogationActor.None)
                {
                    Debug.LogWarning("We do not have a character to speak toward so we default to Other");
                }
                if (line.animEmotion == InterrogationEmotion.None)
                {
                    Debug.LogWarning("We do not have a emotion to show for : " + line.speaker + " defaulting to None");
                }
                SetCharInteractingWith(line.animator, line.speakingToward);
                SetEmotion(line.animator, line.animEmotion);
                line.animator.SetInteger(m_animInterrogationCharacterState, (int)InterrogationCharacterState.Speaking);
            }

            // This list is read even when there is no speaker animator, so it must not be null.
            if (line.animatorsToMakeIdle.Count > 0)
            {
                for (int i = 0; i < line.animatorsToMakeIdle.Count; i++)
                {
                    SetNewRandom(line.animatorsToMakeIdle[i]);
                    line.animatorsToMakeIdle[i].SetInteger(m_animInterrogationCharacterState, (int)InterrogationCharacterState.Idle);
                }
            }
        }

        public void SetEmotion(Animator animator, InterrogationEmotion animEmotion)
        {
            animator.SetInteger(m_animEmotionID, (int)animEmotion);
        }

        /// <summary>
        /// Maps an actor to the InteractingCharacter value: either Finn variant gives 1, either
        /// Jake variant gives 2, and any other actor, None included, gives 3.
        /// </summary>
        private void SetCharInteractingWith(Animator animator, InterrogationActor interrogationActor)
        {
            int id;

            if (interrogationActor == InterrogationActor.DetectiveFinn || interrogationActor == InterrogationActor.Finn)
            {
                id = 1;
            }
            else if (interrogationActor == InterrogationActor.DetectiveJake || interrogationActor == InterrogationActor.Jake)
            {
                id = 2;
            }
            else
            {
                id = 3;//Person
            }

            animator.SetInteger(m_animInteractingCharacterID, id);
        }

        /// <summary>
        /// Resets the timer so that the first reveal step happens on the next DoUpdate.
        /// </summary>
        public void TimeToWrite()
        {
            m_nextTime = UpdateManager.time;
            m_writeLine = true;
        }

        /// <summary>
        /// Resumes control only if the node that opened the queue paused it, stops a pending write
        /// and end-delay wait, and plays the hide animation; the GameObject itself stays active.
        /// </summary>
        private void Hide()
        {
            if (m_disabledInput)
            {
                SelveNexGame.ATInstance.ResumeControl();
            }

            if (m_writeCoroutine != null)
            {
                StopCoroutine(m_writeCoroutine);
                m_writeCoroutine = null;
            }
            ResetSoundIsDone();
            m_isVisible = false;
            m_animator.SetBool(m_animVisibleID, false);
        }

        /// <summary>
        /// Produces the key used for portraits and names: three actors get spaced names, so
        /// Ice_King becomes "Ice King", and all others use the plain enum name.
        /// </summary>
        private string ActorEnumToName(InterrogationActor actor)
        {
            if (actor == InterrogationActor.Ice_King)
            {
                return "Ice King";
            }
            else if (actor == InterrogationActor.DetectiveFinn)
            {
                return "Detective Finn";
            }
            else if (actor == InterrogationActor.DetectiveJake)
            {
                return "Detective Jake";
            }
            else
            {
                return actor.ToString();
            }
        }

        private string TranslateActorName(InterrogationActor actor)
        {
            string name = ActorEnumToName(actor);

            // Mapped names are localized through their key, while unmapped names are shown as the
            // raw string.
            if (m_characterNameToDubName.TryGetValue(name, out string voName))
            {
                return TextUtils.Translate(voName, LocalizationType.Generic);
            }
            return name;
        }


        public void SetNewRandom(Animator randAnimator)
        {
            // The integer Random.Range excludes its upper bound, so the Random parameter gets a
            // value from 0 to 9.
            randAnimator.SetInteger(m_animRandomID, UnityEngine.Random.Range(0, 10));
        }

        /// <summary>
        /// Sets both main animators and every NPC animator to Idle, each with a new random variant.
        /// </summary>
        public void SetAllIdle(Animator finnAnimator, Animator jakeAnimator, Animator[] npcAnimator)
        {
            SetNewRandom(finnAnimator);
            SetNewRandom(jakeAnimator);
            finnAnimator.SetInteger(m_animInterrogationCharacterState, (int)InterrogationCharacterState.Idle);
            jakeAnimator.SetInteger(m_animInterrogationCharacterState, (int)InterrogationCharacterState.Idle);
            for (int i = 0; i < npcAnimator.Length; i++)
            {
                SetNewRandom(npcAnimator[i]);
                npcAnimator[i].SetInteger(m_animInterrogationCharacterState, (int)InterrogationCharacterState.Idle);
            }
        }
        /// <summary>
        /// Works like SetAllIdle but puts every animator into the intro state.
        /// </summary>
        public void SetAllintro(Animator finnAnimator, Animator jakeAnimator, Animator[] npcAnimator)
        {
            SetNewRandom(finnAnimator);
            SetNewRandom(jakeAnimator);
            finnAnimator.SetInteger(m_animInterrogationCharacterState, (int)InterrogationCharacterState.intro);
            jakeAnimator.SetInteger(m_animInterrogationCharacterState, (int)InterrogationCharacterState.intro);
            for (int i = 0; i < npcAnimator.Length; i++)
            {
                SetNewRandom(npcAnimator[i]);
                npcAnimator[i].SetInteger(m_animInterrogationCharacterState, (int)InterrogationCharacterState.intro);
            }
        }

        /// <summary>
        /// Unlike the idle and intro helpers, this draws no new random value; every animator gets
        /// End plus the same Winning or Lossing emotion.
        /// </summary>
        public void SetEndAnimation(Animator finnAnimator, Animator jakeAnimator, Animator[] npcAnimator, bool isWinning)
        {
            finnAnimator.SetInteger(m_animInterrogationCharacterState, (int)InterrogationCharacterState.End);
            jakeAnimator.SetInteger(m_animInterrogationCharacterState, (int)InterrogationCharacterState.End);
            foreach (Animator npc in npcAnimator)
            {
                npc.SetInteger(m_animInterrogationCharacterState, (int)InterrogationCharacterState.End);
            }

            if (isWinning)
            {
                finnAnimator.SetInteger(m_animEmotionID, (int)InterrogationEmotion.Winning);
                jakeAnimator.SetInteger(m_animEmotionID, (int)InterrogationEmotion.Winning);
                foreach (Animator npc in npcAnimator)
                {
                    npc.SetInteger(m_animEmotionID, (int)InterrogationEmotion.Winning);
                }
            }
            else
            {
                finnAnimator.SetInteger(m_animEmotionID, (int)InterrogationEmotion.Lossing);
                jakeAnimator.SetInteger(m_animEmotionID, (int)InterrogationEmotion.Lossing);
                foreach (Animator npc in npcAnimator)
                {
                    npc.SetInteger(m_animEmotionID, (int)InterrogationEmotion.Lossing);
                }
            }
        }
    }
}
