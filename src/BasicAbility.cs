/*
 * Melee-style ability flow. The pawn moves toward its target along approachCurve, waits out the
 * attack part of the animation, then moves back along returnCurve and snaps to where it started.
 * AbilitySettings holds the clips, curves and stopping radius; the three durations are serialized
 * but hidden in the inspector. Execute raises m_blocked at its start, and the "Start" animation
 * event clears it.
 */
using UnityEngine;
using System.Collections;
using System;

namespace Sellaren
{

    namespace SelveNex
    {
        #region Helper Classes
        [Serializable]
        public class AbilitySettings
        {
            [UnityEngine.Serialization.FormerlySerializedAs("m_radius")]
            [SerializeField] public float radius;
            [UnityEngine.Serialization.FormerlySerializedAs("m_animation")]
            [SerializeField] public AnimationClip animation;
            [UnityEngine.Serialization.FormerlySerializedAs("m_forwardMotion")]
            [SerializeField] public AnimationClip forwardMotion;
            [UnityEngine.Serialization.FormerlySerializedAs("m_backwardsMotion")]
            [SerializeField] public AnimationClip backwardsMotion;
            [UnityEngine.Serialization.FormerlySerializedAs("m_approachCurve")]
            [SerializeField] public AnimationCurve approachCurve;
            [UnityEngine.Serialization.FormerlySerializedAs("m_returnCurve")]
            [SerializeField] public AnimationCurve returnCurve;


            /// <summary>
            /// A missing forward motion clip marks the ability as performed in place.
            /// </summary>
            public bool isStationary
            {
                get{ return forwardMotion == null; }
            }
        }
        #endregion// Helper Classes
        public class BasicAbility : AbilityExecutor
        {
            [SerializeField] protected AbilitySettings m_settings;
            [HideInInspector]
            [SerializeField] protected float m_approachDuration;
            [HideInInspector]
            [SerializeField] protected float m_returnDuration;
            [HideInInspector]
            [SerializeField] protected float m_animationDuration;

            public virtual AbilitySettings Settings
            {
                get{ return m_settings; }
            }

            protected virtual float approachDuration
            {
                get { return m_approachDuration; }
            }

            protected virtual float returnDuration
            {
                get { return m_returnDuration; }
            }

            protected virtual float animationDuration
            {
                get { return m_animationDuration; }
            }

            /// <summary>
            /// Movement is skipped entirely when the base Execute left m_needsCharging set, so a
            /// charge turn never moves the pawn.
            /// </summary>
            protected override IEnumerator Execute()
            {
                m_blocked = true;

                yield return base.Execute();

                if (m_needsCharging == false)
                {
                    // The executor sits under the pawn, so the parent transform is what moves.
                    Transform pawnTransform = transform.parent;

                    Vector3 initialPosition = pawnTransform.position;

                    float stateTimer = 0;

                    // Stopping distance is the distance to the target position minus the settings
                    // radius and the first target's width. For example, 10 - 1 - 2 gives 7.
                    float distanceToEnenly = Vector3.Distance(ability.targetPosition, initialPosition) - Settings.radius;

                    if(currentTargets.Count > 0)
                    {
                        distanceToEnenly -= currentTargets[0].info.width;
                    }

                    Vector3 movementDirection = (ability.targetPosition - initialPosition).normalized;

                    // Scales the curve so that its value at the end of the approach lands exactly
                    // on the stopping distance. For example, if the curve ends at 3.5 and the
                    // distance is 7, offsetScale is 2, and a curve value of 1.75 puts the pawn 3.5
                    // units along.
                    float maxAnimationOffset = Settings.approachCurve.Evaluate(approachDuration);

                    float offsetScale = (distanceToEnenly / maxAnimationOffset);

                    while (stateTimer < approachDuration)
                    {

                        stateTimer += UpdateManager.deltaTime;

                        // Clamping makes the last frame read the curve exactly at
                        // approachDuration, so the pawn ends on the stopping distance.
                        if (stateTimer > approachDuration)
                        {
                            stateTimer = approachDuration;
                        }

                        float progress = Settings.approachCurve.Evaluate(stateTimer);

                        pawnTransform.position = initialPosition + progress * offsetScale * movementDirection;

                        yield return null;
                    }

                    yield return StartCoroutine(ExecuteAttack());

                    stateTimer = 0;

                    while (stateTimer < returnDuration)
                    {
                        stateTimer += UpdateManager.deltaTime;

                        if (stateTimer > returnDuration)
                        {
                            stateTimer = returnDuration;
                        }

                        // The return reuses the approach scale and direction, so returnCurve is
                        // read in the same units as approachCurve.
                        float progress = Settings.returnCurve.Evaluate(stateTimer);

                        pawnTransform.position = initialPosition + progress * offsetScale * movementDirection;

                        yield return null;
                    }

                    // Snaps back so the pawn ends exactly at its start, whatever the return
                    // curve's final value.
                    pawnTransform.position = initialPosition;
                }
            }

            protected virtual IEnumerator ExecuteAttack()
            {
                // Time left for the hit itself. For example, a 2.0 s animation with 0.5 s approach
                // and 0.5 s return leaves 1.0 s.
                float attackDuration = animationDuration - approachDuration - returnDuration;

                yield return new WaitForSeconds(attackDuration);

                // Once that wait ends, each target is told the attack is over.
                for (int i = 0; i < currentTargets.Count; i++)
                {
                    currentTargets[i].info.EndOfAttack();
                }
            }

            public override void HandleAnimationEvent(string key)
            {
                switch (key)
                {
                    // Clears the block raised at the start of Execute.
                    case "Start":
                        m_blocked = false;
                        break;
                    default:
                        base.HandleAnimationEvent(key);
                        break;
                }
            }
        }
    }
}
