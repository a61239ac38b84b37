/*
 * Scatters pawn populations over an area. PreAwake drops entries without a prefab, then builds a
 * triangle mesh, either from the whole NavMesh triangulation or from the points polygon
 * triangulated in the XZ plane. It turns the triangle areas into a cumulative distribution and
 * spawns each population's randomly sized group through the pawn manager. GetRandomPosition picks
 * a triangle with probability proportional to its area and a uniform point inside it, so
 * Initialize must run before any position is requested. OnPawnSpawn applies a random customisation
 * preset to the pawn it is given and keeps it in m_spawnedPopulation.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using Sellaren;
using Sellaren.SelveNex;

namespace Sellaren
{
    public class Habitat : BaseObject
    {
        /// <summary>
        /// Group size comes from Game.Instance.random.Range(min, max); an empty
        /// customisationPresetIDs list leaves pawns uncustomised.
        /// </summary>
        [Serializable]
        internal struct Population
        {
            public int min;
            public int max;
            public Pawn prefab;
            public List<string> customisationPresetIDs;
        }

        [SerializeField, HideInInspector] bool m_useNavMesh;
        [SerializeField, HideInInspector] List<Population> m_population = new List<Population>();
        /// <summary>
        /// Local offsets from the transform, used as polygon vertices when the NavMesh is not used.
        /// </summary>
        public Vector3[] points;

        Vector3[] m_nmPoints;
        /// <summary>
        /// After Initialize, entry i holds the share of total area covered by triangles 0 through
        /// i, so the last entry is about 1.
        /// </summary>
        float[] m_areas;
        int[] m_indices;
        int m_triangleCount;

        List<Pawn> m_spawnedPopulation = new List<Pawn>();

        protected override void Start()
        {
            base.Start();
            MeshRenderer mr = GetComponent<MeshRenderer>();
            if (mr != null)
                mr.enabled = false;
        }

        public override bool PreAwake(int stage)
        {
            // Walks backwards so RemoveAt never shifts an unvisited entry into the index just
            // checked.
            for (int i = m_population.Count - 1; i >= 0; i--)
            {
                if (m_population[i].prefab == null)
                    m_population.RemoveAt(i);
            }

            if (stage == 0)
            {
                transform = this.transform;
                gameObject = this.gameObject;
            }

            // The mesh must exist first because Populate samples its positions from it.
            SetupSpawnMesh();

            Populate();

            return true;
        }

        protected override void Awake()
        {
            base.Awake();
            
            
            // PreAwake(0) runs here only while awoken is still false, and setting the flag keeps
            // it from running a second time.
            if ( !awoken)
            {
                PreAwake(0);
                awoken = true;
            }
        }
        
        private void SetupSpawnMesh()
        {
            if (m_useNavMesh)
            {
                var triangulation = NavMesh.CalculateTriangulation();

                m_nmPoints = triangulation.vertices;
                m_indices = triangulation.indices;

                Initialize(m_nmPoints, m_indices);
            }
            else
            {
                // The returned indices refer to positions in points, so the two arrays must keep
                // the same order.
                m_indices = Triangulate(ref points);
                Initialize(points, m_indices);
            }
        }

        void Populate()
        {
            int count = m_population.Count;
            // SamplePosition takes a bit mask of areas, so the Walkable area index is turned into
            // its single bit.
            int areamask = 1 << NavMesh.GetAreaFromName("Walkable");
            for (int i = 0; i < count; i++)
            {
                var pops = m_population[i];
                var size = Game.Instance.random.Range(pops.min, pops.max);
                for (int j = 0; j < size; ++j)
                {
                    Vector3 pos = GetRandomPosition();
                    NavMeshHit navMeshHit;
                    // A point with no walkable NavMesh within 3 units is skipped, so a group can
                    // end up smaller than its drawn size.
                    if (NavMesh.SamplePosition(pos, out navMeshHit, 3f, areamask))
                    {
                        SelveNex.SelveNexGame.ATInstance.pawnManager.Spawn(pops, 
                            navMeshHit.position, 
                            Quaternion.Euler(0, Game.Instance.random.value * 360, 0), 
                            transform, 
                            this);
                    }
                }
            }
        }

        private static void SetupCustomisation(Pawn pawn, Population population)
        {
            var custom = pawn.GetComponent<PawnCustomization>();
            if (custom == null)
                return;
            int r = Game.Instance.random.Range(0, population.customisationPresetIDs.Count);
            custom.SetID(population.customisationPresetIDs[r]);
        }

        internal void OnPawnSpawn(Pawn pawn, Population pop)
        {
            if(pop.customisationPresetIDs.Count != 0)
                SetupCustomisation(pawn, pop);
            m_spawnedPopulation.Add(pawn);
            
            SetupVoice(pawn);
        }

        protected virtual void SetupVoice(Pawn pawn) { }
        
        private void Initialize(Vector3[] points, int[] indices)
        {
            float sum = 0.0f;

            // Indices beyond the last full group of three are ignored.
            m_triangleCount = indices.Length / 3;

            m_areas = new float[m_triangleCount];

            // get the cumulative sum of areas.
            for (int i = 0; i < m_triangleCount; ++i)
            {
                int index = i * 3;

                var x = points[indices[index]];
                var y = points[indices[index + 1]];
                var z = points[indices[index + 2]];

                // The cross product's length is the area of the parallelogram spanned by two
                // edges; half of it is the triangle's area.
                var cross = Vector3.Cross((x - y), (x - z));

                m_areas[i] = cross.magnitude * 0.5f;
                sum += m_areas[i];
            }

            float currentProbability = 0.0f;

            for (int i = 0; i < m_triangleCount; i++)
            {
                // Example: areas 2 and 6 sum to 8, giving cumulative entries 0.25 and 1.0.
                float currentArea = m_areas[i] / sum;
                m_areas[i] = currentProbability + currentArea;
                currentProbability += currentArea;
            }
        }

        /// <summary>
        /// Returns random point on surface of mesh, uniformly weighted by area, using barycentric weights.
        /// </summary>
        public Vector3 GetRandomPosition()
        {
            var point = m_useNavMesh ? m_nmPoints : points;
            int sampleIndex = 0;
            float sample = Game.Instance.random.value;

            // find the index to sample
            for (int i = 0; i < m_areas.Length; i++)
            {
                // With entries 0.25 and 1.0, a sample of 0.4 picks triangle 1; if rounding leaves
                // every entry at or below the sample, sampleIndex stays 0 and the first triangle
                // is used.
                if (m_areas[i] > sample)
                {
                    sampleIndex = i * 3;
                    break;
                }
            }

            float randomOne = Game.Instance.random.value;
            float randomTwo = Game.Instance.random.value;


            // weight used for selecting random point along line AB
            Vector3 a = point[m_indices[sampleIndex]];
            Vector3 b = point[m_indices[sampleIndex + 1]];
            Vector3 c = point[m_indices[sampleIndex + 2]];

            // find random point along line AB
            Vector3 ab = (((1 - randomOne) * a) + (randomOne * b));

            // The square root matters because the triangle's width grows linearly away from c; a
            // plain uniform weight would bunch points near c.
            Vector3 p = ((1 - Mathf.Sqrt(randomTwo)) * c) + (Mathf.Sqrt(randomTwo) * ab);
            // The points are local offsets; the NavMesh vertices are already world positions.
            return m_useNavMesh ? p : p + transform.position;
        }

        int[] Triangulate(ref Vector3[] vertices)
        {

            // Only x and z are passed on, so the polygon is triangulated as seen from above, while
            // Initialize still measures areas on the full 3D points.
            Vector2[] cleanIn = new Vector2[points.Length];

            for (int i = 0; i < points.Length; i++)
            {
                cleanIn[i] = new Vector2(points[i].x, points[i].z);
            }

            return Triangulator.Triangulate(ref cleanIn);
        }

    }
}
