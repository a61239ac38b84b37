/*
 * An asset that maps GameRegion values to entries holding a region name, searched linearly.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Sellaren.SelveNex
{
    [System.Serializable]
    public class GameRegionEntry
    {
        public GameRegion regionType;
        public string regionName;
    }

    [CreateAssetMenu(menuName = "SelveNex/GameRegionDB")]
    public class GameRegionDatabase : ScriptableObject
    {
        [SerializeField] List<GameRegionEntry> regions;

        public GameRegionEntry GetFromType(GameRegion region)
        {
            // Returns the first entry whose regionType matches, so any later duplicates are never
            // reached. Returns null when nothing matches.
            for (int i = 0; i < regions.Count; i++)
            {
                if (regions[i].regionType == region)
                {
                    return regions[i];
                }
            }
            return null;
        }
    }
}
