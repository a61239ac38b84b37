/*
 * Runs a Cinema Director cutscene with game actors bound into it. Play starts a coroutine that
 * waits out any loading screen, can fade out, loads the cutscene audio, binds each mapping entry's
 * actor into its actor track group, pauses game control, pushes the cutscene mixer snapshot and
 * starts the director. When the director raises CutsceneFinished, HandleCutsceneFinished either
 * calls TerminateCutscene at once or first waits for a TransitionController callback.
 * TerminateCutscene undoes Play's setup using the controllers Play recorded and the
 * m_controlsPaused flag, moves actors to their final transforms, fires trigger events and
 * deactivates the object.
 */
namespace Sellaren.SelveNex
{
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;

    [HelpURL("http://docs.example/mediawiki/SelveNex/WikiDocs/SelveNex/Cutscenes/CinemaCutscene")]
    public class CinemaCutscene : BaseObject
    {
        /// <summary>
        /// One binding per actor track group. When dynamic is true the actor is the scene object
        /// named uniqueID, and playerType is ignored. Otherwise the actor is the party member of
        /// playerType. finalTransform is optional; when set, TerminateCutscene moves the bound
        /// actor to it.
        /// </summary>
        [System.Serializable]
        public struct Mapping
        {
            public CinemaDirector.ActorTrackGroup actorTrack;
            public ATPlayerPawn.PlayerType playerType;
            public bool dynamic;
            public string uniqueID;
            public Transform finalTransform;
        }

        internal delegate void CutsceneFinishedHandler();

        internal delegate void CutsceneClosedHandler();

        /// <summary>
        /// Iterated in order by both Play and TerminateCutscene, so index i refers to the same
        /// track in both passes.
        /// </summary>
        public Mapping[] mapping = new Mapping[0];

        [SerializeField]
        private Fabric.AssetLoaderItem[] m_audioAssetsToLoad;

        [SerializeField, HideInInspector]
        protected List<TriggerEvent> m_finishedEvents = new List<TriggerEvent>();

        /// <summary>
        /// When false, m_finishedEvents fire inside TerminateCutscene. When true, m_finishedEvents
        /// fire as soon as the director finishes, and m_transitionFinishedEvents fire later, inside
        /// TerminateCutscene, after the transition callback arrives.
        /// </summary>
        [SerializeField]
        private bool m_registerForTransitionCallbacks = false;

        [SerializeField, HideInInspector]
        private List<TriggerEvent> m_transitionFinishedEvents = new List<TriggerEvent>();

        /// <summary>
        /// Fades in after the director has started. It is awaited, so Play's coroutine ends only
        /// after the fade.
        /// </summary>
        [SerializeField]
        private bool m_fadeInFromGame = false;
        /// <summary>
        /// Fades out before any actor is moved, so the repositioning happens after the screen has
        /// gone dark.
        /// </summary>
        [SerializeField]
        private bool m_fadeOutFromGame = true;
        /// <summary>
        /// Fades in after termination.
        /// </summary>
        [SerializeField]
        private bool m_fadeInToGame = true;
        [SerializeField]
        private string m_sfxEvent;

        protected CinemaDirector.Cutscene m_cdCutscene;

        /// <summary>
        /// Zero means no start sound. Awake sets it only when m_sfxEvent is non-empty, and Play
        /// posts the event only when it is non-zero.
        /// </summary>
        private int m_sfxEventID = 0;

        /// <summary>
        /// Filled during Play with every controller that was put into cutscene mode. NotifyPawns
        /// calls StopCutscene on exactly these controllers, and Play clears both lists at its start
        /// so a replay does not notify twice.
        /// </summary>
        private List<ATPlayerController> m_mappedPlayerControllers = new List<ATPlayerController>();

        private List<ATAIController> m_mappedAIControllers = new List<ATAIController>();

        /// <summary>
        /// Invoked by TerminateCutscene before control is resumed. OnCutsceneClosed runs last,
        /// after the object has been deactivated.
        /// </summary>
        internal CutsceneFinishedHandler OnCutsceneFinished = null;
        internal CutsceneClosedHandler OnCutsceneClosed = null;

