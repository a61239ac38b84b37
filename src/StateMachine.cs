using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Sellaren
{
    /// <summary>
    /// States are enum values. Per-state methods are found by name on the subclass, for example
    /// Idle_Update, Idle_EnterState, Idle_ExitState and Idle_LateUpdate, and missing ones fall back
    /// to DoNothing.
    /// </summary>
    public class StateMachine : BaseObject
    {
        #region Properties

        // --- Properties ---

        public Enum currentState
        {
            get
            {
                return m_currentState;
            }
            set
            {
                if (m_currentState == value) return; // it the value is the same do nothing

                // This runs before exitState, so inside the old state's exit method, currentState
                // and lastState already reflect the new state.
                ChangingState(value);

                // if there is a state, then call the exit state
                if (state.exitState != null)
                {
                    state.exitState();
                }

                // store the index and set the real state to current
                m_currentStateIdx = Convert.ToInt32(value);

                // set our state
                state = m_states[m_currentStateIdx];

                // call enter state, if its not null
                if (state.enterState != null)
                {
                    state.enterState();
                }

            }
        }

        #endregion

        #region Methods

        // --- Methods ---

        protected virtual void ChangingState(Enum value)
        {
            lastState = m_currentState;
            timeEnteredState = UpdateManager.time;     // Sets the time of when it entered state
            m_currentState = value;                    // Sets the new state
        }
        
        protected float TimeInCurrentState()
        {
            return UpdateManager.time - timeEnteredState;
        }

        // Creates array based on the enum provided
        public void InitializeStates<T>()
        {
            int stateCount;
            T[] stateEnums;
            string[] stateEnumNames;
            Type type = typeof(T);

            // get our enum name arrays, only call the Enum.GetValues<T> and GetNames once
            if (!m_enumTypes.ContainsKey(type))
            {
                // The setter indexes m_states by numeric value, but the array is built in
                // GetValues order. T's values must therefore run 0, 1, 2 with no gaps; with Idle =
                // 0, Run = 5, setting Run indexes past a two-element array.
                stateEnums = (T[])Enum.GetValues(type);
                stateCount = stateEnums.Length;
                stateEnumNames = new string[stateCount];

                for (int i = 0; i < stateCount; ++i)
                {
                    stateEnumNames[i] = stateEnums[i].ToString();
                }

                // The cache is static and shared by every machine, so names are computed once per
                // enum type.
                m_enumTypes.Add(type, stateEnumNames);
            }
            else
            {
                stateEnumNames = m_enumTypes[type];
                stateCount = stateEnumNames.Length;
            }
            
            // create our states
            m_states = new State[stateCount];

            for (int i = 0; i < stateCount; ++i)
            {
                m_states[i] = new State();

                string stateName = stateEnumNames[i].ToString();

                m_states[i].doUpdate = ConfigureDelegate<Action>("Update", DoNothing, stateName);
                m_states[i].enterState = ConfigureDelegate<Action>("EnterState", DoNothing, stateName);
                m_states[i].exitState = ConfigureDelegate<Action>("ExitState", DoNothing, stateName);
                m_states[i].doLateUpdate = ConfigureDelegate<Action>("LateUpdate", DoNothing, stateName);
            }
        }

        private T ConfigureDelegate<T>(string methodRoot, T Default, string stateName) where T : class
        {
            // get our method
            MethodInfo m = GetType().GetMethod(stateName + "_" + methodRoot, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.FlattenHierarchy | BindingFlags.InvokeMethod);

            // if the method isnt there, return the default
            if (m == null)
                return Default;

            // return the delegate
            return Delegate.CreateDelegate(typeof(T), this, m) as T;
        }



        // StateMachine update method.
        // Calls our state methods
        public void SMUpdate()
        {
            // The global hook always runs before the state's method.
            EarlyGlobalUpdate();
            state.doUpdate();
        }

        public void LateSMUpdate()
        {
            // LateGlobalUpdate also runs before the state's late method.
            LateGlobalUpdate();
            state.doLateUpdate();
        }

        protected virtual void EarlyGlobalUpdate() { }
        protected virtual void LateGlobalUpdate() { }

        #endregion


        #region Static Methods

        // --- Static Methods ---

        static void DoNothing() { }

        #endregion

        #region Member Variables

        // --- Member Variables ---


        [NonSerialized]
        [HideInInspector]
        public Enum lastState;                    // Last state we were in
        protected Enum queueCommand;              // Command to switch to a new state next frame
        protected float timeEnteredState;         // Float with the time we entered the state


        private Enum m_currentState;                                          // Current state we are in
        private int m_currentStateIdx;                                        // Current state idx
        private State[] m_states;                                             // Array of methods for each state
        private static Dictionary<Type, string[]> m_enumTypes = new Dictionary<Type, string[]>();    // Dictionary of enumerated types and their values

        /// <summary>
        /// Placeholder of DoNothing actions, so the first transition's exit call and updates before
        /// any state is set have something to run.
        /// </summary>
        [NonSerialized]
        public State state = new State();

        #endregion

        #region Nested Types
        // --- Nested Types ---

        public class State
        {
            public string stateName;                   // name of our state

            public Action doUpdate = DoNothing;        // Update method for state
            public Action doLateUpdate = DoNothing;    // Late update method for state
            public Action enterState = DoNothing;      // Method called when entering the state
            public Action exitState = DoNothing;       // Method called on exiting the state
        }
        #endregion
    }
}
