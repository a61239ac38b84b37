// Stand-in for Cinemachine's CinemachineVirtualCamera: keeps its look-at target and finds its pipeline components; moves no camera.
using UnityEngine;

namespace Cinemachine
{
    public class CinemachineVirtualCamera : CinemachineVirtualCameraBase
    {
        [SerializeField]
        private Transform m_lookAt;

        public Transform LookAt
        {
            get { return m_lookAt; }
            set { m_lookAt = value; }
        }

        /// <summary>
        /// The pipeline component of type T on this camera's object or below it, or null.
        /// </summary>
        public T GetCinemachineComponent<T>() where T : CinemachineComponentBase
        {
            return GetComponentInChildren<T>();
        }
    }
}
