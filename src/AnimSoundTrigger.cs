/*
 * Posts Fabric audio events on a chosen GameObject. Each private handler takes an event name and
 * sends it to the EventManager singleton as a play or stop action, and does nothing when no
 * manager instance exists. Awake picks the emitting object, so every handler relies on Awake
 * having run first. The VO handlers put the AIPawn's VoiceIdentifier in front of the name when the
 * emitter has that component.
 */
using UnityEngine;
using Fabric;


namespace Sellaren
{
public class AnimSoundTrigger : MonoBehaviour
{
    /// <summary>
    /// The object the sounds are positioned on; if it is left unset in the inspector, Awake sets it
    /// to this GameObject.
    /// </summary>
    [SerializeField]
    protected GameObject m_playFromThisGameObject;

    protected virtual void Awake()
    {
        if( m_playFromThisGameObject == null )
        {
            m_playFromThisGameObject = this.gameObject;
        }
    }

    private void PlayAnimationSndEvent(string sndAnimEvent)
    {
        Fabric.EventManager eventManager = Fabric.EventManager.Instance;

        if(eventManager != null)
        {
            eventManager.PostEvent(sndAnimEvent, EventAction.PlaySound, null, m_playFromThisGameObject);
        }
    }

    /// <summary>
    /// Has the same effect as PlayAnimationSndEvent: a PlaySound of the given name on the emitter.
    /// </summary>
    private void PlayAnimationFStepEvent(string sndAnimEvent)
    {
        Fabric.EventManager eventManager = Fabric.EventManager.Instance;

        if(eventManager != null)
        {
            eventManager.PostEvent(sndAnimEvent, EventAction.PlaySound, null, m_playFromThisGameObject);
        }
    }

    private void PlayAnimationVOEvent(string sndAnimEvent)
    {
        Fabric.EventManager eventManager = Fabric.EventManager.Instance;

        if(eventManager != null)
        {
            // For example, a VoiceIdentifier of "Guard_" and an event "Hurt" post "Guard_Hurt".
            // Without an AIPawn the bare name is posted.
            AIPawn pawn = m_playFromThisGameObject.GetComponent<AIPawn>();
            
            if( pawn != null )
            {
                string voiceEventName = pawn.VoiceIdentifier + sndAnimEvent;

                eventManager.PostEvent(voiceEventName, EventAction.PlaySound, null, m_playFromThisGameObject);
            }
            else
            {
                eventManager.PostEvent(sndAnimEvent, EventAction.PlaySound, null, m_playFromThisGameObject);
            }
        }
    }

    /// <summary>
    /// Posts a StopSound instead of a PlaySound for the named event on the emitter.
    /// </summary>
    private void PlayAnimationSndStopEvent(string sndAnimEvent)
    {
        Fabric.EventManager eventManager = Fabric.EventManager.Instance;

        if(eventManager != null)
        {
            eventManager.PostEvent(sndAnimEvent, EventAction.StopSound, null, m_playFromThisGameObject);
        }
    }

	/// <summary>
	/// Stop counterpart of PlayAnimationVOEvent. It applies the same pawn prefix, so the stopped
	/// name matches the name that was played.
	/// </summary>
	private void PlayAnimationVOStopEvent(string sndAnimEvent)
	{
		Fabric.EventManager eventManager = Fabric.EventManager.Instance;

		if(eventManager != null)
		{
			AIPawn pawn = m_playFromThisGameObject.GetComponent<AIPawn>();

			if( pawn != null )
			{
				string voiceEventName = pawn.VoiceIdentifier + sndAnimEvent;

				eventManager.PostEvent(voiceEventName, EventAction.StopSound, null, m_playFromThisGameObject);
			}
			else
			{
				eventManager.PostEvent(sndAnimEvent, EventAction.StopSound, null, m_playFromThisGameObject);
			}
		}
	}

}


}
