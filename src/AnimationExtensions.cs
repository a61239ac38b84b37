/*
 * Extension methods that report whether an Animator parameter array holds a given parameter,
 * matched either by name or by name hash, scanning linearly and stopping at the first match.
 */
using UnityEngine;

namespace Sellaren
{
    public static class AnimationExtensions
    {
        public static bool HasParameter(this AnimatorControllerParameter[] parameters, string paramName)
        {
            for (int i = 0; i < parameters.Length; ++i)
            {
                if (parameters[i].name == paramName)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Compares nameHash instead of name, so the caller must pass the hash of the wanted name;
        /// an empty array returns false.
        /// </summary>
        public static bool HasParameter(this AnimatorControllerParameter[] parameters, int paramHash)
        {
            for (int i = 0; i < parameters.Length; ++i)
            {
                if (parameters[i].nameHash == paramHash)
                    return true;
            }
            return false;
        }
    }
}
