/*
 * Serializable GenericPoolObject specialised for ParticleObject and NavBeaconPool.ObjectType, used
 * as the element type of NavBeaconPool's inspector array.
 */
namespace Sellaren.SelveNex
{
    [System.Serializable]
    public class NavBeaconObject : GenericPoolObject<ParticleObject, NavBeaconPool.ObjectType>
    {
    
    }
}
