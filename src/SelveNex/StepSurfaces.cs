/*
 * Works out which footstep surface lies under a pawn. A downward raycast finds the ground, and an
 * override component on the hit object wins outright. Otherwise the vertex colour nearest the pawn
 * on the hit mesh collider is matched to the closest colour in a fixed table. Triangles, vertices
 * and colours are copied once per collider into a static cache shared by all instances, so later
 * probes avoid reading the mesh again. The result stays in CurrentStepSurface until the next probe
 * and falls back to None when nothing applies.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Sellaren.SelveNex
{
  public class StepSurfaces
  {
    //These colours is vertex painted on meshes to determine what surface it is. Remember to set vertex colour import setting in mesh importer when creating a new mesh. Change "Color Vertex Threshold" to fine tune vertecies changed. 
    private Dictionary<Color, StepSurfacesEnum> m_vertexColourToSoundSurface = new Dictionary<Color, StepSurfacesEnum>()
    {
      {new Color(0.9f, 0.9f, 0.9f), StepSurfacesEnum.Ice},
      {new Color(0f, 0.9f, 0.9f), StepSurfacesEnum.Snow},
      {new Color(1f, 0.5f, 0f), StepSurfacesEnum.CandyGrass},
      {new Color(0.5f, 0.5f, 0f), StepSurfacesEnum.Wood},
      {Color.green, StepSurfacesEnum.Grass},
      {new Color(0.9f, 0.7f, 0.5f), StepSurfacesEnum.Sand},
      {Color.grey, StepSurfacesEnum.Dirt},
      {Color.black, StepSurfacesEnum.Stone},
      {new Color(0f, 0.5f, 0.5f), StepSurfacesEnum.Swamp},
      {Color.blue, StepSurfacesEnum.Water},
      {new Color(1f, 0f, 0.5f), StepSurfacesEnum.CandyPath},
      {new Color(1f, 0f, 0f), StepSurfacesEnum.ChocoGround},
      {new Color(0.5f, 0f, 1f), StepSurfacesEnum.FireGround},
      {new Color(0.5f, 1f, 1f), StepSurfacesEnum.FirePath},
      {new Color(0f, 0.5f, 1f), StepSurfacesEnum.FireStonePath},
      {new Color(0.7f, 0.2f, 0.3f), StepSurfacesEnum.EvilForestGuts},
      {new Color(0.4f, 0.5f, 0.1f), StepSurfacesEnum.EvilForestGrass},
      {new Color(0.4f, 0.2f, 0f), StepSurfacesEnum.EvilForestMud},
      {new Color(0.5f, 0.8f, 0.8f), StepSurfacesEnum.MushroomIslandMushroom},
      {new Color(0.6f, 0.8f, 0.3f), StepSurfacesEnum.GelatoIslandGrass},
      {new Color(0.2f, 0.1f, 0.3f), StepSurfacesEnum.Metal},
      {new Color(0.5f, 0.6f, 0.7f), StepSurfacesEnum.EvilForestStone},
      {new Color(0.8f, 0.5f, 0f), StepSurfacesEnum.Prismo},
    };

    private StepSurfacesEnum m_currentStepSurface;

    public StepSurfaces() { m_currentStepSurface = StepSurfacesEnum.None; }

    public StepSurfacesEnum CurrentStepSurface { get { return m_currentStepSurface; } }

    public void ProbeFloorForStepsSound(Transform pawnTransform, int groundLayers)
    {
      StepSurfacesEnum newStepSurface = StepSurfacesEnum.None;

      // The ray starts 0.25 units up the pawn's own up axis and points down it, tests only
      // groundLayers and has no length limit.
      Ray probeRay = new Ray(pawnTransform.position + 0.25f * pawnTransform.up, -pawnTransform.up);
      RaycastHit probeHit;
      if (Physics.Raycast(probeRay, out probeHit, float.PositiveInfinity, groundLayers))
      {
        FootstepSurfaceOverride footstepSurfaceOverride = probeHit.transform.GetComponent<FootstepSurfaceOverride>();
        if (footstepSurfaceOverride != null)
        {
          newStepSurface = footstepSurfaceOverride.FootstepOverrideSurface;
        }
        else
        {
          MeshCollider meshCollider = probeHit.transform.GetComponent<MeshCollider>();
          if (meshCollider != null)
          {
            newStepSurface = CheckMeshSurface(meshCollider, pawnTransform, probeHit);
          }
        }
      }

      // Overwritten on every probe, so a miss or an unmatched hit resets the surface to None.
      m_currentStepSurface = newStepSurface;
    }

    private StepSurfacesEnum CheckMeshSurface(MeshCollider meshCollider, Transform pawnTransform, RaycastHit probeHit)
    {
      // An unreadable mesh returns None before anything is cached, so it is checked again on every
      // probe.
      if (!m_meshColliderCache.ContainsKey(meshCollider))
      {
        if (!meshCollider.sharedMesh.isReadable) { return StepSurfacesEnum.None; }

        MeshColliderCachedColours cachedData = new MeshColliderCachedColours();
        Mesh sharedMesh = meshCollider.sharedMesh;
        cachedData.meshColliderTriangles = sharedMesh.triangles;
        cachedData.meshColliderVertices = sharedMesh.vertices;
        cachedData.meshColliderColours = sharedMesh.colors;
        m_meshColliderCache[meshCollider] = cachedData;
      }

      // A mesh without vertex colours caches an empty colour array and always gives None.
      if (m_meshColliderCache[meshCollider].meshColliderColours.Length > 0)
      {
        float closestSqrMag = 100f;
        int closestVertexIndex = -1;
        // The pawn position is brought into the collider's local space to compare with the cached
        // vertices, which are stored as the mesh holds them.
        Vector3 localPos = meshCollider.transform.InverseTransformPoint(pawnTransform.position);

        MeshColliderCachedColours cachedData = m_meshColliderCache[meshCollider];

        // Picks whichever of the hit triangle's three vertices is nearest the pawn; the per-axis
        // test is a cheap reject before the squared compare, and the bound starts at 100 and then
        // shrinks to the best distance so far.
        for (int i = 0; i < 3; ++i)
        {
          // triangleIndex times 3 is the triangle's first entry in the index array, so triangle 5
          // uses entries 15, 16 and 17.
          int vertexIndex = cachedData.meshColliderTriangles[probeHit.triangleIndex * 3 + i];
          Vector3 worldVertPos = cachedData.meshColliderVertices[vertexIndex];
          Vector3 delta = worldVertPos - localPos;
          if (Mathf.Abs(delta.x) < closestSqrMag && Mathf.Abs(delta.y) < closestSqrMag && Mathf.Abs(delta.z) < closestSqrMag)
          {
            if (delta.sqrMagnitude < (closestSqrMag * closestSqrMag))
            {
              closestSqrMag = delta.magnitude;
              closestVertexIndex = cachedData.meshColliderTriangles[probeHit.triangleIndex * 3 + i];
            }
          }
        }

        if (closestVertexIndex >= 0)
        {
          // Finds the table colour nearest the vertex colour by RGB distance, ignoring alpha; for
          // vertex (0.95, 0.9, 0.9) the entry (0.9, 0.9, 0.9) is 0.05 away and gives Ice. Any
          // distance under 10 qualifies, so with channels in 0 to 1 the loop always settles on a
          // table key and the lookup below finds it.
          float closestDist = 10f;
          Color closestColor = Color.black;
          Color vertexColour = cachedData.meshColliderColours[closestVertexIndex];
          Vector3 vertexCV = new Vector3(vertexColour.r, vertexColour.g, vertexColour.b);
          foreach (Color surfaceColour in m_vertexColourToSoundSurface.Keys)
          {
            Vector3 checkCV = new Vector3(surfaceColour.r, surfaceColour.g, surfaceColour.b);
            float checkDist = (checkCV - vertexCV).magnitude;
            if (checkDist < closestDist)
            {
              closestDist = checkDist;
              closestColor = surfaceColour;
            }
          }

          return m_vertexColourToSoundSurface[closestColor];
        }
      }
      
      return StepSurfacesEnum.None;
    }

    /// <summary>
    /// Static and keyed by collider, so all instances share it; nothing in this class removes
    /// entries.
    /// </summary>
    static Dictionary<Collider, MeshColliderCachedColours> m_meshColliderCache = new Dictionary<Collider, MeshColliderCachedColours>();

    struct MeshColliderCachedColours
    {
      public int[] meshColliderTriangles;
      public Vector3[] meshColliderVertices;
      public Color[] meshColliderColours;
    }
  }
}
