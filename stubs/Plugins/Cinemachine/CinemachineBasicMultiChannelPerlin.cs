// Stand-in for Cinemachine's CinemachineBasicMultiChannelPerlin: keeps the noise gains the game raises; shakes nothing.
namespace Cinemachine
{
    public class CinemachineBasicMultiChannelPerlin : CinemachineComponentBase
    {
        public float m_AmplitudeGain = 1f;
        public float m_FrequencyGain = 1f;
    }
}
