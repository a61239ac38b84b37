/*
 * Sets a shader property on an actor's renderers as a single cutscene event and changes it back
 * when the cutscene runs in reverse. The base class caches the actor's renderers, including
 * inactive ones and optionally filtered by GameObject name, and rebuilds the cache only when a
 * different actor arrives. Trigger then calls SetValue and Reverse calls ResetValue. The bool
 * subclass stores its flag as a float on each renderer's shared material.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CinemaDirector
{
	//===============================================
	// Bool version of SetMaterialProperty
	//===============================================
	[CutsceneItem("Renderer/Set Material Property", "Set Material Bool", CutsceneItemGenre.ActorItem)]
	public class SetMaterialBool : SetMaterialProperty
	{
		[SerializeField]
		private bool m_boolValue;

		protected override void SetValue()
		{
			if (m_renderers != null)
			{
				for (int i = 0; i < m_renderers.Length; ++i)
				{
					if (m_renderers[i].sharedMaterial == null)
						continue;
					// The flag is written with SetFloat, as 1 for true and 0 for false.
					m_renderers[i].sharedMaterial.SetFloat(m_parameterID, m_boolValue ? 1 : 0);
				}
			}
		}

		protected override void ResetValue()
		{
			if (m_renderers != null)
			{
				for (int i = 0; i < m_renderers.Length; ++i)
				{
					if (m_renderers[i].sharedMaterial == null)
						continue;
					// Reversing writes the opposite of m_boolValue, so a true flag goes to 0, not
					// to whatever value the material held before Trigger.
					m_renderers[i].sharedMaterial.SetFloat(m_parameterID, m_boolValue ? 0 : 1);
				}
			}
		}
	}

	public abstract class SetMaterialProperty : CinemaActorEvent
	{
		[SerializeField]
		protected string m_parameterName;
		[SerializeField]
		[HideInInspector]
		[Tooltip("Leave this empty to apply to all renderers")]
		protected string[] m_onlyApplyToTheseRenderers = new string[0];

		protected abstract void SetValue();
		protected abstract void ResetValue();

		protected Renderer[] m_renderers;
		protected int m_parameterID;
		private GameObject m_actorRef;

		private void Awake()
		{
			m_parameterID = Shader.PropertyToID(m_parameterName);
		}

		public override void Trigger(GameObject Actor)
		{
			if (m_actorRef != Actor)
			{
				m_actorRef = Actor;
				SetupRenderers(Actor);
			}

			if (m_renderers != null && !string.IsNullOrEmpty(m_parameterName))
			{
				SetValue();
			}
		}

		void SetupRenderers(GameObject Actor)
		{
			m_renderers = Actor.GetComponentsInChildren<Renderer>(true);

			if (m_onlyApplyToTheseRenderers != null &&
				m_onlyApplyToTheseRenderers.Length > 0)
			{
				List<Renderer> renderers = new List<Renderer>();
				for (int nameIndex = 0; nameIndex < m_onlyApplyToTheseRenderers.Length; ++nameIndex)
				{
					for (int i = 0; i < m_renderers.Length; ++i)
					{
						// Names are compared in list order against every renderer, so the filtered
						// array follows the order of the name list.
						if (m_renderers[i].gameObject.name == m_onlyApplyToTheseRenderers[nameIndex])
						{
							renderers.Add(m_renderers[i]);
						}
					}
				}
				m_renderers = renderers.ToArray();
			}
		}

		public override void Reverse(GameObject Actor)
		{
			if (m_actorRef != Actor)
			{
				m_actorRef = Actor;
				SetupRenderers(Actor);
			}

			if (m_renderers != null && !string.IsNullOrEmpty(m_parameterName))
			{
				ResetValue();
			}
		}
	}
}
