/*
 * Serializable pool entry binding BaseObject to VFXPool object types.
 */
using System;

namespace Sellaren.SelveNex
{
    [Serializable]
    public class VFXPoolObject : GenericPoolObject<BaseObject, VFXPool.ObjectType>
    {
    }
}
