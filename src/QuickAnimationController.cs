/*
 * Lets only one QuickAnimationEvent play at a time. When idle, RequestPlay starts an event at
 * once. Otherwise it either queues the request or, with overrideQueue, force-stops the current
 * event, drops the whole queue and plays the new one. The queue advances only when Stop is called,
 * which clears the current event and starts the next queued request.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Sellaren
{
	/// <summary>
	/// Holds the arguments of a deferred Play call.
	/// </summary>
	struct AnimationRequest
	{
		public AnimationRequest(QuickAnimationEvent animationEvent, bool reverse, QuickAnimationEvent.TinyTweenScaleEnum tweenFunction)
		{
			this.animationEvent = animationEvent;
			this.reverse = reverse;
			this.tweenFunction = tweenFunction;
		}
		
		public QuickAnimationEvent animationEvent;
		public bool reverse;
		public QuickAnimationEvent.TinyTweenScaleEnum tweenFunction;
	}

	public class QuickAnimationController : MonoBehaviour 
	{
		private QuickAnimationEvent m_currentPlaying;
		private Queue<AnimationRequest> m_queue = new Queue<AnimationRequest>();

		internal void RequestPlay(QuickAnimationEvent quickAnimationEvent, QuickAnimationEvent.TinyTweenScaleEnum tweenFunction, bool reverse = false, bool overrideQueue = false) 
		{
			if(m_currentPlaying == null) 
			{
				Play(quickAnimationEvent, reverse, tweenFunction);
			} 
			else 
			{
				if(overrideQueue) 
				{
					m_currentPlaying.ForceStop();
					m_queue.Clear();
					Play(quickAnimationEvent, reverse, tweenFunction);
				} 
				else 
				{
					m_queue.Enqueue(new AnimationRequest(quickAnimationEvent, reverse, tweenFunction));
				}
			}
		}

		private void Play(QuickAnimationEvent quickAnimationEventHandler, bool reverse, QuickAnimationEvent.TinyTweenScaleEnum tweenFunction) 
		{
			m_currentPlaying = quickAnimationEventHandler;
			m_currentPlaying.Play(reverse, tweenFunction);
		}

		internal void Stop(QuickAnimationEvent quickAnimationEventHandler) 
		{
			// The argument is not compared with the current event; whichever event is playing is
			// cleared.
			m_currentPlaying = null;

			if(m_queue.Count > 0) 
			{
				var request = m_queue.Dequeue();
				Play(request.animationEvent, request.reverse, request.tweenFunction);
			}
		}
	}
}
