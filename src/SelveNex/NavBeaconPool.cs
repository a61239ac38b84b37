/*
 * Object pool for beacon particle objects, indexed by ObjectType values cast to int.
 */
namespace Sellaren.SelveNex
{
    public class NavBeaconPool : GenericObjectPool<ParticleObject, NavBeaconPool.ObjectType, NavBeaconPool>
    {
        [UnityEngine.SerializeField]
        private NavBeaconObject[] m_navBeaconObjects = new NavBeaconObject[0];
        
        protected override void Awake()
        {
            // The inspector array is assigned before base.Awake so that the base pool builds from
            // it.
            m_objectPoolArray = m_navBeaconObjects;
            base.Awake();
        }

        public enum ObjectType : int
        {
            NavBeacon = 0,
            NavBeaconQuest = 1,
        }
    }
}
