/*
 * Exposes four Transforms set in the Inspector, one for each playable character.
 * FormerlySerializedAs keeps the values stored under the older m_-prefixed field names.
 */
using UnityEngine;
using UnityEngine.Serialization;

namespace Sellaren.SelveNex
{
    public class DialogPlayerAnchors : MonoBehaviour
    {
        [FormerlySerializedAs("m_FinnAnchor")]
		[Header("Finn")]
		[SerializeField]
		public Transform finnAnchor;

		[FormerlySerializedAs("m_JakeAnchor")]
		[Header("Jake")]
		[SerializeField]
		public Transform jakeAnchor;

		[FormerlySerializedAs("m_MarcelineAnchor")]
		[Header("Marceline")]
		[SerializeField]
		public Transform marcelineAnchor;

		[FormerlySerializedAs("m_BMOAnchor")]
		[Header("BMO")]
		[SerializeField]
        public Transform bmoAnchor;
    }
}
