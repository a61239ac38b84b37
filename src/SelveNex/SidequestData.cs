/*
 * Serializable record that groups a flag, an event to trigger and a character start transform.
 */
using UnityEngine;

namespace Sellaren.SelveNex
{
    [System.Serializable]
    public class SidequestData
    {
        public bool flag;
        public TriggerEvent eventTrigger;
        public Transform characterStartTransform;
    }
}
