namespace Sellaren
{
    /// <summary>
    /// Mixer volumes in decibels, as PlayerConfig saves them.
    /// </summary>
    [System.Serializable]
    public class VolumeSettings
    {
        public float master;
        public float SFX;
        public float music;
        public float VO;
    }
}
