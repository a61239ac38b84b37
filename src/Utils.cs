using System.Collections;
using UnityEngine;

namespace Sellaren
{
    /// <summary>
    /// Small helpers shared by the triggers, the camera and the controllers: change states,
    /// projections onto lines and planes, signed angles and real-time waits.
    /// </summary>
    public static class Utils
    {
        #region Change State

        // --- Change State ---

        /// <summary>
        /// The value a flag takes when the change is applied to its current value.
        /// </summary>
        public static bool GetNewValue(ChangeState changeState, bool currentValue)
        {
            switch (changeState)
            {
                case ChangeState.Enable:    return true;
                case ChangeState.Disable:   return false;
                case ChangeState.Toggle:    return !currentValue;
                default:                    return currentValue;
            }
        }

        #endregion


        #region Projections

        // --- Projections ---

        /// <summary>
        /// The point of the line through linePoint along lineVector that is nearest to point.
        /// </summary>
        public static Vector3 ProjectPointOnLine(Vector3 linePoint, Vector3 lineVector, Vector3 point)
        {
            return linePoint + Vector3.Project(point - linePoint, lineVector);
        }

        /// <summary>
        /// The point of the plane through planePoint with the given normal that is nearest to
        /// point.
        /// </summary>
        public static Vector3 ProjectPointOnPlane(Vector3 planeNormal, Vector3 planePoint, Vector3 point)
        {
            return point - Vector3.Project(point - planePoint, planeNormal);
        }

        /// <summary>
        /// The vector with its part along the plane normal removed.
        /// </summary>
        public static Vector3 ProjectVectorOnPlane(Vector3 planeNormal, Vector3 vector)
        {
            return vector - Vector3.Project(vector, planeNormal);
        }

        #endregion


        #region Angles

        // --- Angles ---

        /// <summary>
        /// The angle in degrees from one vector to the other about the world up axis, positive
        /// clockwise seen from above.
        /// </summary>
        public static float SignedAngle(Vector3 from, Vector3 to)
        {
            return SignedAngle(from, to, Vector3.up);
        }

        /// <summary>
        /// The angle in degrees from one vector to the other, negative when the turn goes the
        /// other way about the axis.
        /// </summary>
        public static float SignedAngle(Vector3 from, Vector3 to, Vector3 axis)
        {
            float angle = Vector3.Angle(from, to);

            return Vector3.Dot(axis, Vector3.Cross(from, to)) < 0f ? -angle : angle;
        }

        #endregion


        #region Interpolation

        // --- Interpolation ---

        /// <summary>
        /// Where value lies between a and b, from 0 at a to 1 at b, measured along the line from a
        /// to b and clamped to 0..1.
        /// </summary>
        public static float InverseVector3Lerp(Vector3 a, Vector3 b, Vector3 value)
        {
            Vector3 ab = b - a;
            float lengthSqr = Vector3.Dot(ab, ab);

            if (lengthSqr <= 0f)
            {
                return 0f;
            }

            return Mathf.Clamp01(Vector3.Dot(value - a, ab) / lengthSqr);
        }

        #endregion


        #region Coroutines

        // --- Coroutines ---

        /// <summary>
        /// Waits in real time, so the wait goes on while time is scaled or the game is paused.
        /// </summary>
        public static IEnumerator WaitForRealSeconds(float seconds)
        {
            float endTime = Time.realtimeSinceStartup + seconds;

            while (Time.realtimeSinceStartup < endTime)
            {
                yield return null;
            }
        }

        #endregion
    }
}
