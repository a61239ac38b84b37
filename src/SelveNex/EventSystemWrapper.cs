/*
 * Keeps a single EventSystemWrapper object alive across scene loads; later copies destroy
 * themselves on Awake.
 */
using Fabric;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

namespace Sellaren.SelveNex
{
    public class EventSystemWrapper : MonoBehaviour
    {
        private static EventSystemWrapper m_instance;
        private void Awake()
        {
            if (m_instance == null)
            {
                m_instance = this;
                // Unparents first, because DontDestroyOnLoad works only on root objects.
                this.transform.parent = null;
                DontDestroyOnLoad(gameObject);
            }
            else
            {
                Destroy(gameObject);
            }
        }
    }
}
