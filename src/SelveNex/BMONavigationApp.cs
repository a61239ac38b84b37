/*
 * Runs BMO's navigation app: an expanding scan visual that lights up NavBeacons it touches.
 * SetupApp shows the object, resets the scales and plays the ping and BMO voice sounds. The caller
 * then drives UpdateApp each frame. In a first pass UpdateApp grows the whole object from 1 to
 * m_maxSize along the fade curve's length; after that it holds the object at full size and
 * repeatedly grows only m_navigationRadius, pinging at the start of every cycle. Trigger enter and
 * exit activate and deactivate beacons and track them in m_navBeacons, and StopApp deactivates all
 * of them and hides the object.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace Sellaren.SelveNex
{
    public class BMONavigationApp : MonoBehaviour
    {
        [SerializeField]
        private int m_maxActive;
        [SerializeField]
        private Transform m_navigationRadius;
        [SerializeField]
        private AnimationCurve m_fadeCurve;

        [Header("Audio")]
        [SerializeField]
        private string m_sndPingEvent;
        [SerializeField]
        private string m_sndBMOVoiceEvent;

        [SerializeField]
        private float m_maxSize = 50.0f;

        /// <summary>
        /// One entry per beacon currently inside the trigger, never holding the same beacon twice.
        /// </summary>
        private List<NavBeaconRef> m_navBeacons = new List<NavBeaconRef>(20);
        private Vector3 m_targetSizeVector;
        /// <summary>
        /// False during the first growth pass and true for every later cycle, when only the radius
        /// scales.
        /// </summary>
        private bool m_onlyScaleRadius;

        /// <summary>
        /// Time of the fade curve's last key, which sets the length of each growth cycle.
        /// </summary>
        private float m_curveLength;
        private float m_curveTimer;

        private Material m_appMaterial;
        private int m_shaderOpacityControlID;

        /// <summary>
        /// These public fields hide Component's gameObject and transform properties and are filled
        /// in Awake. SetupApp and IsActive fill them again if Awake has not run yet.
        /// </summary>
        [NonSerialized]
        public GameObject gameObject;
        [NonSerialized]
        public Transform transform;

        private int m_sndPingEventID;
        private int m_sndBMOVoiceEventID;

        private void Awake()
        {
            gameObject = base.gameObject;
            transform = GetComponent<Transform>();

            m_appMaterial = GetComponentInChildren<MeshRenderer>().sharedMaterial;
            m_shaderOpacityControlID = Shader.PropertyToID("_OpacityControl");

            m_targetSizeVector = new Vector3(m_maxSize, m_maxSize, m_maxSize);
            // The curve needs at least one key, or the index of -1 throws.
            m_curveLength = m_fadeCurve.keys[m_fadeCurve.length - 1].time;

            m_sndPingEventID = Fabric.EventManager.GetIDFromEventName(this.m_sndPingEvent);
            m_sndBMOVoiceEventID = Fabric.EventManager.GetIDFromEventName(this.m_sndBMOVoiceEvent);
        }

        public void SetupApp()
        {
            if (gameObject == null)
            {
                gameObject = base.gameObject;
                transform = GetComponent<Transform>();
            }

            gameObject.SetActive(true);

            m_curveTimer = 0.0f;
            transform.localScale = Vector3.one;
            m_navigationRadius.localScale = Vector3.one;

            m_onlyScaleRadius = false;

            Fabric.EventManager eventManager = Fabric.EventManager.Instance;
            eventManager.PostEvent (this.m_sndPingEventID, Fabric.EventAction.PlaySound, gameObject);
            eventManager.PostEvent (this.m_sndBMOVoiceEventID, Fabric.EventAction.PlaySound, SelveNexGame.ATInstance.party.bmo.gameObject);

            SelveNexGame.ATInstance.tutorial.Trigger(Tutorial.Type.BMONavigationApp);
        }

        public void UpdateApp(float deltaTime)
        {
            m_curveTimer += deltaTime;

            // At the end of a cycle the timer restarts at this frame's deltaTime rather than at
            // zero. For example, with a length of 1.0, a timer of 0.95 plus 0.1 becomes 0.1.
            if (m_curveTimer >= m_curveLength)
            {
                m_onlyScaleRadius = true;
                transform.localScale = m_targetSizeVector;

                m_curveTimer = deltaTime;

                Fabric.EventManager.Instance.PostEvent (this.m_sndPingEventID, Fabric.EventAction.PlaySound, gameObject);
            }

            if (m_onlyScaleRadius)
            {
                // Dividing by m_maxSize makes the local scale run from 1/m_maxSize to 1; with 50
                // that is 0.02 at the start of a cycle and 1 at its end.
                m_navigationRadius.localScale = Vector3.Lerp (Vector3.one, m_targetSizeVector, m_curveTimer / m_curveLength);
                m_navigationRadius.localScale /= m_maxSize;
            }
            else
            {
                transform.localScale = Vector3.Lerp (Vector3.one, m_targetSizeVector, m_curveTimer / m_curveLength);
            }

            // Opacity follows the fade curve at the current point of the cycle.
            m_appMaterial.SetFloat (m_shaderOpacityControlID, m_fadeCurve.Evaluate (m_curveTimer));
        }

        private void UpdateVisibleBeacons()
        {
            int navBeaconsCount = m_navBeacons.Count;

            for (int i = 0; i < navBeaconsCount; i++)
            {
                m_navBeacons[i].distance = (m_navBeacons[i].beacon.transform.position - this.transform.position).sqrMagnitude;
            }
            m_navBeacons.Sort();

            for (int i = 0; i < navBeaconsCount; i++)
            {
                bool active = (i < m_maxActive);
                m_navBeacons[i].beacon.gameObject.SetActive(active);
            }
        }

        public bool IsActive()
        {
            if (gameObject == null)
            {
                gameObject = base.gameObject;
            }
            return gameObject.activeSelf;
        }

        public void StopApp()
        {
            int navBeaconsCount = m_navBeacons.Count;
            for (int i = 0; i < navBeaconsCount; i++)
            {
                // Beacons destroyed while tracked are skipped.
                if(m_navBeacons[i].beacon != null)
                {
                    m_navBeacons[i].beacon.Deactivate();
                }
            }

            m_navBeacons.Clear();
            gameObject.SetActive(false);
        }

        private void OnTriggerEnter(Collider other)
        {
            NavBeacon beacon = other.GetComponent<NavBeacon>();
            // The duplicate check stops a beacon from being activated and listed twice if it
            // re-enters or has several colliders.
            if (beacon != null && !HasBeaconRef (beacon)) 
            {
                beacon.Activate();
                m_navBeacons.Add(new NavBeaconRef(beacon));
            }
        }

        private bool HasBeaconRef(NavBeacon beacon)
        {
            int navBeaconsCount = m_navBeacons.Count;
            for (int i = 0; i < navBeaconsCount; i++)
            {
                if (beacon.Equals (m_navBeacons [i].beacon))
                {
                    return true;
                }
            }
            return false;
        }

        private NavBeaconRef GetBeaconRef (NavBeacon beacon)
        {
            int navBeaconsCount = m_navBeacons.Count;
            for (int i = 0; i < navBeaconsCount; i++)
            {
                if (beacon.Equals (m_navBeacons [i].beacon))
                {
                    return m_navBeacons [i];
                }
            }
            return null;
        }

        private void OnTriggerExit(Collider other)
        {
            NavBeacon beacon = other.GetComponent<NavBeacon>();
            // Only beacons that were registered on enter are deactivated and removed.
            NavBeaconRef beaconRef = beacon != null ? GetBeaconRef (beacon) : null;

            if(beaconRef != null)
            {
                beacon.Deactivate();
                m_navBeacons.Remove(beaconRef);
            }
        }

        /// <summary>
        /// Orders beacons by ascending distance so that List.Sort puts the nearest first.
        /// </summary>
        private class NavBeaconRef : IComparable<NavBeaconRef>
        {
            public float distance;
            public NavBeacon beacon;
            
            public NavBeaconRef(NavBeacon navBeacon)
            {
                this.beacon = navBeacon;
                this.distance = 0;
            }

            public int CompareTo(NavBeaconRef other)
            {
                return this.distance.CompareTo(other.distance);
            }
        }
    }
}
