/*
 * Drives the interrogation scene's table camera and spotlight, holding the anchors and camera
 * targets for each actor. SetTable chooses a look-at target for the speaking actor or for a
 * numbered special camera. It then starts timed transitions that Update plays out by interpolating
 * the camera position and the light's position, rotation, colour, spot angle and range between
 * light setups. Intro fades the light in, PlayEmotion and playVFX trigger the emotion animator and
 * particle effects, and AddNoiseToCamera adds camera shake per point of damage. The serialized
 * result data supplies the title and the success or failure reward.
 */
using System.Collections;
using System.Collections.Generic;
using Cinemachine;
using UnityEngine;
using UnityEngine.Serialization;

namespace Sellaren.SelveNex
{
	public class InterrogationRoom : MonoBehaviour
	{
		#region Actor Transforms
		[Header("Finn")]
		[FormerlySerializedAs("m_FinnAnchor")] [SerializeField]
		public Transform finnAnchor;
		[FormerlySerializedAs("m_finnCameraTarget")] [SerializeField]
		public Transform finnCameraTarget;
		
		[Header("Jake")]
		[FormerlySerializedAs("m_JakeAnchor")] [SerializeField]
		public Transform jakeAnchor;
		[FormerlySerializedAs("m_jakeGoAwayTarget")] [SerializeField]
		public Transform jakeGoAwayTarget;
		[FormerlySerializedAs("m_jakeCameraTarget")] [SerializeField]
		public Transform jakeCameraTarget;
		
		[Header("NPC")]
		[FormerlySerializedAs("m_NPCAnchor")] [SerializeField]
		public Transform[] npcAnchors;
		
		[FormerlySerializedAs("m_npcCameraTarget")] [SerializeField]
		public Transform[] npcCameraTargets;
		
		/// <summary>
		/// npcID[i] names the actor whose camera target is npcCameraTargets[i], so SetTable needs
		/// both arrays in the same order.
		/// </summary>
		[SerializeField]
		public InterrogationActor[] npcID;
		
		[Header("BMO")]
		[FormerlySerializedAs("m_BMOAnchor")] [SerializeField]
		public Transform bmoAnchor;
		
		[FormerlySerializedAs("m_bmoCameraTarget")] [SerializeField]
		public Transform bmoCameraTarget;

		[Header("Marceline")]
		[FormerlySerializedAs("m_MarcelineAnchor")] [SerializeField]
		public Transform marcelineAnchor;
		
		[FormerlySerializedAs("m_marcelineCameraTarget")] [SerializeField]
		public Transform marcelineCameraTarget;

		/// <summary>
		/// Both special arrays are read with SetTable's 1-based specialCamera, so entry 0 serves
		/// specialCamera 1.
		/// </summary>
		[Header("Special Cameras")]
		[FormerlySerializedAs("m_specialCameraPostitions")] [SerializeField]
		public Transform[] specialCameraPostitions;
		[FormerlySerializedAs("m_SpecialCameraTargets")] [SerializeField]
		public Transform[] specialCameraTargets;

		#endregion
		
		#region VFX and Light Setup ENUM

		/// <summary>
		/// Entry 0 is the setup SetTable falls back to when it gets no valid index.
		/// </summary>
		[Header("Light Setups")]
		[SerializeField]
		public spotLightSetup[] lightSetups;

		[Header("Animator")]

		[FormerlySerializedAs("m_emotions")] [SerializeField]
		public Animator emotions;
		
		[Header("Win/Fail results")]
		[FormerlySerializedAs("m_resultData")]
		// reward results
		[SerializeField]
		private InterrogationResultData m_resultData;
		#endregion
		
		#region SCENE LIGHT AND CAMERA VARIABLES
		[Header("Cameras")]
		// camera
		[FormerlySerializedAs("m_tableVirtualCamera")] [SerializeField]
		public CinemachineVirtualCamera tableVirtualCamera;
		
		[FormerlySerializedAs("m_tableVirtualCameraOriginalTransfrom")] [SerializeField]
		public Transform tableVirtualCameraOriginalTransfrom;

		/// <summary>
		/// Seconds a camera move takes; Update divides each frame's delta time by it.
		/// </summary>
		[Range(0.1f, 5.0f)]
		[FormerlySerializedAs("m_cameraMovementTime")] [SerializeField]
		public float cameraMovementTime;

