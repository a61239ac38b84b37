using System.Collections.Generic;
using Sellaren;
using Sellaren.SelveNex;
using UnityEngine;
using Xunit;
using static SelveNex.Player.FirstScene;

namespace SelveNex.Tests
{
    // The game's classes that drive the plug-ins: music zones through Fabric, quick animations
    // through TinyTween, and cutscenes through CinemaDirector.
    [Collection("Engine")]
    public class PluginUseTests
    {
        // Walking from one music zone into another changes the track: the old event stops and the
        // new one plays in Fabric; walking into the zone of the track already playing does not
        // restart it.
        [Fact]
        public void MusicZoneChangesTheTrack()
        {
            Engine.Reset();
            var player = new GameObject("Finn");
            var overworld = MusicTrigger("OverworldMusic", "MUS_Overworld", "m_isMusicStart");
            var cove = MusicTrigger("CoveMusic", "MUS_Cove", "m_isMusicStart");
            var fabric = Fabric.EventManager.Instance;

            overworld.Trigger(null, player);
            Assert.True(fabric.IsEventActive("MUS_Overworld", null));

            cove.Trigger(null, player);
            cove.Trigger(null, player);
            Assert.False(fabric.IsEventActive("MUS_Overworld", null));
            Assert.True(fabric.IsEventActive("MUS_Cove", null));
            Assert.Equal(1, fabric.GetEventState("MUS_Cove", null).playCount);
            Assert.Equal(Fabric.EventManager.GetIDFromEventName("MUS_Cove"), MusicSystemController.Instance.CurrentMusicEvent);
        }

        // Stopping a track that is not the current one leaves the current music playing; stopping
        // the current one leaves no music, and the next zone starts its track afresh.
        [Fact]
        public void MusicStopZonesOnlyEndTheirOwnTrack()
        {
            Engine.Reset();
            var player = new GameObject("Finn");
            var start = MusicTrigger("CoveMusic", "MUS_Cove", "m_isMusicStart");
            var stopOther = MusicTrigger("StopKraken", "MUS_Kraken", "m_isMusicStop");
            var stopCurrent = MusicTrigger("StopCove", "MUS_Cove", "m_isMusicStop");
            var next = MusicTrigger("TownMusic", "MUS_Town", "m_isMusicStart");
            var fabric = Fabric.EventManager.Instance;

            start.Trigger(null, player);
            stopOther.Trigger(null, player);
            Assert.True(fabric.IsEventActive("MUS_Cove", null));
            Assert.Equal(Fabric.EventManager.GetIDFromEventName("MUS_Cove"), MusicSystemController.Instance.CurrentMusicEvent);

            stopCurrent.Trigger(null, player);
            Assert.False(fabric.IsEventActive("MUS_Cove", null));
            Assert.Equal(-1, MusicSystemController.Instance.CurrentMusicEvent);

            next.Trigger(null, player);
            Assert.True(fabric.IsEventActive("MUS_Town", null));
            Assert.Equal(Fabric.EventManager.GetIDFromEventName("MUS_Town"), MusicSystemController.Instance.CurrentMusicEvent);
        }

        // A triggered quick animation moves its object from the start pose to the target pose over
        // its duration, easing as asked, and fires its handlers once, when it reaches the end.
        [Fact]
        public void QuickAnimationTweensObjectToItsEnd()
        {
            Engine.Reset();
            var lift = QuickAnimation("Lift", new Vector3(0f, 0f, 0f), new Vector3(0f, 4f, 0f), 1f, QuickAnimationEvent.TinyTweenScaleEnum.QuadraticEaseIn);
            var done = Probe("LiftArrived");
            lift.handlers.Add(done);
            Engine.RunFrames(2);
            Transform t = ((Component)lift).transform;

            lift.Trigger(null, new GameObject("Finn"));
            Engine.RunFrames(30); // half the duration: a quarter of the way on an ease-in
            Assert.InRange(t.localPosition.y, 0.7f, 1.4f);
            Assert.Equal(0, done.calls);
            Assert.True(lift.IsRunning());

            Assert.True(Engine.RunUntil(() => !lift.IsRunning(), 60));
            Assert.Equal(new Vector3(0f, 4f, 0f), t.localPosition);
            Engine.RunFrames(5);
            Assert.Equal(1, done.calls);
        }

