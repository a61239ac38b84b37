/*
 * Exposes an inspector-assigned transform through a read-only LookAt property.
 */
using UnityEngine;
using UnityEngine.UI;
using Sellaren.SelveNex;

public class AnalyzeParameters : MonoBehaviour {
	[SerializeField] private Transform m_lookAt;

	public Transform LookAt {
		get {
			return m_lookAt;
		}
	}
}
