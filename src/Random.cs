/*
 * Extends System.Random with Unity-style helpers, so a seeded instance gives a repeatable stream
 * of floats, ranges, rotations and circle points; every helper draws from Sample(), so results
 * depend only on the seed and the order of calls.
 */
using UnityEngine;

namespace Sellaren
{
    public class Random : System.Random
    {
        #region Properties

        // --- Properties ---

        public Random(int seed)
            : base(seed) { }

        public float value
        {
            get { return (float)Sample(); }
        }

        public Quaternion rotation
        {
            get
            {
                return Quaternion.Euler((float)Sample() * 360f, (float)Sample() * 360f,
                    (float)Sample() * 360f);
            }
        }

        #endregion

        #region Methods

        // --- Methods ---

        public int Range(int min, int max)
        {
            // Next excludes max, so Range(0, 3) returns 0, 1 or 2.
            return Next(min, max);
        }

        public float Range(float min, float max)
        {
            return min + (max - min) * value;
        }

        public float Range(MinMax range)
        {
            return range.min + (range.max - range.min) * value;
        }

        public Vector2 insideUnitCircle
        {
            get
            {
                float radius = (float)Sample();
                float angle = (float)Sample();
                
                // 0 length degenerates into not calculating anything for y
                if (angle == 0)
                {
                    angle = 0.0001f;
                }
    
                // Swap to make angle the smaller one
                if (angle < radius)
                {
                    float temp = angle;
                    angle = radius;
                    radius = temp;
                }
                // The larger sample sets the length and the smaller one divided by it sets the
                // turn: samples 0.4 and 0.8 give length 0.8 at angle π, about (-0.8, 0).
                return new Vector2(angle * Mathf.Cos((2 * Mathf.PI) * radius / angle), angle * Mathf.Sin((2 * Mathf.PI) * radius / angle));
            }
        }

        #endregion
    }
}
