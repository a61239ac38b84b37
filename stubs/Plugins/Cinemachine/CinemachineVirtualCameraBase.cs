// Stand-in for Cinemachine's CinemachineVirtualCameraBase: keeps a virtual camera's priority; drives no camera.
using UnityEngine;

namespace Cinemachine
{
    public abstract class CinemachineVirtualCameraBase : MonoBehaviour
    {
        [SerializeField]
        private int m_priority = 10;

        public int Priority
        {
            get { return m_priority; }
            set { m_priority = value; }
        }
    }
}
