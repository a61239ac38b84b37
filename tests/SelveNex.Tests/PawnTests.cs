using System.Collections.Generic;
using Sellaren.SelveNex;
using UnityEngine;
using Xunit;

namespace SelveNex.Tests
{
    // Pawns, their controllers and the AnimatorWrapper the UI waits on.
    [Collection("Engine")]
    public class PawnTests
    {
        // UI objects (letter box, save icon, HUD panels) wait for their animation to turn "Active"
        // off: the wrapper must call them with the hash when the animation changes it, once per
        // change, and a listener may remove itself while being called.
        [Fact]
        public void AnimatorWrapperTellsListenerWhenBoolChanges()
        {
            Engine.Reset();
            int active = Animator.StringToHash("Active");
            int visible = Animator.StringToHash("Visible");
            var go = new GameObject("LetterBox");
            var animator = go.AddComponent<Animator>();
            var wrapper = go.AddComponent<AnimatorWrapper>();
            animator.SetBool(active, true);

            var calls = new List<int>();
            AnimatorWrapper.ParameterChangedDelegate listener = null;
            listener = hash =>
            {
                calls.Add(hash);
                if (!wrapper.GetBool(active))
                    wrapper.RemoveParameterListener(active, listener);
            };
            wrapper.AddParameterListener(active, listener);

            wrapper.SetBool(visible, false);
            Engine.RunFrames(2);
            Assert.Empty(calls);

            animator.SetBool(active, false); // the hide animation ends
            Engine.RunFrames(1);
            Assert.Equal(new[] { active }, calls);

            wrapper.SetBool(active, true); // removed: no more calls
            Engine.RunFrames(1);
            Assert.Single(calls);
        }

        // Changes through the wrapper reach listeners at once, without waiting for a frame.
        [Fact]
        public void AnimatorWrapperSetBoolNotifiesAtOnce()
        {
            Engine.Reset();
            int hash = Animator.StringToHash("RestoreCompleted");
            var go = new GameObject("Heart");
            go.AddComponent<Animator>();
            var wrapper = go.AddComponent<AnimatorWrapper>();
            int calls = 0;
            wrapper.AddParameterListener(hash, h => calls++);

            wrapper.SetBool(hash, true);
            Assert.Equal(1, calls);
            Assert.True(wrapper.GetBool(hash));
            wrapper.SetBool(hash, true);
            Assert.Equal(1, calls);
        }
    }
}