		// light
		[Header("Interrogation Light")]
		[FormerlySerializedAs("m_interrogationLightObject")] [SerializeField]
		public GameObject interrogationLightObject;
		[FormerlySerializedAs("m_interrogationLight")] [SerializeField]
		public Light interrogationLight;
		[FormerlySerializedAs("m_interrogationLightIntensity")] [SerializeField]
		public float interrogationLightIntensity;
		[Range(0.1f, 5.0f)]
		[FormerlySerializedAs("m_interrogationLightAngleMovementTime")] [SerializeField]
		public float lightChangeTime;

		[SerializeField]
		public Animator interrogationLightAnimator;
		[SerializeField]
		public GameObject interrogationLightMesh;
		[SerializeField]
		public MeshRenderer interrogationLightMeshRenderer;
		// fade in time before light intensity increase
		[Header("Fade Settings")]

		[Range(0.1f, 5.0f)]
		[FormerlySerializedAs("m_fadeTime")] [SerializeField]
		public float fadeTime;
		
		#endregion SCENE LIGHT AND CAMERA VARIABLES

		#region VFX

		[Header("VFX")] [SerializeField]
		public ParticleSystem FinnFart;
		[SerializeField]
		public ParticleSystem JakeFart;
		[SerializeField]
		public ParticleSystem FinnSleep;
		[SerializeField]
		public ParticleSystem JakeSleep;

		#endregion

		#region PRIVATE VARIABLES

		/// <summary>
		/// Start and end of the current camera move, set by SetTable and read by Update.
		/// </summary>
		private Vector3 m_destinationCameraPosition;
		private Vector3 m_startCameraPosition;
		/// <summary>
		/// Indices into lightSetups; both start at 0, and each new transition starts from the
		/// previous destination.
		/// </summary>
		private int m_lightDestinationSetup;
		private int m_lightStartSetup;

		/// <summary>
		/// Progress of the camera and light transitions, from 0 to 1.
		/// </summary>
		private float m_cameraChangeTime;
		private float m_lightChangeTime;

		/// <summary>
		/// Per point of damage, AddNoiseToCamera adds these to the Perlin noise amplitude and
		/// frequency gains.
		/// </summary>
		[FormerlySerializedAs("m_noiseAmplitudeIncrementPerDamagePoint")] [SerializeField]
		public float noiseAmplitudeIncrementPerDamagePoint = 0.1f;
		[FormerlySerializedAs("m_noiseFrequencyIncrementPerDamagePoint")] [SerializeField]
		public float noiseFrequencyIncrementPerDamagePoint = 0.1f;

		/// <summary>
		/// Set by SetTable and cleared by Update once the matching transition reaches 1.
		/// </summary>
		private bool m_isMovingCamera;
		private bool m_isLightChanging;

		private spotLightSetup m_originalLightSetup;
		#endregion
		#region CORE ACCESSIBLE METHODS

		private void OnEnable()
		{
			// Snaps the main camera onto the table camera once the frame has finished rendering.
			StartCoroutine(SetCameraOnStart());
		}
		public void Intro()
		{
			// Enables the component before the fade starts so that Update runs; if it was
			// disabled, OnEnable runs again too.
			enabled = true;
			StartCoroutine(IntroLight(fadeTime));
		}
		public void Outro()
		{
			// Only hides the light object; the camera priority is reset in OnDisable.
			interrogationLightObject.SetActive(false);
		}
		
		private void OnDisable()
		{
			// Lowers the table camera's priority to 0; SetTable raises it to 1000 again.
			tableVirtualCamera.Priority = 0;
		}

		private IEnumerator SetCameraOnStart()
		{
			yield return new WaitForEndOfFrame();
			Camera.main.transform.position = tableVirtualCamera.transform.position;
			yield return null;
		}
		private IEnumerator IntroLight(float time)
		{
			// Renderer.material gives this renderer its own material instance, so the fade leaves
			// the shared material unchanged.
			Material mat = interrogationLightMeshRenderer.material;
			mat.SetFloat("_OpacityControler", 0);
			interrogationLight.intensity = 0f;
			interrogationLightMesh.SetActive(true);
			interrogationLightObject.SetActive(true);
			float timer = 0f;
			// timer goes from 0 to 1 over time seconds; with time 2 at 60 frames per second it
			// grows about 0.0083 a frame, roughly 120 frames.
			while (timer < 1f)
			{
				mat.SetFloat("_OpacityControler", Mathf.Lerp(0f, 0.21f, timer));
				interrogationLight.intensity = Mathf.Lerp(0f, interrogationLightIntensity, timer);
				yield return null;
				timer += Time.deltaTime / time;
			}
			// The loop stops with the last value applied below 1, so the final values are set
			// exactly here.
			mat.SetFloat("_OpacityControler", 0.21f);
			interrogationLight.intensity = interrogationLightIntensity;
			interrogationLightMesh.SetActive(true);
		}


