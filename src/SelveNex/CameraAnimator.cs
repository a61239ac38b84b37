/*
 * Blends a camera pose between two stored poses by running a float tween from 0 to 1.
 * StartCameraAnimation records both poses and restarts the tween. The owner then calls Update each
 * frame; it advances the tween by UpdateManager.deltaTime and writes the blended position and
 * rotation into its ref arguments. Subscribers to OnAnimationStopped receive Complete when the
 * tween finishes inside Update and Stopped when StopCameraAnimation is called.
 */
using UnityEngine;

namespace Sellaren.SelveNex
{
	public class CameraAnimator
	{
		public delegate void AnimationStopped(Reason reason);

		public enum Reason
		{
			Complete,
			Stopped
		}

		private Vector3 m_initialCameraPosition;
		private Quaternion m_initialCameraRotation;
		private Vector3 m_finalCameraPosition;
		private Quaternion m_finalCameraRotation;
		private TinyTween.FloatTween m_tweener;


		public CameraAnimator()
		{
			this.m_tweener = new TinyTween.FloatTween();
		}

		public event AnimationStopped OnAnimationStopped;


		//===============================================
		// Properties
		//===============================================
		public bool animating
		{
			get
			{
				return this.m_tweener.State == TinyTween.TweenState.Running;
			}
		}


		//===============================================
		// Methods
		//===============================================
		public void StartCameraAnimation(Vector3 initialCameraPosition, Quaternion initialCameraRotation,
			Vector3 finalCameraPosition, Quaternion finalCameraRotation,
			float time, TinyTween.ScaleFunc scaleFunc)
		{
			this.m_initialCameraPosition = initialCameraPosition;
			this.m_initialCameraRotation = initialCameraRotation;
			this.m_finalCameraPosition = finalCameraPosition;
			this.m_finalCameraRotation = finalCameraRotation;

			if(this.m_tweener.State != TinyTween.TweenState.Stopped)
			{
				// A running tween is halted before the restart, and OnAnimationStopped is not
				// raised for the interrupted animation.
				this.m_tweener.Stop(TinyTween.StopBehavior.AsIs);
			}

			this.m_tweener.Start(0.0f, 1.0f, time, scaleFunc);
		}

		public void StopCameraAnimation()
		{
			if(this.m_tweener.State != TinyTween.TweenState.Stopped)
			{
				this.m_tweener.Stop(TinyTween.StopBehavior.AsIs);
			}

			if(this.OnAnimationStopped != null)
			{
				// Stopped is raised whenever a handler is attached, even if no animation was
				// running.
				this.OnAnimationStopped(Reason.Stopped);
			}
		}

		public void Update(ref Vector3 position, ref Quaternion rotation)
		{
			// While idle, the ref arguments are left untouched, so the caller keeps its own pose.
			if(!this.animating)
			{
				return;
			}

			this.m_tweener.Update(UpdateManager.deltaTime);
			position = Vector3.Lerp(this.m_initialCameraPosition, this.m_finalCameraPosition, this.m_tweener.CurrentValue);
			rotation = Quaternion.Lerp(this.m_initialCameraRotation, this.m_finalCameraRotation, this.m_tweener.CurrentValue);

			if(this.m_tweener.State == TinyTween.TweenState.Stopped && this.OnAnimationStopped != null)
			{
				this.OnAnimationStopped(Reason.Complete);
			}
		}
	}
}
