// Stand-in for TinyTween's Tween<T>: moves a value from its start to its end over its duration, eased by a ScaleFunc, as Update is called.
namespace TinyTween
{
    public abstract class Tween<T> where T : struct
    {
        private T m_startValue;
        private T m_endValue;
        private T m_currentValue;
        private float m_duration;
        private float m_currentTime;
        private ScaleFunc m_scaleFunc;
        private TweenState m_state = TweenState.Stopped;

        public TweenState State
        {
            get { return m_state; }
        }

        public T CurrentValue
        {
            get { return m_currentValue; }
        }

        public T EndValue
        {
            get { return m_endValue; }
        }

        /// <summary>
        /// Seconds since Start, up to the duration.
        /// </summary>
        public float CurrentTime
        {
            get { return m_currentTime; }
        }

        public void Start(T start, T end, float duration, ScaleFunc scaleFunc)
        {
            m_startValue = start;
            m_endValue = end;
            m_currentValue = start;
            m_duration = duration;
            m_currentTime = 0f;
            m_scaleFunc = scaleFunc;
            m_state = TweenState.Running;
        }

        /// <summary>
        /// Advances a running tween; once its duration has passed it holds the end value and
        /// stops.
        /// </summary>
        public void Update(float deltaTime)
        {
            if (m_state != TweenState.Running)
            {
                return;
            }

            m_currentTime += deltaTime;
            if (m_currentTime >= m_duration)
            {
                Stop(StopBehavior.ForceComplete);
                return;
            }

            m_currentValue = Lerp(m_startValue, m_endValue, m_scaleFunc(m_currentTime / m_duration));
        }

        public void Stop(StopBehavior stopBehavior)
        {
            if (stopBehavior == StopBehavior.ForceComplete)
            {
                m_currentTime = m_duration;
                m_currentValue = m_endValue;
            }
            m_state = TweenState.Stopped;
        }

        protected abstract T Lerp(T start, T end, float progress);
    }
}
