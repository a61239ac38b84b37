/*
 * Lists the BaseObjects and GameObjects that WakeUpScene takes through PreAwake, Initialize,
 * activation and PostAwake, with a runtime-only done flag.
 */
using UnityEngine;

namespace Sellaren {
	public class StreamObjects : MonoBehaviour {
		[System.NonSerialized]
		public bool initialized = false;
		[System.Obsolete("Use gameObjects & streamObjects instead")]
		[HideInInspector]
		public BaseObject [] objects;
		public GameObject [] gameObjects = new GameObject [0];
		[HideInInspector]
		public BaseObject[] streamObjects = new BaseObject[0];
	}
}
