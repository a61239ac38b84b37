/*
 * Serializable pool entry binding BaseObject to HUDPool object types.
 */
using System;

namespace Sellaren.SelveNex
{
    [Serializable]
    public class HUDPoolObject : GenericPoolObject<BaseObject, HUDPool.ObjectType>
    {
    }
}
