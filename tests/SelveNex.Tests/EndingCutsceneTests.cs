using System.Collections.Generic;
using System.Linq;
using RogoDigital.Lipsync;
using Sellaren;
using Sellaren.SelveNex;
using Sellaren.SelveNex.Timeline;
using SelveNex.Player;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.SceneManagement;
using Xunit;
using static SelveNex.Player.FirstScene;

namespace SelveNex.Tests
{
    // The ending and the cutscenes' lip-synced voice lines.
    [Collection("Engine")]
    public class EndingCutsceneTests
    {
        const string EndingScene = "TreeHouse_Unflooded";
        static readonly int Visible = Animator.StringToHash("Visible");

        static EndingCredits s_credits;

        // What the ending's scene holds: its camera, the credits (hidden), and the ending trigger
        // that, once loading is over, starts the ending cutscene's events: after the cutscene the
        // credits roll.
        static void HandleSceneLoaded(Scene scene, LoadSceneMode mode)
        {
            if (scene.name != EndingScene) return;
            Scene active = SceneManager.GetActiveScene();
            SceneManager.SetActiveScene(scene);
            WorldScenes.MainCamera();
            GameObject credits = new GameObject("EndingCredits");
            credits.SetActive(false);
            credits.AddComponent<AnimatorWrapper>();
            s_credits = credits.AddComponent<EndingCredits>();
            QuitGameEvent quit = Build<QuitGameEvent>("QuitGame", q =>
            {
                Set(q, "m_credits", s_credits);
                Set(q, "m_creditsGO", credits);
            });
            ATEventTrigger cutscene = Build<ATEventTrigger>("EndingCutscene", t =>
                t.enterEvents = new List<TimedEvent.TimedTrigger> { new TimedEvent.TimedTrigger { time = 3f, handler = quit } });
            Build<EndingTrigger>("EndingTrigger", e => Set(e, "cutsceneTrigger", cutscene));
            SceneManager.SetActiveScene(active);
        }

        // At sea after a new game's intro, the end of the last quest ends the game: the world is torn
        // down, the treehouse opens with play and the player's input resumed, its ending cutscene
        // plays and the credits show and roll.
        [Fact]
        public void EndGameOpensTreehouseAndRollsCredits()
        {
            TestScene.FreshSaveFolder();
            int exitCode;
            string output = PlayerStartTests.Run("enter\n" + string.Concat(Enumerable.Repeat("wait\n", 10)), out exitCode);
            SelveNexGame game = SelveNexGame.ATInstance;
            Assert.Equal(InGameState.Boat, game.inGameState);
            TestScene.Errors.Clear();
            s_credits = null;
            SceneManager.sceneLoaded += HandleSceneLoaded;
            try
            {
                Build<EndGameEvent>("EndGame", e => { }).Trigger(null, null);
                Assert.True(Engine.RunUntil(() => s_credits != null, 1200), output);
                Assert.True(Engine.RunUntil(() => !StreamDirector.Instance.isBusy, 60));
                Engine.RunFrames(1);
                Assert.Null(Object.FindObjectOfType<Boat>());
                Assert.True(game.worldLoadedFirstTime);
                Assert.False(game.IsPaused);
                Assert.Equal(InGameState.None, game.inGameState);
                Assert.Equal(1f, Time.timeScale);
                Assert.True(game.inputManager.inputEnabled);

                AnimatorWrapper credits = s_credits.GetComponent<AnimatorWrapper>();
                Assert.True(Engine.RunUntil(() => s_credits.gameObject.activeSelf, 5 * 60));
                Assert.False(credits.GetBool(Visible));
                Assert.True(Engine.RunUntil(() => credits.GetBool(Visible), 5 * 60));
                Assert.Empty(TestScene.Errors);
            }
            finally
            {
                SceneManager.sceneLoaded -= HandleSceneLoaded;
            }
        }

        // Jake speaks a line in a cutscene while his Jake-X model shows: the clip lasts as long as the
        // line, its lips move on the shown model while the clip plays, from the clip's start only (so
        // the line ends on time), and a later clip starts it again.
        [Fact]
        public void LipSyncClipPlaysLineOnShownModel()
        {
            TestScene.NewSession();
            TestScene.Errors.Clear();
            LipSync jakeFace = null, jakeXFace = null;
            GameObject jakeX = null;
            JakeLipSync jake = Build<JakeLipSync>("Jake", j =>
            {
                GameObject model = Prefab(((Component)j).gameObject, "JakeModel");
                jakeFace = model.AddComponent<LipSync>();
                model.AddComponent<JakeSetLipSyncActive>();
                jakeX = Prefab(((Component)j).gameObject, "JakeXModel");
                jakeX.SetActive(false);
                jakeXFace = jakeX.AddComponent<LipSync>();
                JakeSetLipSyncActive shown = jakeX.AddComponent<JakeSetLipSyncActive>();
                Set(shown, "m_lipSyncType", System.Enum.Parse(Field(shown, "m_lipSyncType").FieldType, "JakeX"));
                Set(j, "m_jakeLipSync", jakeFace);
                Set(j, "m_jakeXLipSync", jakeXFace);
            });
            jakeFace.gameObject.SetActive(false);
            jakeX.SetActive(true);

            LipSyncData line = ScriptableObject.CreateInstance<LipSyncData>();
            line.length = 0.5f;
            LipSyncShot shot = ScriptableObject.CreateInstance<LipSyncShot>();
            shot.lipSyncData = new ExposedReference<LipSyncData> { defaultValue = line };
            Assert.Equal(0.5, shot.duration, 3);

            // The track's part, as a timeline plays it: the clip's playable is connected to the
            // track mixer's input, weighted while the clip runs, and the mixer's ProcessFrame is
            // called each frame with the track's binding.
            PlayableGraph graph = default(PlayableGraph);
            Playable clip = shot.CreatePlayable(graph, ((Component)jake).gameObject);
            object mixerPlayable = typeof(LipSyncShot).Assembly.GetType("Sellaren.SelveNex.Timeline.LipSyncMixer")
                .GetMethod("Create").Invoke(null, new object[] { graph, 1 });
            var track = (Playable)mixerPlayable.GetType().GetMethod("op_Implicit").Invoke(null, new[] { mixerPlayable });
            Assert.True(graph.Connect(clip, 0, track, 0));
            var mixer = (PlayableBehaviour)mixerPlayable.GetType().GetMethod("GetBehaviour").Invoke(mixerPlayable, null);

            var playing = new List<bool>();
            for (int frame = 0; frame < 45; frame++)
            {
                track.SetInputWeight(0, frame < 30 ? 1f : 0f);
                mixer.ProcessFrame(track, default(FrameData), jake);
                Engine.RunFrames(1);
                playing.Add(jakeXFace.isPlaying);
                Assert.False(jakeFace.isPlaying);
            }
            Assert.True(playing[0] && playing[25]);
            Assert.False(playing[44]);

            track.SetInputWeight(0, 1f);
            mixer.ProcessFrame(track, default(FrameData), jake);
            Assert.True(jakeXFace.isPlaying);
            Assert.Empty(TestScene.Errors);
        }
    }
}
