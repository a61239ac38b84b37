/*
 * Serializable pool entry binding SeaLoot to LootPool object types.
 */
using System;

namespace Sellaren.SelveNex
{
    [Serializable]
    public class LootPoolObject : GenericPoolObject<SeaLoot, LootPool.ObjectType>
    {
    }
}