        // Two animations of one object triggered together play one after the other: the second
        // waits in the object's queue until the first has ended, then takes the object on.
        [Fact]
        public void QuickAnimationsOfOneObjectQueue()
        {
            Engine.Reset();
            var up = QuickAnimation("Door", Vector3.zero, new Vector3(0f, 2f, 0f), 0.5f, QuickAnimationEvent.TinyTweenScaleEnum.Linear);
            var go = ((Component)up).gameObject;
            go.SetActive(false);
            var across = go.AddComponent<QuickAnimationEvent>();
            across.startPosition = new Vector3(0f, 2f, 0f);
            across.targetPosition = new Vector3(3f, 2f, 0f);
            across.startRotation = across.targetRotation = Quaternion.identity;
            across.startScale = across.targetScale = Vector3.one;
            across.duration = 0.5f;
            Set(across, "m_dontForceInitialPosition", true);
            go.SetActive(true);
            Engine.RunFrames(2);

            up.Trigger(null, go);
            across.Trigger(null, go);
            Engine.RunFrames(15);
            Assert.True(up.IsRunning());
            Assert.False(across.IsRunning());
            Assert.Equal(0f, go.transform.localPosition.x);

            Assert.True(Engine.RunUntil(() => across.IsRunning(), 60));
            Assert.True(Engine.RunUntil(() => !across.IsRunning(), 60));
            Assert.Equal(new Vector3(3f, 2f, 0f), go.transform.localPosition);
        }

        // At sea in the start's world, a cutscene started by its trigger plays over its duration
        // under the cutscene mix, the in-game UI showing its subtitle line while the line lasts, then
        // raises its finished events, closes, and gives the mix back. Its dynamic actor, Gunter, is
        // not in the scene: that mapping is passed over and the cutscene still plays.
        [Fact]
        public void CinemaCutscenePlaysToItsEndAndRaisesFinished()
        {
            TestScene.FreshSaveFolder();
            TestScene.Aboard("enter\n");
            var mixer = (UnityEngine.Audio.AudioMixer)Field(MixSystemController.Instance, "m_masterMixer").GetValue(MixSystemController.Instance);
            var finished = Probe("AfterCutscene");
            ShowSubtitles line = null;
            var cutscene = Build<CinemaCutscene>("Cutscene", c =>
            {
                ((Component)c).gameObject.AddComponent<CinemaDirector.Cutscene>().Duration = 1f;
                line = Build<ShowSubtitles>("Line", ((Component)c).transform, l => Set(l, "m_localizationText", "TID_Cinematic_01_BMO_1"));
                line.Duration = 0.5f;
                var track = Build<CinemaDirector.ActorTrackGroup>("GunterTrack", ((Component)c).transform, t => { });
                c.mapping = new[] { new CinemaCutscene.Mapping { actorTrack = track, dynamic = true, uniqueID = "Gunter" } };
                Set(c, "m_audioAssetsToLoad", new Fabric.AssetLoaderItem[0]);
                Set(c, "m_finishedEvents", new List<TriggerEvent> { finished });
            });
            var start = Build<StartCinemaCutscene>("StartCutscene", s => Set(s, "m_cutscene", cutscene));
            var subtitles = (SubtitlesUI)Field(InGameUI.Instance, "m_subtitlesUI").GetValue(InGameUI.Instance);
            var text = (TMPro.TextMeshProUGUI)Field(subtitles, "m_text").GetValue(subtitles);

            start.Trigger(null, new GameObject("Finn"));
            Assert.True(Engine.RunUntil(() => subtitles.gameObject.activeSelf, 120));
            Assert.Equal("YAWN!", text.text);
            Assert.True(((Component)cutscene).gameObject.activeSelf);
            Assert.Equal("Cutscene", mixer.currentSnapshot.name);
            Assert.Equal(0, finished.calls);
            Assert.True(Engine.RunUntil(() => !subtitles.gameObject.activeSelf, 40));
            Assert.Equal(0, finished.calls);

            Assert.True(Engine.RunUntil(() => finished.calls > 0, 120));
            Assert.Equal(1, finished.calls);
            Assert.False(((Component)cutscene).gameObject.activeSelf);
            Assert.Equal("Default", mixer.currentSnapshot.name);
            Assert.Equal(new string[0], TestScene.Errors);
        }

        // A handler that only counts its calls, standing where a scene's next trigger would be.
        public class CallProbe : TriggerEvent
        {
            public int calls;

            public override void Trigger(Collider collider, GameObject sender)
            {
                calls++;
            }
        }

        static CallProbe Probe(string name)
        {
            return new GameObject(name).AddComponent<CallProbe>();
        }

        static MusicEventTrigger MusicTrigger(string name, string musicEvent, string mode)
        {
            return Build<MusicEventTrigger>(name, m =>
            {
                Set(m, "m_musicEvent", musicEvent);
                Set(m, mode, true);
            });
        }

        static QuickAnimationEvent QuickAnimation(string name, Vector3 from, Vector3 to, float duration, QuickAnimationEvent.TinyTweenScaleEnum scale)
        {
            return Build<QuickAnimationEvent>(name, q =>
            {
                q.startPosition = from;
                q.targetPosition = to;
                q.startRotation = q.targetRotation = Quaternion.identity;
                q.startScale = q.targetScale = Vector3.one;
                q.duration = duration;
                q.tweenFunction = scale;
            });
        }
    }
}
