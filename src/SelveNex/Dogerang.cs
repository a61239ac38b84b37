/*
 * Runs jake's boomerang attack as a coroutine stepped by animation events. Execute waits for
 * "Start", then swings the owner toward m_rotationAngle and waits for "Spin". "Spin" restores the
 * owner's rotation and builds a spline path around the targets. Collisions during the flight hurt
 * each listed target once. After m_spinDuration the stop trigger fires, and "End" resets positions
 * and ends the action. m_blocked is the shared handshake: loops wait while it is true, and events
 * clear it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Sellaren.SelveNex
{
	public class Dogerang : JakesAbility, ICollisionCallbackInterface
	{
		[SerializeField]
		private Vector3 m_dogerangCurveShapness;
		[SerializeField]
		private float m_rotationAngle;
		[SerializeField]
		private float m_spinDuration = 2f;
		[SerializeField]
		private float m_dogerangRadius;
		[SerializeField]
		private GameObject m_dogerang;
		[SerializeField]
		private GameObject m_dogerangMesh;
		[SerializeField]
		private Transform[] m_splinePoints;
		[SerializeField]
		private Animator m_animator;
		[SerializeField]
		private Transform m_endPosition;
		[SerializeField]
		private SplineController m_splineController;
		[SerializeField]
		private SplineInterpolator m_splineInterpolator;

		private int m_dogerangStartID = Animator.StringToHash("StartDogerang");
		private int m_dogerangEndID = Animator.StringToHash("StopDogerang");
		private Vector3 m_startingPosition;
		/// <summary>
		/// Targets not yet hit in this throw; it is null before a spline is built and again once
		/// every target has been hurt.
		/// </summary>
		private List<IBattlePawn> m_undamagedEnemies;
		private Quaternion m_initailRotation;

		private void Awake()
		{
			if (m_splineController == null)
			{
				m_splineController = m_dogerang.GetComponent<SplineController>();
			}
			if (m_splineInterpolator == null)
			{
				m_splineInterpolator = m_dogerang.GetComponent<SplineInterpolator>();
			}
		}

		protected override IEnumerator Execute()
		{
			m_startingPosition = ability.owner.pos;
			yield return base.Execute();
			m_blocked = true;
			// Waits for the "Start" animation event to clear m_blocked.
			while (m_blocked)
			{
				yield return null;
			}

			m_dogerang.SetActive(true);

			// Hides the jake X mesh by scaling it to zero while the dogerang is out; it is scaled
			// back to one after the spin.
			m_jakeXMesh.transform.localScale = Vector3.zero;

			m_blocked = true;
			float timer = 0f;
			m_initailRotation = ability.owner.go.transform.rotation;
			// The target facing is the current forward rotated m_rotationAngle degrees about world
			// Y.
			Quaternion targetRotation = Quaternion.LookRotation(Quaternion.Euler(0, m_rotationAngle, 0) * ability.owner.go.transform.forward);

			// The lerp parameter is elapsed time, so the turn takes about one second, and it stops
			// early if "Spin" clears m_blocked first.
			while (timer < 1 && m_blocked)
			{
				timer += UpdateManager.deltaTime;
				ability.owner.go.transform.rotation = Quaternion.Lerp(m_initailRotation, targetRotation, timer);
				yield return null;
			}
			while (m_blocked)
			{
				yield return null;
			}
			// This wait matches the Duration given to the spline controller in BuildSpline.
			yield return new WaitForSeconds(m_spinDuration);
			ability.owner.bsm.animator.SetTrigger(m_dogerangEndID);
			m_jakeXMesh.transform.localScale = Vector3.one;

			m_dogerang.SetActive(false);
		}

		private void BuildSpline()
		{
			// Copies the targets so that hits can be removed without changing currentTargets.
			m_undamagedEnemies = new List<IBattlePawn>(currentTargets.Count);
			for (int i = 0; i < currentTargets.Count; i++)
			{
				m_undamagedEnemies.Add(currentTargets[i]);
			}

			var controllerPos = m_dogerangMesh.transform.position;
			var enemy = currentTargets[currentTargets.Count - 1];
			var pos = enemy.info.neck.position;
			var dif = controllerPos - pos;
			dif.y = 0;
			dif = dif.normalized;
			// Moves out from the last target's neck, horizontally toward the dogerang, by the
			// target's width plus the dogerang radius, so the path passes beside the target rather
			// than through it.
			pos += dif * (enemy.info.width + m_dogerangRadius);
			// One target uses five points and more targets use six; m_splinePoints must hold at
			// least that many transforms.
			var points = 5;
			if (currentTargets.Count > 1)
			{
				points = 6;
			}
			var splineTransforms = new Transform[points];
			for (int i = 0; i < points; i++)
			{
				splineTransforms[i] = m_splinePoints[i];
			}

			splineTransforms[0].position = controllerPos;

			if (currentTargets.Count == 1)
			{
				splineTransforms[1].position = pos;

				splineTransforms[2].position = pos;
				splineTransforms[3].position = pos;
				splineTransforms[2].rotation = Quaternion.LookRotation(dif);
				var transform = splineTransforms[2].transform;
				// The approach and return points are shifted by m_dogerangCurveShapness in the
				// pass point's local frame. The return point uses x and y negated, so the curve
				// bows out on one side and comes back on the other.
				var v = transform.TransformDirection(m_dogerangCurveShapness);
				splineTransforms[1].position += v;

				v = m_dogerangCurveShapness;
				v.y = -v.y;
				v.x = -v.x;
				v = transform.TransformDirection(v);
				splineTransforms[3].position += v;

			}
			else
			{
				// The vertical spread grows with the target count: 2 targets give 0.1 and 4 give
				// 0.3. The near half dips by height and twice height, and the far half rises by
				// the same amounts.
				var height = 0.1f;
				if (currentTargets.Count > 2)
				{
					height *= (currentTargets.Count - 1);
				}

				splineTransforms[1].position = pos;

				splineTransforms[2].position = pos;
				splineTransforms[2].rotation = Quaternion.LookRotation(dif);
				var transform = splineTransforms[2].transform;
				var v = transform.TransformDirection(m_dogerangCurveShapness);
				splineTransforms[1].position += v;
				splineTransforms[1].position -= Vector3.up * height;
				splineTransforms[2].position -= Vector3.up * (height * 2);


				// The second pass point is placed beside the first target using the same offset
				// rule.
				pos = currentTargets[0].info.neck.position;
				dif = controllerPos - pos;
				dif.y = 0;
				dif = dif.normalized;
				pos += dif * (currentTargets[0].info.width + m_dogerangRadius);

				splineTransforms[3].position = pos;
				splineTransforms[3].rotation = Quaternion.LookRotation(dif);

				splineTransforms[4].position = pos;
				transform = splineTransforms[3].transform;

				v = m_dogerangCurveShapness;
				v.y = -v.y;
				v.x = -v.x;
				
				v = transform.TransformDirection(v);
				splineTransforms[4].position += v;
				splineTransforms[3].position += Vector3.up * height;
				splineTransforms[4].position += Vector3.up * (height * 2);
			}
			// The final point is the fixed end position; the loop below deactivates the spline
			// transforms that are not used.
			splineTransforms[points - 1].position = m_endPosition.position;

			for (int i = 0; i < m_splinePoints.Length; i++)
			{
				m_splinePoints[i].gameObject.SetActive(i < points);
			}

			m_splineController.Duration = m_spinDuration;
			m_splineController.SetupSplineInterpolator(m_splineInterpolator, splineTransforms);
			// Plays the path once, with no completion callback.
			m_splineInterpolator.StartInterpolation(null, false, SplineInterpolator.eWrapMode.ONCE);

			m_animator.SetTrigger(m_dogerangStartID);
			m_splineInterpolator.enabled = true;
			m_splineController.enabled = true;
		}

		public override void HandleAnimationEvent(string key)
		{
			switch (key)
			{
			case "Start":
				m_blocked = false;
				break;
			case "Spin":
				m_blocked = false;
				ability.owner.go.transform.rotation = m_initailRotation;
				BuildSpline();
				break;
			case "End":
				// Returns the dogerang to its parent and the owner to the position saved at the
				// start of Execute before ending the action.
				m_dogerang.transform.localPosition = Vector3.zero;
				ability.owner.pos = m_startingPosition;
				StartCoroutine(EndAction());
				break;
			default:
				base.HandleAnimationEvent(key);
				break;
			}
		}

		public void OnCollisionEnter(Collision collider)
		{
			// Ignores collisions before BuildSpline runs and after all targets have been hit.
			if (m_undamagedEnemies != null)
			{
				var enemy = collider.gameObject.GetComponent<IBattlePawn>();
				if (enemy != null)
				{

					for (int i = 0; i < m_undamagedEnemies.Count; i++)
					{
						if (enemy == m_undamagedEnemies[i])
						{
							// Removing the target after hurting it stops later contacts from
							// hitting it again.
							Hurt(m_undamagedEnemies[i]);
							m_undamagedEnemies.RemoveAt(i);
							break;
						}
					}
					if (m_undamagedEnemies.Count == 0)
					{
						m_undamagedEnemies = null;
					}
				}
			}
		}

		public void OnCollisionExit(Collision collider)
		{

		}

		protected override void EnableJakeX(bool enable)
		{
			base.EnableJakeX(enable);
			// Also toggles the owner's bunk VFX together with the jake X mesh.
			m_action.owner.info.EnableBunkVFX(enable);
		}
	}
}