        /// <summary>
        /// Set only when Play actually paused control, so TerminateCutscene resumes control only in
        /// that case and never unbalances PauseControl and ResumeControl.
        /// </summary>
        internal bool m_controlsPaused = false;

        protected override void Awake()
        {
            base.Awake();
            // Play and the finish handlers use this without a null check, so a
            // CinemaDirector.Cutscene must sit on the same GameObject.
            m_cdCutscene = GetComponent<CinemaDirector.Cutscene>();
            if (!string.IsNullOrEmpty(m_sfxEvent))
            {
                m_sfxEventID = Fabric.EventManager.GetIDFromEventName(m_sfxEvent);
            }
        }

        internal virtual void Play()
        {
            StartCoroutine(PlayCutsceneInternal());
        }

        private IEnumerator PlayCutsceneInternal()
        {
            // TerminateCutscene deactivates the object again at the end.
            gameObject.SetActive(true);

            SelveNexGame game = SelveNexGame.ATInstance;
            // Polls once per frame until the loading screen is hidden.
            while (game.loadingScreenVisible)
            {
                yield return null;
            }

            if (m_fadeOutFromGame && Singleton<CameraController>.HasInstance)
            {
                yield return Singleton<CameraController>.Instance.FadeOut();
            }

            LoadAudioAssets();

            // The component can be played again, so the controllers from a previous run are
            // dropped before new ones are recorded.
            m_mappedPlayerControllers.Clear();
            m_mappedAIControllers.Clear();

            if (game.boat != null)
            {
                game.boat.OnStartCutscene();
            }

            for (int i = 0, count = mapping.Length; i < count; ++i)
            {
                GameObject actor = null;
                ATPlayerController playerController = null;
                ATAIController aiController = null;

                // Player controllers take precedence. The AI controller is looked up only when the
                // found object has no ATPlayerController, and its ATAIStateMachine is switched
                // into cutscene mode as well.
                if (mapping[i].dynamic)
                {
                    // If no object has this name, this mapping is skipped.
                    actor = GameObject.Find(mapping[i].uniqueID);
                    if (actor != null)
                    {
                        playerController = actor.GetComponent<ATPlayerController>();

                        if (playerController == null)
                        {
                            aiController = actor.GetComponent<ATAIController>();
                            if (aiController != null)
                            {
                                ATAIStateMachine aiStateMachine = actor.GetComponent<ATAIStateMachine>();
                                aiStateMachine.StartCutscene();
                            }
                        }
                    }
                    else
                    {
                        continue;
                    }
                }
                else
                {
                    // Non-dynamic entries always resolve through the party, and the member's
                    // controller is cast to ATPlayerController.
                    ATPlayerPawn member = game.party.GetMember(mapping[i].playerType);
                    playerController = member.GetController() as ATPlayerController;
                    actor = playerController.gameObject;
                }

                CinemaDirector.ActorTrackGroup track = mapping[i].actorTrack;

                if (track.Actor != null)
                {
                    GameObject actorAsset = track.Actor.gameObject;
                    if (actorAsset != null)
                    {
                        actor.transform.position = actorAsset.transform.position;
                        actor.transform.rotation = actorAsset.transform.rotation;

                        // After a first play the track's Actor is the real actor itself, so on a
                        // replay actorAsset equals actor. This test keeps that object from being
                        // deactivated.
                        if (actorAsset != actor.gameObject)
                        {
                            actorAsset.SetActive(false);
                        }
                    }

                    track.Actor = actor.transform;
                }
                else
                {
                    if (NeedToResetTransform(actor))
                    {
                        Debug.Log("[Cutscene] Old Bindings not found, assuming zero/identity for transform.");
                        Debug.Log("transform.position = " + transform.position);
                        actor.transform.position = transform.position;
                        actor.transform.rotation = transform.rotation;
                    }

                    track.Actor = actor.transform;
                }

                // An actor with neither controller is still bound to the track, but it is not put
                // into cutscene mode and is not recorded for NotifyPawns.
                if (playerController != null)
                {
                    playerController.StartCutscene();
                    m_mappedPlayerControllers.Add(playerController);
                }
                else if (aiController != null)
                {
                    aiController.StartCutscene();
                    m_mappedAIControllers.Add(aiController);
                }
            }

            m_controlsPaused = false;
            // Control is paused only when the party has spawned. The leader's controller is told
            // to Stop first, so it does not keep moving under the cutscene.
            if (game != null && game.partySpawned)
            {
                PlayerPawn leader = game.party.leader;
                if (leader != null)
                {
                    var locomotion = leader.GetController();
                    locomotion.Stop();
                }

                game.PauseControl();
                m_controlsPaused = true;
            }

            // Balanced by PopMixerSnapshot in TerminateCutscene.
            MixSystemController.Instance.PushMixerSnapshot(
                MixerSnapshotType.Cutscene,
                -1f);

            // Stop is called before Play, so the director is started again from a stopped state.
            m_cdCutscene.Stop();
            m_cdCutscene.Play();

            if (m_sfxEventID != 0)
            {
                Fabric.EventManager.Instance.PostEvent(m_sfxEventID, Fabric.EventAction.PlaySound);
            }

            // Removing the handler before adding it leaves exactly one subscription even if Play
            // runs several times. HandleCutsceneFinished also removes itself when it fires.
            m_cdCutscene.CutsceneFinished -= HandleCutsceneFinished;
            m_cdCutscene.CutsceneFinished += HandleCutsceneFinished;

            if (m_fadeInFromGame && Singleton<CameraController>.HasInstance)
            {
                yield return Singleton<CameraController>.Instance.FadeIn();
            }

            yield break;
        }

