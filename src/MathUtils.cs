using UnityEngine;

namespace Sellaren
{
    public static class MathUtils
    {
        #region Methods

        // --- Methods ---

        /// <summary>
        /// True when point lies on the side of the plane its normal points to.
        /// </summary>
        public static bool PointAbovePlane(Vector3 planeNormal, Vector3 planePoint, Vector3 point)
        {
            return Vector3.Dot(point - planePoint, planeNormal) > 0f;
        }

        /// <summary>
        /// The integer base-2 logarithm: the index of the highest set bit, so 1 gives 0, 2 gives 1
        /// and 0x400 gives 10; 0 gives 0.
        /// </summary>
        public static int GetLog2Fast(int value)
        {
            uint bits = (uint)value;
            int log = 0;

            while (bits > 1)
            {
                bits >>= 1;
                ++log;
            }

            return log;
        }

        #endregion
    }
}
