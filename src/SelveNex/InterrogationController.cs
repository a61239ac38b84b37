/*
 * Runs a dialogue-driven interrogation minigame as a state machine. The public StartInterrogation
 * builds the HUD, room, actors and music, and when an Interrogation transition ends the dialog is
 * loaded and an intro plays. Dialog lines wait in a shared queue, m_dialogNodes, which
 * ShowNextDialogLine consumes one at a time; OnDialogFinished, raised by DialogUI, either shows
 * the next line or changes state. In ChoosingAction a confirm press stops the wheel, and
 * OnWheelStopped scores the pick against tier thresholds and health, then refills the queue with
 * reaction lines. When the Ending queue drains, a result screen leads to exit or, after a loss, to
 * a restart that resets the counters and replays the intro.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.Serialization;

using Fabric;

using Google2u;

namespace Sellaren.SelveNex
{
  public class InterrogationController : StateMachine
  {
    /// <summary>
    /// Starting wheel speed handed to the HUD; Awake keeps a copy in m_startRoationSpeed so a
    /// restart can put it back.
    /// </summary>
    [SerializeField, Header("Dial")]
    private float m_rotationSpeed;
    
    [SerializeField]
    private float m_rotationSpeedDelta;

    /// <summary>
    /// Health at the start of each tier. Wrong answers subtract from it, and reaching zero or below
    /// ends the run as a loss.
    /// </summary>
    [SerializeField, Header("Interrogation Rules")]
    private int m_health;

    /// <summary>
    /// Awake starts in Idle; a run then cycles through ShowingDialog, ChoosingAction and Ending.
    /// </summary>
    public enum States
    {
      Idle,
      ChoosingAction,
      ShowingDialog,
      Ending,
      Intro,
    }

    // Useful objects
    private GameObject m_jakeTable;
    private Animator m_jakeAnimator;
    private Animator m_finnAnimator;
    private Animator[] m_npcAnimator;

    /// <summary>
    /// Index into the per-tier arrays. It rises when a tier is passed and equals
    /// m_successCountForNextTier.Length only at the moment the run is won.
    /// </summary>
    private int m_currentTier = 0;
    /// <summary>
    /// Correct answers within the current tier, reset to zero whenever a tier is passed.
    /// </summary>
    private int m_successCount = 0;

    /// <summary>
    /// Trigger lists fired through EventManager: m_onStart once the dialog is loaded, m_onWin or
    /// m_onLose on exit.
    /// </summary>
    [SerializeField, HideInInspector]
    public List<TriggerEvent> m_onStart = new List<TriggerEvent>();
    [SerializeField, HideInInspector]
    public List<TriggerEvent> m_onWin = new List<TriggerEvent>();
    [SerializeField, HideInInspector]
    public List<TriggerEvent> m_onLose = new List<TriggerEvent>();
    [SerializeField]
    private bool m_fadeInToGame = true;

    
    /// <summary>
    /// Correct answers needed to leave each tier; its length is the number of tiers.
    /// </summary>
    [SerializeField]
    private int[] m_successCountForNextTier;

    /// <summary>
    /// Health lost per wrong answer, indexed by the current tier. Picking the same character twice
    /// always takes entry 0.
    /// </summary>
    [SerializeField]
    private int[] m_damageOnFailPerTier;

    /// <summary>
    /// Wheel velocity added per wrong answer, indexed like m_damageOnFailPerTier.
    /// </summary>
    [SerializeField]
    private float[] m_rotationSpeedIncreaseOnFailPerTier;

    /// <summary>
    /// Velocity added on reaching a new tier, read at the new tier minus one, so reaching tier 1
    /// uses entry 0.
    /// </summary>
    [SerializeField]
    private float[] m_rotationSpeedIncreasePerNewTier;

    [FormerlySerializedAs("m_FinnStartEmotion"), SerializeField, Header("Acting")]
    private InterrogationEmotion m_finnStartEmotion;

    [FormerlySerializedAs("m_JakeStartEmotion"), SerializeField]
    private InterrogationEmotion m_jakeStartEmotion;

    /// <summary>
    /// One emotion per NPC, matched by index to m_interrogationInfo.npcs; ShowIntro reads an entry
    /// for every NPC.
    /// </summary>
    [FormerlySerializedAs("m_NPCStartEmotion"), SerializeField]
    private InterrogationEmotion[] m_npcsStartEmotion;

    // Not pretty, but will do for now...
    [SerializeField]
    private InterrogationRoom m_room;

    [SerializeField]
    private InterrogationHUD m_interrogationHUDPrefab;

    [SerializeField]
    private GameObject m_jakeTablePrefab;

    /// <summary>
    /// When set, a loss skips the camera fade-out and teardown waits for a prioritised transition
    /// callback.
    /// </summary>
    [SerializeField]
    private bool m_failureResultsInBattle;

    private int m_startHealth;

    private float m_startRoationSpeed;

    // Game Object References
    private SelveNexGame m_game;
    private ATCameraController m_cameraController;
    private InterrogationDialog m_dialog;
    private InterrogationInfo m_interrogationInfo;
    private Transform m_roomAnchor;
    private List<InterrogationNode> m_dialogNodes;
    private bool m_hasPlayerWon = false;
    /// <summary>
    /// Fabric event id of the interrogation music; if the info names no music it keeps its earlier
    /// value.
    /// </summary>
    private int m_musicEventID;
    /// <summary>
    /// Track that was playing before the interrogation, restored by the teardown.
    /// </summary>
    private int m_previousMusicEventID;

    // Don't want a character to repeat themselves
    private InterrogationActor m_lastCharacterToSpeak;
    /// <summary>
    /// Detective picked on the previous wheel stop; picking the same one again counts as a repeat.
    /// </summary>
    private InterrogationActor m_lastCharacterUsed;

    private InterrogationHUD m_interrogationHUD;
    private InterrogationWheel m_interrogationWheel;

    protected override void Awake()
    {
      base.Awake();

      InitializeStates<States>();

      currentState = States.Idle;

      m_startRoationSpeed = m_rotationSpeed;

      m_startHealth = m_health;

      m_game = SelveNexGame.ATInstance;

      // Don't call update unless in a cut scene
      enabled = false;

      // For Debugging...
      InterrogationText text = InterrogationText.Instance;
    }

    public override void DoUpdate()
    {
      SMUpdate();
    }

    /// <summary>
    /// Handler subscribed by the public StartInterrogation. It ignores other transition types and
    /// unsubscribes itself, so it runs once per interrogation, then loads the dialog, fires the
    /// start triggers and launches ShowIntro.
    /// </summary>
    private void OnTransitionEnd(TransitionController.TransitionType transitionType)
    {
      if (transitionType == TransitionController.TransitionType.Interrogation)
      {
        TransitionController.Instance.OnTransitionEnd -= OnTransitionEnd;

        LoadAndShowDialog();

        EventManager.Instance.CallTriggers(0f, m_onStart, null, gameObject);

        SelveNexGame.ATInstance.SetGameState(InGameState.Interrogation);

        m_interrogationHUD.StartInterrogation(m_rotationSpeed);
        m_game.party.StartInterrogation(m_room);

        m_jakeTable.SetActive(true);

        StartCoroutine(ShowIntro());
      }
    }

    /// <summary>
    /// Builds the scene and takes over the music, then subscribes to DialogUI and raises the
    /// Interrogation transition end. The npcs and npcIds arrays are read in parallel, and npcIds[0]
    /// positions the table, so at least one NPC is needed.
    /// </summary>
    private void StartInterrogation()
    {
      m_interrogationHUD = Instantiate<InterrogationHUD>(m_interrogationHUDPrefab, gameObject.transform);
      m_interrogationWheel = m_interrogationHUD.GetWheel();

      enabled = true;

      m_cameraController = ATCameraController.ATInstance;

      m_npcAnimator = new Animator[m_interrogationInfo.npcs.Length];
      for (int i = 0; i < m_interrogationInfo.npcs.Length; ++i)
      {
        m_interrogationInfo.npcs[i].GetComponent<ATAIController>().StartInterrogationState(m_room.npcAnchors[i]);
        m_npcAnimator[i] = m_interrogationInfo.npcs[i].GetComponent<Animator>();
      }

      m_room.gameObject.SetActive(true);
      
      m_jakeTable = Instantiate(m_jakeTablePrefab, m_room.jakeAnchor.position, m_room.jakeAnchor.rotation);
      m_jakeTable.transform.position = m_room.jakeAnchor.position;
      m_jakeTable.transform.rotation = m_room.jakeAnchor.rotation;

      m_finnAnimator = m_game.party.finn.GetComponent<Animator>();
      m_jakeAnimator = m_jakeTable.GetComponent<Animator>();

      if (!string.IsNullOrEmpty(m_interrogationInfo.interrogationMusic))
      {
        m_musicEventID = Fabric.EventManager.GetIDFromEventName(m_interrogationInfo.interrogationMusic);
      }

      MusicSystemController musicController = MusicSystemController.Instance;
      // Saved so ExitInterrogationTransitionCallback can resume it.
      m_previousMusicEventID = musicController.CurrentMusicEvent;

      musicController.StopMusicEvent(m_previousMusicEventID);
      musicController.PlayMusicEvent(m_musicEventID);

      DialogUI.Instance.OnDialogFinished += OnDialogFinished;

      currentState = States.ShowingDialog;

      m_room.SetTable(m_interrogationInfo.npcIds[0], InterrogationActor.Other, 0, 0);

      TransitionController.Instance.RaiseEvent(TransitionController.TransitionEventType.TransitionEnd, TransitionController.TransitionType.Interrogation);
    }

    /// <summary>
    /// Subscribes before calling the private setup, so the handler is already in place when the
    /// setup raises the Interrogation transition end.
    /// </summary>
    public void StartInterrogation(InterrogationInfo info, Transform anchor)
    {
      m_interrogationInfo = info;

      TransitionController.Instance.OnTransitionEnd += OnTransitionEnd;

      StartInterrogation();
    }

    /// <summary>
    /// Creates a new dialog asset on each call, so a restart begins again at tier 0 with the
    /// opening lines.
    /// </summary>
    private void LoadAndShowDialog()
    {
      m_dialog = ScriptableObject.CreateInstance<InterrogationDialog>();
      m_dialog.Load(m_interrogationInfo.interrogationID);
      m_dialog.SetCurrentTier(0);

      m_dialogNodes = m_dialog.GetDialog(InterrogationLineType.None, InterrogationLineType.None, true, false);
    }

    /// <summary>
    /// Runs once the Ending queue is empty. The restart handler is hooked only after a loss, so a
    /// win can only go on to exit.
    /// </summary>
    private void EndInterrogation()
    {
      MusicSystemController musicController = MusicSystemController.Instance;
      musicController.StopMusicEvent(m_musicEventID);

      DialogUI.Instance.SetEndAnimation( m_finnAnimator, m_jakeAnimator, m_npcAnimator, m_hasPlayerWon);
      InterrogationResult result = InterrogationResult.Instance;
      result.StartResultScreen(m_room.GetResultTitle(), m_room.GetReward(m_hasPlayerWon), m_hasPlayerWon);
      result.OnFinished += EndingfadeOut;

      if (!m_hasPlayerWon)
      {
        result.OnRestart += RestartCurrentInterrogation;
      }
    }

    /// <summary>
    /// Unhooks both result handlers first; in C# removing a handler that was never added has no
    /// effect. A loss that leads to battle exits at once, and any other outcome exits after the
    /// camera fade-out.
    /// </summary>
    private void EndingfadeOut()
    {
      InterrogationResult.Instance.OnFinished -= EndingfadeOut;
      InterrogationResult.Instance.OnRestart -= RestartCurrentInterrogation;

      if (!m_hasPlayerWon && m_failureResultsInBattle)
      {
        ExitInterrogation();
      }
      else
      {
        m_cameraController.OnFadedOut += ExitInterrogation;
        StartCoroutine(m_cameraController.FadeOut());
      }
    }

    /// <summary>
    /// Undoes the setup from StartInterrogation and restores the previous music. StopAllCoroutines
    /// runs before the fade-in is started, so the fade-in is not cut off.
    /// </summary>
    public void ExitInterrogationTransitionCallback()
    {
      TransitionController.Instance.DeregisterPrioritisedCallback(ExitInterrogationTransitionCallback);
      m_interrogationHUD.EndInterrogation();

      m_game.EndInterrogation();

      m_cameraController.EndInterrogation();

      Destroy(m_jakeTable);

      DialogUI.Instance.OnDialogFinished -= OnDialogFinished;

      m_room.gameObject.SetActive(false);
      StopAllCoroutines();
      enabled = false;

      MusicSystemController.Instance.StopMusicEvent(m_musicEventID);
      MusicSystemController.Instance.PlayMusicEvent(m_previousMusicEventID);

      for (int i = 0; i < m_interrogationInfo.npcIds.Length; ++i)
      {
        // If Colonel Candycorn is among the NPCs, the outcome is saved into player progress
        // straight away.
        if (m_interrogationInfo.npcIds[i] == InterrogationActor.ColonelCandycorn)
        {
          SelveNexGame.ATInstance.playerProgress.ckBananaGuardsAreFriendly = m_hasPlayerWon;
          SelveNexGame.ATInstance.playerProgress.Save(null);
        }
        m_interrogationInfo.npcs[i].GetComponent<ATAIController>().EndInterrogationState();
      }

      m_room.Outro();

      // Fades in only when no transition is in progress and m_fadeInToGame is set.
      if (!TransitionController.Instance.transitioning && m_fadeInToGame)
      {
        StartCoroutine(m_cameraController.FadeIn());
      }

      Destroy(m_interrogationHUD.gameObject);
      m_interrogationHUD = null;
      ATCameraController.ATInstance.ResetCameraLens();
    }

    /// <summary>
    /// On a loss that leads to battle, teardown is queued as a transition callback with priority
    /// 1000 instead of running now. The win or lose triggers fire in this call either way, so on
    /// that path they come before the teardown.
    /// </summary>
    private void ExitInterrogation()
    {
      if (!m_hasPlayerWon && m_failureResultsInBattle)
      {
        TransitionController.Instance.RegisterPrioritisedCallback(1000u, ExitInterrogationTransitionCallback, true);
      }
      else
      {
        ExitInterrogationTransitionCallback();
      }

      EventManager.Instance.CallTriggers(0f, m_hasPlayerWon ? m_onWin : m_onLose, null, gameObject);
    }

    /// <summary>
    /// Pops the head of the queue and fills in the node's sound target, animators and listener
    /// before handing it to DialogUI. Does nothing on an empty queue.
    /// </summary>
    private void ShowNextDialogLine()
    {
      if (m_dialogNodes.Count > 0)
      {
        DialogNode node = m_dialogNodes[0].dialog;

        if (node.speaker == InterrogationActor.Finn)
        {
          node.fabricTarget = m_game.party.finn.gameObject;
          node.animator = m_finnAnimator;

          // The node records the previous speaker, and this speaker becomes the new last speaker;
          // LastSpoken below resolves against the recorded value.
          node.lastCharacterToSpeak = m_lastCharacterToSpeak;
          m_lastCharacterToSpeak = InterrogationActor.Finn;
        }
        else if (node.speaker == InterrogationActor.Jake)
        {
          node.fabricTarget = m_jakeTable;
          node.animator = m_jakeAnimator;

          node.lastCharacterToSpeak = m_lastCharacterToSpeak;
          m_lastCharacterToSpeak = InterrogationActor.Jake;
        }
        else if (node.speaker != InterrogationActor.None)
        {
          // A speaker missing from npcIds gets no target and leaves m_lastCharacterToSpeak
          // unchanged.
          for (int i = 0; i < m_interrogationInfo.npcs.Length; ++i)
          {
            if (node.speaker == m_interrogationInfo.npcIds[i])
            {
              node.fabricTarget = m_interrogationInfo.npcs[i].gameObject;
              node.animator = m_npcAnimator[i];

              node.lastCharacterToSpeak = m_lastCharacterToSpeak;
              m_lastCharacterToSpeak = m_interrogationInfo.npcIds[i];
            }
          }
        }

        if (node.speaker != InterrogationActor.None)
        {
          if (node.speakingToward == InterrogationActor.Finn)
          {
            node.speakingTowardAnimator = m_finnAnimator;

          }
          else if (node.speakingToward == InterrogationActor.Jake)
          {
            node.speakingTowardAnimator = m_jakeAnimator;
          }
          else if (node.speakingToward == InterrogationActor.LastSpoken)
          {
            // Example: Jake speaks, then an NPC line aimed at LastSpoken gets speakingToward set
            // to Jake and uses Jake's animator.
            node.speakingToward = node.lastCharacterToSpeak;

            if (node.speakingToward == InterrogationActor.Finn)
            {
              node.speakingTowardAnimator = m_finnAnimator;
            }
            else if (node.speakingToward == InterrogationActor.Jake)
            {
              node.speakingTowardAnimator = m_jakeAnimator;
            }
            else
            {
              for (int i = 0; i < m_interrogationInfo.npcIds.Length; ++i)
              {
                if (node.speakingToward == m_interrogationInfo.npcIds[i])
                {
                  node.speakingTowardAnimator = m_npcAnimator[i];
                }
              }
            }
          }
          else
          {
            // Must be an NPC, let's go finding!
            for (int i = 0; i < m_interrogationInfo.npcIds.Length; ++i)
            {
              if (node.speakingToward == m_interrogationInfo.npcIds[i])
              {
                node.speakingTowardAnimator = m_npcAnimator[i];
              }
            }
          }
          
          // Every animator belonging to neither the speaker nor the listener is queued to go idle.
          if (node.speakingToward != InterrogationActor.Jake && node.speaker != InterrogationActor.Jake)
          {
            node.animatorsToMakeIdle.Add(m_jakeAnimator);
          }

          if (node.speakingToward != InterrogationActor.Finn && node.speaker != InterrogationActor.Finn)
          {
            node.animatorsToMakeIdle.Add(m_finnAnimator);
          }

          for (int i = 0; i < m_interrogationInfo.npcIds.Length; ++i)
          {
            if (node.speaker != m_interrogationInfo.npcIds[i] && node.speakingToward != m_interrogationInfo.npcIds[i])
            {
              node.animatorsToMakeIdle.Add(m_npcAnimator[i]);
            }
          }

          // Detective
          if (node.speaker == InterrogationActor.Jake)
          {
            // Renamed only after all lookups, which compare against plain Finn and Jake; SetTable
            // below receives the Detective value.
            node.speaker = InterrogationActor.DetectiveJake;
          }
          else if (node.speaker == InterrogationActor.Finn)
          {
            node.speaker = InterrogationActor.DetectiveFinn;
          }

          DialogUI.Instance.Show(node, false, false);

          m_room.playVFX(node);
          // Emotion is read from the queue head before RemoveAt drops it.
          m_room.PlayEmotion(m_dialogNodes[0].emotion);

          m_dialogNodes.RemoveAt(0);

          m_room.SetTable(node.speaker, node.speakingToward, node.specialCamera, node.specialLightSetup );
        }
        else
        {
          // A line with no speaker carries only effects, so no dialog box opens and
          // OnDialogFinished is called directly. A run of such lines recurses through it until a
          // spoken line appears or the queue empties.
          m_room.PlayEmotion(m_dialogNodes[0].emotion);
          m_room.playVFX(node);

          // Special case SFX line
          m_dialogNodes.RemoveAt(0);

          m_room.SetTable(node.speaker, node.speakingToward, node.specialCamera, node.specialLightSetup );

          OnDialogFinished();
        }
      }
    }

    private void ClearCharacterGreyOut()
    {
      m_interrogationWheel.ClearCharacterImages();
    }

    /// <summary>
    /// Shades the detective who was picked last turn: Finn passes (true, false) and Jake passes
    /// (false, true). Any other value leaves both images clear.
    /// </summary>
    private void GreyOutOutOfTurnCharacter()
    {
      ClearCharacterGreyOut();

      if (m_lastCharacterUsed == InterrogationActor.Finn)
      {
        m_interrogationWheel.ShadeImages(true, false);
      }
      else if (m_lastCharacterUsed == InterrogationActor.Jake)
      {
        m_interrogationWheel.ShadeImages(false, true);
      }
    }

    /// <summary>
    /// Called by DialogUI after each line and directly for effect-only lines. If lines remain, the
    /// next one is shown. An empty queue opens the wheel in ShowingDialog or the result screen in
    /// Ending; in any other state nothing happens.
    /// </summary>
    private void OnDialogFinished()
    {
      if (m_dialogNodes.Count > 0)
      {
        ShowNextDialogLine();
      }
      else if ((States)currentState == States.ShowingDialog)
      {
        GreyOutOutOfTurnCharacter();
        currentState = States.ChoosingAction;
      }
      else if ((States)currentState == States.Ending)
      {
        ClearCharacterGreyOut();
        EndInterrogation();
      }
    }

    /// <summary>
    /// Restart uses it with true: after the camera fade it reloads the dialog and fires the start
    /// triggers again.
    /// </summary>
    private IEnumerator FadeOut(bool startInterrogation)
    {
      yield return m_cameraController.FadeOut();

      if (startInterrogation)
      {
        LoadAndShowDialog();

        EventManager.Instance.CallTriggers(0f, m_onStart, null, gameObject);
      }
      else
      {
        EndInterrogation();
      }
    }

    /// <summary>
    /// Polls once a frame until every NPC animator and Finn's animator have a runtime controller;
    /// Jake's is not checked. With a fadeTime of 2, Finn's and Jake's emotions are set after 0.5 s,
    /// the NPCs' after another 2 s, and the first line follows.
    /// </summary>
    private IEnumerator ShowIntro()
    {
      bool notLoadedAnimators = true;
      while (notLoadedAnimators)
      {
        yield return null;
        notLoadedAnimators = false;
        for (int i = 0; i < m_npcAnimator.Length; ++i)
        {
          if (m_npcAnimator[i].runtimeAnimatorController == null)
          {
            notLoadedAnimators = true;
            break;
          }
        }

        if (!notLoadedAnimators && m_finnAnimator.runtimeAnimatorController == null)
        {
          notLoadedAnimators = true;
        }
      }

      StartCoroutine(m_cameraController.FadeIn());

      m_room.Intro();

      // Quarter time is pretty good
      yield return new WaitForSeconds(m_room.fadeTime / 4f);

      DialogUI.Instance.SetAllIdle(m_finnAnimator, m_jakeAnimator, m_npcAnimator);

      DialogUI.Instance.SetEmotion(m_finnAnimator, m_finnStartEmotion);
      DialogUI.Instance.SetEmotion(m_jakeAnimator, m_jakeStartEmotion);

      yield return new WaitForSeconds(m_room.fadeTime);

      for (int i = 0; i < m_npcAnimator.Length; ++i)
      {
        DialogUI.Instance.SetEmotion(m_npcAnimator[i], m_npcsStartEmotion[i]);
      }

      ShowNextDialogLine();
    }

    /// <summary>
    /// Health may go negative; callers end the run when it is zero or below.
    /// </summary>
    private void RecieveDamage(int damage, float speedIncrease)
    {
      m_health -= damage;

      IncreaseWheelSpeed(speedIncrease);
    }

    private void IncreaseWheelSpeed(float speedIncrease)
    {
      m_interrogationWheel.AddVelocity(speedIncrease);
    }

    /// <summary>
    /// Only records the outcome and switches state. Ending_EnterState appends the end lines behind
    /// any reaction lines already queued.
    /// </summary>
    private void StartEndSequence(bool hasWon)
    {
      m_hasPlayerWon = hasWon;

      currentState = States.Ending;
    }

    /// <summary>
    /// Scores one wheel pick. Example: with thresholds {2, 3}, two correct picks move tier 0 to
    /// tier 1 and restore health. Three more make m_currentTier equal 2, the array length, which
    /// ends the run.
    /// </summary>
    private void OnWheelStopped()
    {
      m_interrogationWheel.StopAndHighLight();

      bool shouldEnd = false;
      bool hasIncreasedTier = false;

      // Did they pick the same character?
      if (m_lastCharacterUsed == m_interrogationWheel.GetSelectedCharacter())
      {
        // A repeat always uses the tier-0 damage and speed entries, whatever the current tier.
        RecieveDamage(m_damageOnFailPerTier[0], m_rotationSpeedIncreaseOnFailPerTier[0]);

        InterrogationLineType emotionType = (m_lastCharacterUsed == InterrogationActor.Finn) ? InterrogationLineType.RepeatFinn : InterrogationLineType.RepeatJake;

        m_dialogNodes = m_dialog.GetDialog(emotionType, InterrogationLineType.RepeatNPC, false, false);
        shouldEnd = m_health <= 0;
      }
      else
      {
        // They didn't pick the same character so let's fight!
        bool correctAnswer = (m_interrogationWheel.GetSelectedAnswer() == m_dialog.GetExpectedAnswer());

        bool isCorrect = false;
        InterrogationLineType answerType = m_interrogationWheel.GetSelectedAnswer() == InterrogationAnswer.GoodCop ? InterrogationLineType.GoodCopFinn : InterrogationLineType.BadCopFinn;
        InterrogationLineType reaction = correctAnswer ? InterrogationLineType.CorrectReply : InterrogationLineType.WrongReply;

        if (correctAnswer)
        {
          ++m_successCount;

          if (m_successCountForNextTier[m_currentTier] <= m_successCount)
          {
            m_successCount = 0;
            ++m_currentTier;

            // Check if we've completed all the tiers
            if (m_currentTier == m_successCountForNextTier.Length)
            {
              // Final tier passed: no reaction line or tier flag is queued, and the win is decided
              // below by m_health > 0.
              isCorrect = false;
              hasIncreasedTier = false;
              shouldEnd = true;
              reaction = InterrogationLineType.None;
            }
            else
            {
              IncreaseWheelSpeed(m_rotationSpeedIncreasePerNewTier[m_currentTier - 1]);
              isCorrect = true;
              hasIncreasedTier = true;
            }
          }
        }
        else
        {
          // A wrong answer does not reset m_successCount, so earlier correct answers still count
          // toward the tier.
          RecieveDamage(m_damageOnFailPerTier[m_currentTier], m_rotationSpeedIncreaseOnFailPerTier[m_currentTier]);
          isCorrect = false;
          shouldEnd = m_health <= 0;
        }

        // OOOOO shit, done some hard-coding!
        if (m_interrogationWheel.GetSelectedCharacter() == InterrogationActor.Jake)
        {
          // Takes the enum value that follows the Finn variant as the matching Jake line type.
          ++answerType;
        }

        // Dialog
        m_dialogNodes = m_dialog.GetDialog(answerType, reaction, isCorrect, hasIncreasedTier);
      }

      if (shouldEnd)
      {
        StartEndSequence(m_health > 0);
      }
      else if (hasIncreasedTier)
      {
        // Passing a tier restores full health.
        m_health = m_startHealth;
      }

      // Safety check for end game
      if ((States)currentState != States.Ending)
      {
        // Leaves Ending untouched so the queued end lines lead to the result screen and not to the
        // wheel.
        currentState = States.ShowingDialog;
      }
      // Set only after scoring, so the repeat check above compares against the previous pick.
      m_lastCharacterUsed = m_interrogationWheel.GetSelectedCharacter();

      ShowNextDialogLine();
    }

    /// <summary>
    /// Both coroutines run side by side. FadeOut fades the camera and reloads the dialog, while
    /// FadeRestart waits 3 s, resets the run and replays the intro.
    /// </summary>
    private void RestartCurrentInterrogation()
    {
      StartCoroutine(FadeOut(true));

      StartCoroutine(FadeRestart());
    }

    private IEnumerator FadeRestart()
    {
      yield return new WaitForSeconds(3f);

      // reset health and actions allowed
      m_currentTier = 0;
      m_successCount = 0;
      m_health = m_startHealth;

      m_rotationSpeed = m_startRoationSpeed;

      m_hasPlayerWon = false;

      InterrogationResult interrogationResult = InterrogationResult.Instance;
      interrogationResult.OnFinished -= EndingfadeOut;
      interrogationResult.OnRestart -= RestartCurrentInterrogation;

      m_interrogationHUD.StartInterrogation(m_rotationSpeed);

      // Other can never match a wheel pick, so the first pick after a restart is never a repeat.
      m_lastCharacterUsed = InterrogationActor.Other;

      m_interrogationHUD.GetWheel().ClearCharacterImages();

      MusicSystemController musicController = MusicSystemController.Instance;
      if (!string.IsNullOrEmpty(m_interrogationInfo.interrogationMusic))
      {
        m_musicEventID = Fabric.EventManager.GetIDFromEventName(m_interrogationInfo.interrogationMusic);
      }

      // The interrogation music is playing again by now, so the track from before the
      // interrogation stays saved as it was.
      musicController.StopMusicEvent(musicController.CurrentMusicEvent);
      musicController.PlayMusicEvent(m_musicEventID);

      // ShowingDialog makes OnDialogFinished open the wheel once the intro lines are done.
      currentState = States.ShowingDialog;

      m_room.SetTable(m_interrogationInfo.npcIds[0], InterrogationActor.Other, 0, 0);

      DialogUI.Instance.SetAllintro(m_finnAnimator, m_jakeAnimator, m_npcAnimator);

      yield return new WaitForSeconds(1f);

      StartCoroutine(ShowIntro());
    }

    /// <summary>
    /// Entering a choice turns the table back to the first NPC, idles every actor and brings the
    /// wheel in.
    /// </summary>
    private void ChoosingAction_EnterState()
    {
      m_room.SetTable(m_interrogationInfo.npcIds[0], InterrogationActor.Other, 0, 0);
      DialogUI.Instance.SetAllIdle(m_finnAnimator, m_jakeAnimator, m_npcAnimator);
      m_interrogationHUD.MoveWheel();
    }

    /// <summary>
    /// Each update while choosing, a confirm press resolves the wheel.
    /// </summary>
    private void ChoosingAction_Update()
    {
      if( m_game.atInputManager.confirmWasPressed )
      {
        OnWheelStopped();
      }
    }

    /// <summary>
    /// Appends rather than replaces, so reaction lines queued by OnWheelStopped play before the end
    /// lines.
    /// </summary>
    private void Ending_EnterState()
    {
      List<InterrogationNode> nodes = m_dialog.GetEndDialog(m_hasPlayerWon);
      for (int i = 0; i < nodes.Count; ++i)
      {
        m_dialogNodes.Add(nodes[i]);
      }
    }
  }
}
