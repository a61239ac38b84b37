// Stand-in for RogoDigital's LipSync component: plays lip-sync data for its length in the frame loop, or until stopped; moves no face.
using UnityEngine;

namespace RogoDigital.Lipsync
{
    public class LipSync : MonoBehaviour
    {
        private LipSyncData m_playingData;
        private float m_playTime;

        public bool isPlaying
        {
            get { return m_playingData != null; }
        }

        protected virtual void Awake()
        {
        }

        public virtual void Play(LipSyncData dataFile)
        {
            m_playingData = dataFile;
            m_playTime = 0f;
        }

        public void Stop(bool autoClear)
        {
            m_playingData = null;
        }

        private void Update()
        {
            if (m_playingData == null)
            {
                return;
            }

            m_playTime += Time.deltaTime;
            if (m_playTime >= m_playingData.length)
            {
                m_playingData = null;
            }
        }
    }
}
