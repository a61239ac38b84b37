// Stand-in for Fabric's EventListener: marks the Fabric Component on its GameObject as played by the event with id _eventID.
using UnityEngine;

namespace Fabric
{
    public class EventListener : MonoBehaviour
    {
        public int _eventID;
    }
}
