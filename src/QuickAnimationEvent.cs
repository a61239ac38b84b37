/*
 * Tweens its own transform's local position, rotation and scale from a stored start pose to a
 * target pose, firing timed handlers along the way and its main handlers at the end. Play starts a
 * 0 to 1 tween, or 1 to 0 in reverse, over duration seconds with the chosen easing; each frame
 * UpdateAnimationEvent advances it, lerps the pose by its value and passes the elapsed tween time
 * to UpdateHandlers. Requests go through a QuickAnimationController on the same object, and frames
 * come from DoUpdate or the UpdateManager's unscaled callback depending on the mode.
 */
using System;
using UnityEngine;

namespace Sellaren
{
    /// <summary>
    /// ExecuteInEditMode makes Unity run the lifecycle methods in the editor too, so Start's snap
    /// to the start pose also happens there.
    /// </summary>
    [ExecuteInEditMode, HelpURL("http://wiki.example/Triggers/Events/QuickAnimationEvent")]
    public class QuickAnimationEvent : TimedEvent, IUnscaledUpdateObject
    {
        /// <summary>
        /// Selects an easing curve; GetTweenFunction maps each value to the matching TinyTween
        /// scale function.
        /// </summary>
        [Serializable]
        public enum TinyTweenScaleEnum
        {
            Linear,
            QuadraticEaseIn,
            QuadraticEaseOut,
            QuadraticEaseInOut,
            CubicEaseIn,
            CubicEaseOut,
            CubicEaseInOut,
            QuarticEaseIn,
            QuarticEaseOut,
            QuarticEaseInOut,
            QuinticEaseIn,
            QuinticEaseOut,
            QuinticEaseInOut,
            SineEaseIn,
            SineEaseOut,
            SineEaseInOut
        }

        /// <summary>
        /// Tween length in seconds; the elapsed tween time also drives the timed triggers.
        /// </summary>
        [SerializeField]
        public float duration = 1f;
        [SerializeField]
        public TinyTweenScaleEnum tweenFunction;
        /// <summary>
        /// When false, Start snaps the transform to the start pose.
        /// </summary>
        [SerializeField]
        private bool m_dontForceInitialPosition;
        [SerializeField]
        private bool m_overrideAnimationQueue;
        /// <summary>
        /// Selects the update path, the delta source and how enable and disable are handled.
        /// </summary>
        [SerializeField]
        private bool m_isUnscaledTimedEvent;
        [HideInInspector]
        public Vector3 startPosition;
        [HideInInspector]
        public Quaternion startRotation;
        [HideInInspector]
        public Vector3 startRotationEuler;
        [HideInInspector]
        public Vector3 startScale;
        [HideInInspector]
        public Vector3 targetPosition;
        [HideInInspector]
        public Quaternion targetRotation;
        [HideInInspector]
        public Vector3 targetRotationEuler;
        [HideInInspector]
        public Vector3 targetScale;

        /// <summary>
        /// Kept from the play request and passed on when the completion handlers fire.
        /// </summary>
        private Collider m_triggerCollider;
        /// <summary>
        /// False when start and target poses are equal, so the per-frame lerp is skipped.
        /// </summary>
        private bool m_requiresInterpolation;
        private QuickAnimationController m_caController;
        private TinyTween.FloatTween m_tweener = new TinyTween.FloatTween();

        public bool IsRunning()
        {
            return m_running;
        }

        /// <summary>
        /// Returns the tween's current value, so progress counts down toward 0 during a reverse
        /// play.
        /// </summary>
        public float GetCurrentProgress()
        {
            return m_tweener.CurrentValue;
        }

        public override string GetNodeID()
        {
            return "quickAnimationNode";
        }

        protected override void Awake()
        {
            base.Awake();

            m_caController = GetQuickAnimationController();
        }

        /// <summary>
        /// Adds a QuickAnimationController when the object has none, so one is present after Awake.
        /// </summary>
        private QuickAnimationController GetQuickAnimationController()
        {
            QuickAnimationController caController = GetComponent<QuickAnimationController>();
            if (caController == null)
            {
                caController = gameObject.AddComponent<QuickAnimationController>();
            }
            return caController;
        }

