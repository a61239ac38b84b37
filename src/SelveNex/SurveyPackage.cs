/*
 * Converts world-space marker positions and directions into coordinates on a 2D map image for each
 * game region. Each MapColliderDef pairs a region with a main and a sub BoxCollider plus axis
 * flags, and its getters pick the main or sub set by one bool. MapColliders finds the def by
 * region and takes the marker's offset from the collider's center. It then reads the collider's
 * x/z axes (swapped if flagged), flips signs as flagged, and scales by image size over collider
 * size. m_mapImageWidth and m_mapImageHeight are shared by every conversion and must be set
 * beforehand, since a zero image size scales every point to zero.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Sellaren.SelveNex
{    
    /// <summary>
    /// Per-region settings. The main collider and flags are used when the bool is false and the Sub
    /// variants when it is true. swapAxis reads the collider's z as map x and its x as map y, and
    /// inverseX/inverseY negate the matching map axis before scaling.
    /// </summary>
    [Serializable]
    public class MapColliderDef
    {
        public GameRegion islandType;
        public BoxCollider mapCollider;
        public BoxCollider mapSubCollider;
        public bool swapAxis;
        public bool inverseY;
        public bool inverseX;
        public bool swapAxisSubCollider;
        public bool inverseYSubCollider;
        public bool inverseXSubCollider;
        public Vector3 eulerMarkersRotation = Vector3.zero;
        public Vector3 eulerMarkersRotationSubCollider = Vector3.zero;

        /// <summary>
        /// Each getter returns the sub-collider value for true and the main value for false.
        /// Callers pass the same bool to all of them, so the collider and its flags stay paired.
        /// </summary>
        public BoxCollider GetCollider(bool isSecondMap)
        {
            if (isSecondMap)
            {
                return mapSubCollider;
            }
            else
            {
                return mapCollider;
            }
        }

        public bool GetSwapAxis(bool isSecondMap)
        {
            if (isSecondMap)
            {
                return swapAxisSubCollider;
            }
            else
            {
                return swapAxis;
            }
        }

        public bool GetInverseY(bool isSecondMap)
        {

            if (isSecondMap)
            {
                return inverseYSubCollider;
            }
            else
            {
                return inverseY;
            }
        }

        public bool GetInverseX(bool isSecondMap)
        {

            if (isSecondMap)
            {
                return inverseXSubCollider;
            }
            else
            {
                return inverseX;
            }
        }

        /// <summary>
        /// Only returns the stored Euler angles; MapColliders never reads them.
        /// </summary>
        public Vector3 GetRotationForMapCollider(bool isSecondMap)
        {
            if (isSecondMap)
            {
                return eulerMarkersRotationSubCollider;
            }
            else
            {
                return eulerMarkersRotation;
            }
        }  
    }
    

    public class MapColliders : Singleton<MapColliders>
    {
        [SerializeField]
        private List<MapColliderDef> m_maps;

        [HideInInspector]
        public float m_mapImageWidth;
        [HideInInspector]
        public float m_mapImageHeight;

        /// <summary>
        /// Linear search that returns the first def whose islandType matches, or null if none does.
        /// </summary>
        public MapColliderDef GetMapColliderDef(GameRegion islandType)
        {
            MapColliderDef map = m_maps.Find(x => x.islandType == islandType);

            return map;
        }
        public Vector3 GetPointInMapCollider(GameRegion islandType, Vector3 markerPosition, bool isSecondLevel = false)
        {
            // The region must have an entry, because the overload below dereferences the def at
            // once.
            MapColliderDef map = m_maps.Find(x => x.islandType == islandType);

            return GetPointInMapCollider(map, markerPosition, isSecondLevel);
        }


        /// <summary>
        /// Worked example with no flags set: collider size (100, _, 50), image 200x100, and a
        /// marker 10 along x and 5 along z from the center. That gives point (10, 5), then x = 10 *
        /// (200/100) * -1 = -20 and y = 5 * (100/50) * -1 = -10, for a result of (-20, -10, 0).
        /// </summary>
        public Vector3 GetPointInMapCollider(MapColliderDef map, Vector3 markerPosition, bool isSecondLevel = false)
        {
            BoxCollider mapCollider = map.GetCollider(isSecondLevel);

            float width = mapCollider.size.x;
            float height = mapCollider.size.z;

      
            // Offset from the collider's center in world axes. Only x and z are read, so height
            // differences are ignored.
            Vector3 boundsDist = markerPosition - GetColliderPosition(mapCollider);

            Vector3 point;
            // When swapped, the collider's z extent becomes the map width and its x extent the
            // height, so each scale factor below stays matched to the axis it scales.
            if (map.GetSwapAxis(isSecondLevel))
            {
                width = mapCollider.size.z;
                height = mapCollider.size.x;

                point = new Vector3(boundsDist.z, boundsDist.x);
            }
            else
            {
                point = new Vector3(boundsDist.x, boundsDist.z);
            }

            if (map.GetInverseY(isSecondLevel))
            {
                point.y *= -1;
            }
            if (map.GetInverseX(isSecondLevel))
            {
                point.x *= -1;
            }

            // The trailing * -1 negates both axes after the optional inversions, so a set inverse
            // flag cancels this flip on its axis.
            point.x *= (m_mapImageWidth / width)*-1;
            point.y *= (m_mapImageHeight / height)*-1;

            return point;
        }

        /// <summary>
        /// Applies the same swap and inversions as GetPointInMapCollider to a direction, but with
        /// no scaling and no final negation. With swap set, y becomes 0; without it, y passes
        /// through unchanged.
        /// </summary>
        public Vector3 GetMarkerForward(MapColliderDef map, Vector3 markerForward, bool isSecondLevel = false)
        {
            Vector3 finalMarkerForward = markerForward;

            if (map.GetSwapAxis(isSecondLevel))
            {
                finalMarkerForward = new Vector3(markerForward.z, 0, markerForward.x);
            }
            if (map.GetInverseY(isSecondLevel))
            {
                finalMarkerForward.z *= -1;
            }
            if (map.GetInverseX(isSecondLevel))
            {
                finalMarkerForward.x *= -1;
            }

            return finalMarkerForward;
        }


        /// <summary>
        /// Uses the same vertical axis choice as GetPointInMapCollider, scaled by image height over
        /// that extent, but with no final negation and inverseX ignored. With the example above (z
        /// extent 50, image height 100, offset 5), this returns 10 where the point's y is -10.
        /// </summary>
        public float GetMapOffset(GameRegion islandType, Vector3 markerPosition, bool isSecondLevel = false)
        {
            float posToOffset = 0;

            MapColliderDef map = m_maps.Find(x => x.islandType == islandType);

            BoxCollider collider = map.GetCollider(isSecondLevel); 

            float F = collider.size.z;

            Vector3 position = markerPosition - GetColliderPosition(collider);

            if (map.GetSwapAxis(isSecondLevel))
            {
                F = collider.size.x;

                posToOffset = position.x;
            }
            else
            {
                posToOffset = position.z;
            }

            if (map.GetInverseY(isSecondLevel))
            {
                posToOffset *= -1;
            }

            posToOffset *= (m_mapImageHeight / F);

            return posToOffset;
        }

        /// <summary>
        /// World position of the collider's transform plus its local center. The center is added
        /// without applying the transform's rotation or scale.
        /// </summary>
        Vector3 GetColliderPosition(BoxCollider mapCollider)
        {
            return mapCollider.transform.position + mapCollider.center;
        }
    }
}
