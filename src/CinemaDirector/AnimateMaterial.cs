/*
 * Drives a shader float on an actor's renderers across a cutscene action. The base class gathers
 * the actor's renderers, including inactive ones and optionally filtered by GameObject name, and
 * gathers them again only when a different actor arrives. It then passes a 0 to 1 progress value
 * to SetValue: 0 on trigger and reverse trigger, runningTime / Duration while running, and 1 on
 * end and reverse end. The float subclass lerps between its start and end values with that
 * progress.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CinemaDirector
{
	//===============================================
	// Float version of the material animator
	//===============================================
	[CutsceneItem("Renderer/Animate Material Property", "Animate Material Float", CutsceneItemGenre.ActorItem)]
	public class AnimateMaterialFloat : AnimateMaterialProperty
	{
		[SerializeField]
		private float m_startValue;
		[SerializeField]
		private float m_endValue;

		protected override void SetValue(float delta)
		{
			if (m_renderers != null)
			{
				// Mathf.Lerp clamps delta to 0..1, so progress past 1 still gives m_endValue;
				// start 0, end 10 and delta 0.25 give 2.5.
				float value = Mathf.Lerp(m_startValue, m_endValue, delta);
				for (int i = 0; i < m_renderers.Length; ++i)
				{
					if (m_renderers[i].sharedMaterial == null)
						continue;
					// Writing to sharedMaterial changes the material that every renderer sharing
					// it uses, not a per-renderer copy.
					m_renderers[i].sharedMaterial.SetFloat(m_parameterID, value);
				}
			}
		}
	}

	//===============================================
	// Animates a given floating shader property
	//===============================================
	public abstract class AnimateMaterialProperty : CinemaActorAction
	{
		[SerializeField]
		protected string m_parameterName;
		[SerializeField]
		[HideInInspector]
		[Tooltip("Leave this empty to apply to all renderers")]
		protected string[] m_onlyApplyToTheseRenderers = new string[0];

		protected abstract void SetValue(float delta);

		protected Renderer[] m_renderers;
		protected int m_parameterID;
		private GameObject m_actorRef;

		private void Awake()
		{
			m_parameterID = Shader.PropertyToID(m_parameterName);
		}

		public override void Trigger(GameObject Actor)
		{
			// The renderer cache is rebuilt only on the first call or when a different actor is
			// passed.
			if (m_actorRef != Actor)
			{
				m_actorRef = Actor;
				SetupRenderers(Actor);
			}

			if (m_renderers != null && !string.IsNullOrEmpty(m_parameterName))
			{
				SetValue(0.0f);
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
						// Every listed name is checked against every renderer, so a name listed
						// twice adds its renderer twice. A non-empty list that matches nothing
						// leaves an empty array.
						if (m_renderers[i].gameObject.name == m_onlyApplyToTheseRenderers[nameIndex])
						{
							renderers.Add(m_renderers[i]);
						}
					}
				}
				m_renderers = renderers.ToArray();
			}
		}

		public override void UpdateTime(GameObject Actor, float runningTime, float deltaTime)
		{
			// A time 1.5 s into a 3 s action gives a progress of 0.5.
			SetValue(runningTime / Duration);
		}

		public override void End(GameObject Actor)
		{
			if (m_actorRef != Actor)
			{
				m_actorRef = Actor;
				SetupRenderers(Actor);
			}

			if (m_renderers != null && !string.IsNullOrEmpty(m_parameterName))
			{
				SetValue(1.0f);
			}
		}

		public override void ReverseTrigger(GameObject Actor)
		{
			if (m_actorRef != Actor)
			{
				m_actorRef = Actor;
				SetupRenderers(Actor);
			}

			if (m_renderers != null && !string.IsNullOrEmpty(m_parameterName))
			{
				SetValue(0.0f);
			}
		}

		public override void ReverseEnd(GameObject Actor)
		{
			if (m_actorRef != Actor)
			{
				m_actorRef = Actor;
				SetupRenderers(Actor);
			}

			if (m_renderers != null && !string.IsNullOrEmpty(m_parameterName))
			{
				SetValue(1.0f);
			}
		}
	}
}