        /// <summary>
        /// True only for player or AI pawns. Other actors bound to an empty track keep their
        /// current pose.
        /// </summary>
        private bool NeedToResetTransform(GameObject gameObject)
        {
            return gameObject.GetComponent<ATPlayerPawn>() != null ||
                    gameObject.GetComponent<ATAIPawn>() != null;
        }

        /// <summary>
        /// Pops the mixer snapshot and unloads audio first, then takes the pawns out of cutscene
        /// mode before OnCutsceneFinished and ResumeControl run.
        /// </summary>
        protected virtual void TerminateCutscene()
        {
            Singleton<MixSystemController>.Instance.PopMixerSnapshot();
            UnloadAudioAssets();
            NotifyPawns();

            if (OnCutsceneFinished != null)
            {
                OnCutsceneFinished();
            }

            if (m_controlsPaused)
            {
                SelveNexGame.ATInstance.ResumeControl();
                m_controlsPaused = false;
            }

            if (SelveNexGame.ATInstance.boat != null)
            {
                SelveNexGame.ATInstance.boat.OnFinishCutscene();
            }

            // Only entries with a finalTransform are moved. A player pawn also gets its root bone
            // rotation reset, and a player controller gets StartLastWalkPositions at the new spot
            // and ResetClamping.
            for (var i = 0; i < mapping.Length; i++)
            {
                Transform trans = mapping[i].finalTransform;
                if (trans != null)
                {
                    CinemaDirector.TrackGroup x = mapping[i].actorTrack;
                    CinemaDirector.ActorTrackGroup track = x as CinemaDirector.ActorTrackGroup;
                    if (track.Actor != null)
                    {
                        ATPlayerPawn playerPawn = track.Actor.GetComponent<ATPlayerPawn>();
                        if (playerPawn != null && playerPawn.rootBone != null)
                        {
                            playerPawn.rootBone.localRotation = Quaternion.identity;
                        }

                        track.Actor.transform.position = trans.position;
                        track.Actor.transform.rotation = trans.rotation;

                        ATPlayerController playerController = track.Actor.transform.GetComponent<ATPlayerController>();
                        if (playerController != null)
                        {
                            playerController.StartLastWalkPositions(trans.position);
                            playerController.ResetClamping();
                        }
                    }
                }
            }

            // Picks the trigger list according to the m_registerForTransitionCallbacks rule
            // described at that field.
            if (m_registerForTransitionCallbacks == false)
            {
                Singleton<EventManager>.Instance.CallTriggers(0f, m_finishedEvents, null, gameObject);
            }
            else
            {
                Singleton<EventManager>.Instance.CallTriggers(0f, m_transitionFinishedEvents, null, gameObject);
            }

            if (m_fadeInToGame && Singleton<CameraController>.HasInstance)
            {
                // The fade runs on the CameraController's coroutine host because this object is
                // deactivated on the next statement, and Unity stops coroutines on an inactive
                // GameObject.
                Singleton<CameraController>.Instance.StartCoroutine(
                    Singleton<CameraController>.Instance.FadeIn());
            }

            gameObject.SetActive(false);

            if (OnCutsceneClosed != null)
            {
                OnCutsceneClosed();
            }
        }

