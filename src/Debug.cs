/*
 * Forwards each call unchanged to UnityEngine.Debug and keeps no state of its own: every log level
 * has one overload without a context object and one with it, and isDebugBuild reads Unity's flag
 * afresh on each access.
 */
using UnityEngine;

namespace Sellaren
{
    /// <summary>
    /// The game's log, handed on to Unity's. Code in the Sellaren namespaces reaches it as Debug.
    /// </summary>
    public static class Debug
    {
        #region Properties

        // --- Properties ---

        public static bool isDebugBuild
        {
            get { return UnityEngine.Debug.isDebugBuild; }
        }

        #endregion


        #region Methods

        // --- Methods ---

        public static void Log(object message)
        {
            UnityEngine.Debug.Log(message);
        }

        /// <summary>
        /// Object here is UnityEngine.Object through the using directive, not System.Object;
        /// Unity's console highlights that object when the logged entry is selected.
        /// </summary>
        public static void Log(object message, Object context)
        {
            UnityEngine.Debug.Log(message, context);
        }

        public static void LogWarning(object message)
        {
            UnityEngine.Debug.LogWarning(message);
        }

        public static void LogWarning(object message, Object context)
        {
            UnityEngine.Debug.LogWarning(message, context);
        }

        public static void LogError(object message)
        {
            UnityEngine.Debug.LogError(message);
        }

        public static void LogError(object message, Object context)
        {
            UnityEngine.Debug.LogError(message, context);
        }

        #endregion
    }
}
