/*
 * Serializable pool entry binding BaseObject to GeneralPool object types.
 */
using System;

namespace Sellaren.SelveNex
{
    [Serializable]
    public class GeneralPoolObject : GenericPoolObject<BaseObject, GeneralPool.ObjectType>
    {
    }
}
