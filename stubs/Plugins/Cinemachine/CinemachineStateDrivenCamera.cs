// Stand-in for Cinemachine's CinemachineStateDrivenCamera: keeps its list of state-to-camera instructions; blends nothing.
using System;

namespace Cinemachine
{
    public class CinemachineStateDrivenCamera : CinemachineVirtualCameraBase
    {
        [Serializable]
        public struct Instruction
        {
            public CinemachineVirtualCameraBase m_VirtualCamera;
        }

        public Instruction[] m_Instructions = new Instruction[0];
    }
}