        protected override void Start()
        {
            base.Start();

            // Unity calls OnEnable before Start, while m_canBeAddedToUpdateManager is still false,
            // so the first unscaled registration happens here; setting the flag lets later
            // OnEnable and OnDisable calls register and unregister.
            if (m_isUnscaledTimedEvent)
            {
                m_canBeAddedToUpdateManager = true;
                m_updateManager = Singleton<UpdateManager>.Instance;
                m_updateManager.RegisterUnscaledUpdate(this);
            }
            if (!m_dontForceInitialPosition)
            {
                UpdateInterpolation(0f);
            }
            // -1 lies below any timed trigger time of 0 or more, so a trigger at time 0 can fire
            // once the running time passes it.
            m_previousDeltaTime = -1f;
        }

        /// <summary>
        /// Any value without a case, Linear included, maps to the linear function.
        /// </summary>
        public static TinyTween.ScaleFunc GetTweenFunction(TinyTweenScaleEnum ttse)
        {
            switch (ttse)
            {
                case TinyTweenScaleEnum.QuadraticEaseIn:
                    return TinyTween.ScaleFuncs.QuadraticEaseIn;
                case TinyTweenScaleEnum.QuadraticEaseOut:
                    return TinyTween.ScaleFuncs.QuadraticEaseOut;
                case TinyTweenScaleEnum.QuadraticEaseInOut:
                    return TinyTween.ScaleFuncs.QuadraticEaseInOut;
                case TinyTweenScaleEnum.CubicEaseIn:
                    return TinyTween.ScaleFuncs.CubicEaseIn;
                case TinyTweenScaleEnum.CubicEaseOut:
                    return TinyTween.ScaleFuncs.CubicEaseOut;
                case TinyTweenScaleEnum.CubicEaseInOut:
                    return TinyTween.ScaleFuncs.CubicEaseInOut;
                case TinyTweenScaleEnum.QuarticEaseIn:
                    return TinyTween.ScaleFuncs.QuarticEaseIn;
                case TinyTweenScaleEnum.QuarticEaseOut:
                    return TinyTween.ScaleFuncs.QuarticEaseOut;
                case TinyTweenScaleEnum.QuarticEaseInOut:
                    return TinyTween.ScaleFuncs.QuarticEaseInOut;
                case TinyTweenScaleEnum.QuinticEaseIn:
                    return TinyTween.ScaleFuncs.QuinticEaseIn;
                case TinyTweenScaleEnum.QuinticEaseOut:
                    return TinyTween.ScaleFuncs.QuinticEaseOut;
                case TinyTweenScaleEnum.QuinticEaseInOut:
                    return TinyTween.ScaleFuncs.QuinticEaseInOut;
                case TinyTweenScaleEnum.SineEaseIn:
                    return TinyTween.ScaleFuncs.SineEaseIn;
                case TinyTweenScaleEnum.SineEaseOut:
                    return TinyTween.ScaleFuncs.SineEaseOut;
                case TinyTweenScaleEnum.SineEaseInOut:
                    return TinyTween.ScaleFuncs.SineEaseInOut;
                default:
                    return TinyTween.ScaleFuncs.Linear;
            }
        }

        public override void Trigger(Collider collider, GameObject sender)
        {
            if (CanTrigger(collider))
            {
                RequestPlay(collider, tweenFunction);
            }
        }

        /// <summary>
        /// Does nothing for an inactive object. The collider is stored for the completion call, the
        /// controller is fetched again if missing, and it receives the request with the direction
        /// and the queue-override flag.
        /// </summary>
        internal void RequestPlay(Collider collider, TinyTweenScaleEnum tweenFunction, bool reverse = false)
        {
            if (gameObject == null || !gameObject.activeInHierarchy)
            {
                return;
            }
           
            m_triggerCollider = collider;

            if (m_caController == null)
            {
                m_caController = GetQuickAnimationController();
            }
            m_caController.RequestPlay(this, tweenFunction, reverse, m_overrideAnimationQueue);
        }

        /// <summary>
        /// Inactive objects are ignored. Resetting m_previousDeltaTime lets timed triggers fire
        /// again from the start; the interpolation flag is computed here, so pose changes made
        /// after Play are not checked until the next Play.
        /// </summary>
        public void Play(bool reverse, TinyTweenScaleEnum tweenFunction)
        {
            if (gameObject == null || !gameObject.activeInHierarchy)
            {
                return;
            }
            m_previousDeltaTime = -1f;
            if (!reverse)
            {
                m_tweener.Start(0f, 1f, duration, GetTweenFunction(tweenFunction));
            }
            else
            {
                m_tweener.Start(1f, 0f, duration, GetTweenFunction(tweenFunction));
            }
            m_requiresInterpolation = (this.startPosition != targetPosition || this.startRotation != targetRotation || this.startScale != targetScale);
            m_running = true;
        }

