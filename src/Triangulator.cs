using System.Collections.Generic;
using UnityEngine;

namespace Sellaren
{
    /// <summary>
    /// Splits a simple polygon into triangles by ear clipping.
    /// </summary>
    public static class Triangulator
    {
        #region Methods

        // --- Methods ---

        /// <summary>
        /// Returns three indices into points per triangle, each triangle wound the same way as
        /// the polygon; fewer than three points give no triangles. The points are not changed.
        /// </summary>
        public static int[] Triangulate(ref Vector2[] points)
        {
            List<int> indices = new List<int>();

            int n = points.Length;
            if (n < 3)
            {
                return indices.ToArray();
            }

            // The remaining polygon, always kept counter-clockwise.
            List<int> polygon = new List<int>(n);
            bool counterClockwise = Area(points) > 0f;
            for (int v = 0; v < n; ++v)
            {
                polygon.Add(counterClockwise ? v : (n - 1) - v);
            }

            // Each pass around the polygon must clip an ear; a polygon that lets none be clipped
            // (crossing edges) is left partly triangulated.
            int guard = 2 * polygon.Count;
            for (int v = polygon.Count - 1; polygon.Count > 2; )
            {
                if (guard-- <= 0)
                {
                    break;
                }

                int u = v;
                if (u >= polygon.Count) u = 0;
                v = u + 1;
                if (v >= polygon.Count) v = 0;
                int w = v + 1;
                if (w >= polygon.Count) w = 0;

                if (IsEar(points, polygon, u, v, w))
                {
                    int a = polygon[u];
                    int b = polygon[v];
                    int c = polygon[w];

                    if (counterClockwise)
                    {
                        indices.Add(a);
                        indices.Add(b);
                        indices.Add(c);
                    }
                    else
                    {
                        indices.Add(c);
                        indices.Add(b);
                        indices.Add(a);
                    }

                    polygon.RemoveAt(v);
                    guard = 2 * polygon.Count;
                }
            }

            return indices.ToArray();
        }

        #endregion


        #region Private Methods

        // --- Private Methods ---

        /// <summary>
        /// Twice the signed area; positive for a counter-clockwise polygon.
        /// </summary>
        private static float Area(Vector2[] points)
        {
            float area = 0f;

            for (int p = points.Length - 1, q = 0; q < points.Length; p = q++)
            {
                area += points[p].x * points[q].y - points[q].x * points[p].y;
            }

            return area;
        }

        private static bool IsEar(Vector2[] points, List<int> polygon, int u, int v, int w)
        {
            Vector2 a = points[polygon[u]];
            Vector2 b = points[polygon[v]];
            Vector2 c = points[polygon[w]];

            // A reflex or flat corner is no ear.
            if (Cross(a, b, c) <= 0f)
            {
                return false;
            }

            for (int p = 0; p < polygon.Count; ++p)
            {
                if (p == u || p == v || p == w)
                {
                    continue;
                }

                if (InsideTriangle(a, b, c, points[polygon[p]]))
                {
                    return false;
                }
            }

            return true;
        }

        private static float Cross(Vector2 a, Vector2 b, Vector2 c)
        {
            return (b.x - a.x) * (c.y - a.y) - (b.y - a.y) * (c.x - a.x);
        }

        private static bool InsideTriangle(Vector2 a, Vector2 b, Vector2 c, Vector2 p)
        {
            return Cross(a, b, p) >= 0f && Cross(b, c, p) >= 0f && Cross(c, a, p) >= 0f;
        }

        #endregion
    }
}
