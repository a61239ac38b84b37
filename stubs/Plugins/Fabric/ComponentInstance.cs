// Stand-in for Fabric's ComponentInstance: one play of a component, on the object it plays for.
using UnityEngine;

namespace Fabric
{
    public class ComponentInstance
    {
        public GameObject _parentGameObject;
    }
}