        /// <summary>
        /// Fires once per play because it unsubscribes itself. With transition callbacks enabled it
        /// registers HandleTransitionFinished at priority 50 and fires m_finishedEvents, and
        /// termination is left to that callback.
        /// </summary>
        protected virtual void HandleCutsceneFinished(object sender, CinemaDirector.CutsceneEventArgs e)
        {
            m_cdCutscene.CutsceneFinished -= HandleCutsceneFinished;
            if (m_registerForTransitionCallbacks == false)
            {
                TerminateCutscene();
            }
            else
            {
                Singleton<TransitionController>.Instance.RegisterPrioritisedCallback(50, HandleTransitionFinished);
                Singleton<EventManager>.Instance.CallTriggers(0f, m_finishedEvents, null, gameObject);
            }
        }

        /// <summary>
        /// Deregisters itself before terminating, so a later transition does not run
        /// TerminateCutscene again.
        /// </summary>
        public void HandleTransitionFinished()
        {
            Singleton<TransitionController>.Instance.DeregisterPrioritisedCallback(HandleTransitionFinished);
            TerminateCutscene();
        }

        protected void NotifyPawns()
        {
            for (int i = 0; i < m_mappedPlayerControllers.Count; i++)
            {
                m_mappedPlayerControllers[i].StopCutscene();
            }

            for (int i = 0; i < m_mappedAIControllers.Count; i++)
            {
                m_mappedAIControllers[i].StopCutscene();
            }
        }

        /// <summary>
        /// For each asset, replaces the underscore form of the destination path with the pipe form
        /// and loads prefabPath + "/" + prefabToLoad into that destination. For example, "Audio
        /// Manager_dynamic" becomes "Audio Manager|dynamic".
        /// </summary>
        private void LoadAudioAssets()
        {
            for (int i = m_audioAssetsToLoad.Length, loop = 0; loop < i; loop++)
            {
                string path = m_audioAssetsToLoad[loop].destinationPath.Replace(
                        "Audio Manager_dynamic",
                        "Audio Manager|dynamic");

                Fabric.FabricManager.Instance.LoadAsset(
                    m_audioAssetsToLoad[loop].prefabPath + "/" + m_audioAssetsToLoad[loop].prefabToLoad,
                    path);
            }
        }

        /// <summary>
        /// Builds the same converted destination path as LoadAudioAssets, then unloads destination
        /// + "|" + prefabToLoad. For example, "Audio Manager|dynamic|X" is the key for prefab X.
        /// </summary>
        protected void UnloadAudioAssets()
        {
            for (int i = m_audioAssetsToLoad.Length, loop = 0; loop < i; loop++)
            {
                string path = m_audioAssetsToLoad[loop].destinationPath.Replace(
                            "Audio Manager_dynamic",
                            "Audio Manager|dynamic");

                Fabric.FabricManager.Instance.UnloadAsset(path + "|" + m_audioAssetsToLoad[loop].prefabToLoad, false);
            }
        }
    }
}