		#endregion

		#region VFX
		public void PlayEmotion(InterrogationEmotion emotion)
		{
			// Angry, Confused and Happy map to animator values 2, 1 and 0; None does nothing, and
			// any other value logs an error without playing.
			int type = 0;
			switch (emotion)
			{
				case InterrogationEmotion.Angry: type = 2; break;
				case InterrogationEmotion.Confused: type = 1; break;
				case InterrogationEmotion.Happy: type = 0; break;
				case InterrogationEmotion.None: return;
				default:
					{
						Debug.LogError("We are sending in the wrong emotion trigger for the icon emotion : " + emotion);
						return;
					}
			}
			
			emotions.SetInteger("emotion", type );
			emotions.SetBool("shouldPlay", true);
			StartCoroutine(ManageEmotions());
		}

		private IEnumerator ManageEmotions()
		{
			// A second PlayEmotion within this half second starts another coroutine, and the
			// earlier one clears shouldPlay first.
			yield return new WaitForSeconds(0.5f);
			emotions.SetBool("shouldPlay", false);
		}

		public void AddNoiseToCamera(int damage)
		{
			// Gains accumulate: with the default 0.1 increments, damage 3 raises both amplitude
			// and frequency by 0.3, and nothing here lowers them.
			var cinemachinePerlinNoise = tableVirtualCamera.GetCinemachineComponent<CinemachineBasicMultiChannelPerlin>();
			cinemachinePerlinNoise.m_AmplitudeGain += damage * noiseAmplitudeIncrementPerDamagePoint;
			cinemachinePerlinNoise.m_FrequencyGain += damage * noiseFrequencyIncrementPerDamagePoint;
		}

		#endregion VFX

		#region MOVEMENT
		public void SetTable(InterrogationActor speakingActor, InterrogationActor listningActor,
			int specialCamera, int lightSetup)
		{
			Transform camTarget;
			// cam movement setup
			if (specialCamera != 0 && specialCamera <= specialCameraPostitions.Length && specialCamera <= specialCameraTargets.Length)
			{
				// specialCamera is 1-based, so 2 uses index 1; 0 or a value beyond either special
				// array takes the else branch. Special moves start from the current position and
				// leave the camera priority unchanged.
				m_startCameraPosition = tableVirtualCamera.transform.position;
				m_destinationCameraPosition = specialCameraPostitions[specialCamera - 1].position;
				camTarget = specialCameraTargets[specialCamera - 1];
			}
			else
			{
				// to track back to normal camera pos to go after special cam is used
				if (tableVirtualCamera.transform.position != tableVirtualCameraOriginalTransfrom.position)
				{
					// Reached only when the camera is away from its original position; otherwise
					// start and destination keep their previous values.
					m_startCameraPosition = tableVirtualCamera.transform.position;
					m_destinationCameraPosition = tableVirtualCameraOriginalTransfrom.position;
				}
				tableVirtualCamera.Priority = 1000;

				if (speakingActor == InterrogationActor.Finn)
				{
					camTarget = finnCameraTarget;
				}
				else if (speakingActor == InterrogationActor.Jake)
				{
					camTarget = jakeCameraTarget;
				}
				else if (speakingActor == InterrogationActor.Marceline)
				{
					camTarget = marcelineCameraTarget;
				}
				else if (speakingActor == InterrogationActor.BMO)
				{
					camTarget = bmoCameraTarget;
				}
				else // we now set the new spectating character
				{
					// camera defaults to the starting character
					camTarget = npcCameraTargets[0];
					for (int i = 0; i < npcID.Length; i++)
					{
						// iterate through characters to find current speaking char
						if (npcID[i] == speakingActor)
						{
							camTarget = npcCameraTargets[i];
							break;
						}
					}
				}
			}

			// setup camera movement if need be
			if (m_destinationCameraPosition != tableVirtualCamera.transform.position)
			{
				// A move starts only when the stored destination differs from the camera's current
				// position.
				m_cameraChangeTime = 0;
				m_isMovingCamera = true;
			}

			// set new light Setup for it to change on update
			if (lightSetup > 0 && lightSetup < lightSetups.Length)
			{
				// Valid indices run from 1 to lightSetups.Length - 1; anything else, including 0,
				// transitions to setup 0. A transition restarts on every call, even when the setup
				// is unchanged.
				m_lightStartSetup = m_lightDestinationSetup;
				m_lightDestinationSetup = lightSetup;
				m_lightChangeTime = 0;
				m_isLightChanging = true;
			}
			else
			{
				m_lightStartSetup = m_lightDestinationSetup;
				m_lightDestinationSetup = 0;
				m_lightChangeTime = 0;
				m_isLightChanging = true;
			}

			// The look-at target changes at once, while position and light ease in over Update.
			tableVirtualCamera.LookAt = camTarget;
		}