        /// <summary>
        /// Clearing m_running keeps the completion handlers in UpdateAnimationEvent from firing for
        /// a stopped animation.
        /// </summary>
        public void ForceStop()
        {
            m_previousDeltaTime = -1f;
            m_tweener.Stop(TinyTween.StopBehavior.ForceComplete);
            m_running = false;
        }

        public override void DoUpdate()
        {
            if (!m_isUnscaledTimedEvent)
            {
                UpdateAnimationEvent();
            }
        }

        private void UpdateAnimationEvent()
        {
            // Only a running tween moves the pose and timed triggers; CurrentTime is the elapsed
            // tween time, so trigger times are measured from Play.
            if (m_tweener.State == TinyTween.TweenState.Running)
            {
                // Unscaled mode uses Time.unscaledDeltaTime, so the tween keeps advancing while
                // time is scaled.
                m_tweener.Update(m_isUnscaledTimedEvent ? Time.unscaledDeltaTime : Time.deltaTime);
                float currentValue = this.m_tweener.CurrentValue;
                if (m_requiresInterpolation)
                {
                    UpdateInterpolation(currentValue);
                }
                float currentTime = this.m_tweener.CurrentTime;
                UpdateHandlers(currentTime);
            }
            // Completion needs m_running set, a stopped tween and a value at or past EndValue; in
            // reverse EndValue is 0, so 0 >= 0 passes. Clearing m_running makes the handlers fire
            // once, and the controller is told the animation stopped.
            if (m_running && m_tweener.State == TinyTween.TweenState.Stopped && m_tweener.CurrentValue >= m_tweener.EndValue)
            {
                CallTriggers(m_handlersCallDelay, handlers, m_triggerCollider);
                m_running = false;
                m_caController.Stop(this);
            }
        }

        /// <summary>
        /// delta 0 gives the start pose, 1 the target and 0.5 a pose halfway between;
        /// Quaternion.Lerp returns a normalized rotation.
        /// </summary>
        public void UpdateInterpolation(float delta)
        {
            transform.localPosition = Vector3.Lerp(this.startPosition, targetPosition, delta);
            transform.localRotation = Quaternion.Lerp(this.startRotation, targetRotation, delta);
            transform.localScale = Vector3.Lerp(this.startScale, targetScale, delta);
        }

        public void DoUnscaledUpdate()
        {
            if (m_isUnscaledTimedEvent)
            {
                UpdateAnimationEvent();
            }
        }

        /// <summary>
        /// In unscaled mode the object re-registers for unscaled updates, but only once Start has
        /// set the flag; scaled mode uses the base handling.
        /// </summary>
        protected override void OnEnable()
        {
            if (m_isUnscaledTimedEvent)
            {
                if (m_canBeAddedToUpdateManager)
                {
                    if (m_updateManager == null)
                    {
                        m_updateManager = Singleton<UpdateManager>.Instance;
                    }
                    m_updateManager.RegisterUnscaledUpdate(this);
                }
            }
            else
            {
                base.OnEnable();
            }
        }

        protected override void OnDisable()
        {
            if (m_isUnscaledTimedEvent)
            {
                // Skipped while Game.applicationIsQuitting is set, so no UpdateManager singleton
                // lookup happens during shutdown.
                if (m_canBeAddedToUpdateManager && !Game.applicationIsQuitting)
                {
                    if (m_updateManager == null)
                    {
                        m_updateManager = Singleton<UpdateManager>.Instance;
                    }
                    m_updateManager.UnregisterUnscaledUpdate(this);
                }
            }
            else
            {
                base.OnDisable();
            }
        }

        /// <summary>
        /// Unscaled mode unregisters only if an UpdateManager reference exists; otherwise
        /// base.OnDisable is called.
        /// </summary>
        protected override void Disable()
        {
            if (m_isUnscaledTimedEvent)
            {
                if (m_updateManager)
                {
                    m_updateManager.UnregisterUnscaledUpdate(this);
                }
            }
            else
            {
                base.OnDisable();
            }
        }
    }
}
