/*
 * An editor-created asset holding a single localized ID string.
 */
using UnityEngine;

namespace Sellaren
{
    [System.Serializable]
    [CreateAssetMenu(menuName="SelveNex/Objective")]
    public class Objective : ScriptableObject
    { 
        [Tooltip("Localized ID")]
        public string nameID;
    }
}