		public string GetResultTitle()
		{
			return m_resultData.title;
		}
		public InterrogationReward GetReward(bool isSuccess)
		{
			return isSuccess? m_resultData.successReward : m_resultData.failureReward;
		}
		

		public void Update()
		{
			if (m_isMovingCamera)
			{
				// Uses UpdateManager.deltaTime, not the Time.deltaTime that IntroLight uses.
				m_cameraChangeTime += UpdateManager.deltaTime / cameraMovementTime;
				if (m_cameraChangeTime < 1f)
				{
					// Interpolates from the fixed start: start (0,0,0) and destination (0,0,4) at
					// progress 0.25 give (0,0,1).
					tableVirtualCamera.transform.position = Vector3.Lerp(m_startCameraPosition, m_destinationCameraPosition, m_cameraChangeTime);
				}
				else
				{
					tableVirtualCamera.transform.position = m_destinationCameraPosition;
					m_isMovingCamera = false;
				}
			}
			if (m_isLightChanging)
			{
				m_lightChangeTime += UpdateManager.deltaTime / lightChangeTime;
				if (m_lightChangeTime < 1f)
				{
					interrogationLightObject.transform.position = Vector3.Lerp(lightSetups[m_lightStartSetup].position.position, lightSetups[m_lightDestinationSetup].position.position, m_lightChangeTime);
					interrogationLightObject.transform.rotation = Quaternion.Slerp(lightSetups[m_lightStartSetup].position.rotation, lightSetups[m_lightDestinationSetup].position.rotation, m_lightChangeTime);
					interrogationLight.color = Color.Lerp(lightSetups[m_lightStartSetup].color, lightSetups[m_lightDestinationSetup].color, m_lightChangeTime);
					// Spot angle and range are interpolated by hand the same way: angle 30 to 50
					// at progress 0.5 gives 40.
					interrogationLight.spotAngle = lightSetups[m_lightStartSetup].spotAngle + m_lightChangeTime * (lightSetups[m_lightDestinationSetup].spotAngle - lightSetups[m_lightStartSetup].spotAngle);
					interrogationLight.range = lightSetups[m_lightStartSetup].range + m_lightChangeTime * (lightSetups[m_lightDestinationSetup].range - lightSetups[m_lightStartSetup].range);
				}
				else
				{
					// The last step snaps every light property to the destination setup and ends
					// the transition.
					interrogationLightObject.transform.position = lightSetups[m_lightDestinationSetup].position.position;
					interrogationLightObject.transform.rotation = lightSetups[m_lightDestinationSetup].position.rotation;
					interrogationLight.color = lightSetups[m_lightDestinationSetup].color;
					interrogationLight.spotAngle = lightSetups[m_lightDestinationSetup].spotAngle;
					interrogationLight.range = lightSetups[m_lightDestinationSetup].range;
					m_isLightChanging = false;
				}
			}
		}

		#endregion MOVEMENT

		internal void playVFX(DialogNode node)
		{
			// Only Fart and Sleeping emotions from DetectiveFinn or DetectiveJake play particles;
			// any other speaker plays nothing.
			if (node.animEmotion == InterrogationEmotion.Fart)
			{
				if (node.speaker == InterrogationActor.DetectiveFinn)
				{
					FinnFart.Play();
				}
				else if (node.speaker == InterrogationActor.DetectiveJake)
				{
					JakeFart.Play();
				}
				
			}
			else if (node.animEmotion == InterrogationEmotion.Sleeping)
			{
				if (node.speaker == InterrogationActor.DetectiveFinn)
				{
					FinnSleep.Play();
				}
				else if (node.speaker == InterrogationActor.DetectiveJake)
				{
					JakeSleep.Play();
				}
			}
		}
	
	}

}
