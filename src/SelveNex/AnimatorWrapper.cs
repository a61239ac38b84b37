/*
 * Each listened parameter hash keeps a multicast delegate in m_listeners and its last seen bool in
 * m_lastValues, and a hash is watched only while it has at least one listener. Changes are found
 * in two ways: SetBool and SetTrigger compare right after writing, and LateUpdate polls every
 * watched hash once per frame. Both paths go through CheckParameter, which stores the new value
 * before calling listeners, so each change is reported once.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Sellaren.SelveNex
{
    /// <summary>
    /// Sets and reads parameters on the object's Animator and tells listeners when a listened
    /// parameter changes, whether the change came through here or from the animation itself
    /// (checked every frame). Listeners get the parameter's hash.
    /// </summary>
    [RequireComponent(typeof(Animator))]
    public class AnimatorWrapper : MonoBehaviour
    {
        public delegate void ParameterChangedDelegate(int paramHash);

        private Animator m_animator;
        private Dictionary<int, ParameterChangedDelegate> m_listeners = new Dictionary<int, ParameterChangedDelegate>();
        private Dictionary<int, bool> m_lastValues = new Dictionary<int, bool>();
        private List<int> m_changed = new List<int>();

        /// <summary>
        /// The Animator is looked up on first use and then cached, and RequireComponent ensures
        /// that GetComponent finds one.
        /// </summary>
        private Animator animator
        {
            get
            {
                if (m_animator == null)
                {
                    m_animator = GetComponent<Animator>();
                }
                return m_animator;
            }
        }

        public void SetBool(int paramHash, bool value)
        {
            animator.SetBool(paramHash, value);
            CheckParameter(paramHash);
        }

        public bool GetBool(int paramHash)
        {
            return animator.GetBool(paramHash);
        }

        public void SetTrigger(int paramHash)
        {
            // CheckParameter reads the watched value with GetBool, so the trigger is compared as a
            // bool right after it is set.
            animator.SetTrigger(paramHash);
            CheckParameter(paramHash);
        }

        /// <summary>
        /// Adding the same listener twice calls it twice; each Remove takes one away.
        /// </summary>
        public void AddParameterListener(int paramHash, ParameterChangedDelegate listener)
        {
            ParameterChangedDelegate listeners;
            m_listeners.TryGetValue(paramHash, out listeners);
            // For a new hash, TryGetValue leaves listeners null, and adding a delegate to null
            // gives just that delegate, so the first add needs no special case.
            m_listeners[paramHash] = listeners + listener;

            // The baseline is read only when the hash is first watched, so adding a listener never
            // reports the value that is already present, and later adds keep the existing
            // baseline.
            if (!m_lastValues.ContainsKey(paramHash))
            {
                m_lastValues[paramHash] = animator.GetBool(paramHash);
            }
        }

        public void RemoveParameterListener(int paramHash, ParameterChangedDelegate listener)
        {
            ParameterChangedDelegate listeners;
            if (m_listeners.TryGetValue(paramHash, out listeners))
            {
                listeners -= listener;
                // Removing the last listener stops watching the hash and drops its baseline, so
                // the value is read again on the next add.
                if (listeners == null)
                {
                    m_listeners.Remove(paramHash);
                    m_lastValues.Remove(paramHash);
                }
                else
                {
                    m_listeners[paramHash] = listeners;
                }
            }
        }

        private void LateUpdate()
        {
            // Listeners may add or remove listeners while being called, so the changed hashes
            // are gathered first.
            m_changed.Clear();
            foreach (KeyValuePair<int, bool> entry in m_lastValues)
            {
                if (animator.GetBool(entry.Key) != entry.Value)
                {
                    m_changed.Add(entry.Key);
                }
            }

            for (int i = 0; i < m_changed.Count; i++)
            {
                CheckParameter(m_changed[i]);
            }
        }

        private void CheckParameter(int paramHash)
        {
            bool lastValue;
            if (!m_lastValues.TryGetValue(paramHash, out lastValue))
            {
                return;
            }

            bool value = animator.GetBool(paramHash);
            if (value == lastValue)
            {
                return;
            }

            // The value is stored before listeners run, so if a listener sets the same parameter
            // again, or the next LateUpdate polls it, the change is compared against the new
            // baseline and not reported twice.
            m_lastValues[paramHash] = value;

            ParameterChangedDelegate listeners;
            if (m_listeners.TryGetValue(paramHash, out listeners))
            {
                listeners(paramHash);
            }
        }
    }
}
