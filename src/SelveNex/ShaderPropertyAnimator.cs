using UnityEngine;
using UnityEngine.UI;

namespace Sellaren.SelveNex
{
	/// <summary>
	/// Lets an Animator drive a float property of a UI graphic's material: the animation keys
	/// the value field, and every frame the value is written to the material. The graphic gets
	/// its own copy of the material, so the material asset itself is never changed.
	/// </summary>
	[RequireComponent(typeof(Graphic))]
	public class ShaderPropertyAnimator : MonoBehaviour
	{
		[Tooltip("Name of the shader property to animate")]
		[SerializeField]
		private string m_propertyName = string.Empty;

		[Tooltip("Animated value written to the shader property")]
		[SerializeField]
		private float m_value;

		private Graphic m_graphic;
		private Material m_material;
		private int m_propertyID;

		private void Awake()
		{
			m_graphic = GetComponent<Graphic>();
			m_propertyID = Shader.PropertyToID(m_propertyName);
			RefreshMaterial();
		}

		/// <summary>
		/// Call after the graphic's material was replaced, so the new one is animated.
		/// </summary>
		public void RefreshMaterial()
		{
			m_material = null;
			if (m_graphic.material != null)
			{
				m_material = new Material(m_graphic.material);
				m_graphic.material = m_material;
			}
		}

		private void LateUpdate()
		{
			if (m_material != null)
			{
				m_material.SetFloat(m_propertyID, m_value);
			}
		}
	}
}
