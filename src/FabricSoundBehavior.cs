/*
 * Plays Fabric sound events from an Animator state. Awake turns the configured enter and exit
 * event names into integer IDs once, and OnStateEnter and OnStateExit post those IDs. An empty
 * name turns that half off. A 2D event is posted with no GameObject; otherwise it is placed on an
 * override object or, when none is set, on the Animator's GameObject. On exit the exit event plays
 * first, and then the enter event is stopped if configured, on the same emitter the enter play
 * used.
 */
using UnityEngine;
using Fabric;


namespace Sellaren
{
/// <summary>
/// A player for simple FABRIC sounds events, it can also detect when the state machine is exited and stop the sfx if needed.
/// </summary>
public class FabricSoundBehavior : StateMachineBehaviour
{
    [Header("Enter State")]
    [SerializeField]
    protected string            m_sfxEnterEvent;
    [SerializeField]
    protected bool              m_sfxEnterIs2D;
    /// <summary>
    /// When set, OnStateExit posts a StopSound for the enter event.
    /// </summary>
    [SerializeField]
    protected bool              m_sfxEnterShouldStopAtExit;
    [SerializeField]
    protected GameObject        m_sfxEnterGameObject;

    [Header("Exit State")]
    [SerializeField]
    protected string            m_sfxExitEvent;
    [SerializeField]
    protected bool              m_sfxExitIs2D;
    [SerializeField]
    protected GameObject        m_sfxExitGameObject;



    /// <summary>
    /// Set in Awake only when m_hasEnterAudioEvent is true; otherwise it stays at 0 and is never
    /// posted.
    /// </summary>
    protected int               m_sfxEnterEventID;
    protected bool              m_hasEnterAudioEvent;

    protected int               m_sfxExitEventID;
    protected bool              m_hasExitAudioEvent;



    /// <summary>
    /// Caches the name checks and ID lookups so the state callbacks do no string work on each
    /// transition.
    /// </summary>
    protected virtual void Awake()
    {
        m_hasEnterAudioEvent = !string.IsNullOrEmpty(m_sfxEnterEvent);
        m_hasExitAudioEvent = !string.IsNullOrEmpty(m_sfxExitEvent);

        if(m_hasEnterAudioEvent)
        {
            m_sfxEnterEventID = Fabric.EventManager.GetIDFromEventName(m_sfxEnterEvent);
        }

        if(m_hasExitAudioEvent)
        {
            m_sfxExitEventID = Fabric.EventManager.GetIDFromEventName(m_sfxExitEvent);
        }
    }

    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if( m_hasEnterAudioEvent )
        {
            if(m_sfxEnterIs2D)
            {
                Fabric.EventManager.Instance.PostEvent( m_sfxEnterEventID, EventAction.PlaySound );
            }
            else
            {
                Fabric.EventManager.Instance.PostEvent( m_sfxEnterEventID, EventAction.PlaySound, null, (m_sfxEnterGameObject!=null) ? m_sfxEnterGameObject : animator.gameObject );
            }
        }
    }

    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if(m_hasExitAudioEvent)
        {
            // Exit emitter priority: 2D with no object, then m_sfxExitGameObject, then the
            // Animator's own GameObject.
            if(m_sfxExitIs2D)
            {
                Fabric.EventManager.Instance.PostEvent( m_sfxExitEventID, EventAction.PlaySound );
            }
            else if(m_sfxExitGameObject != null)
            {
                Fabric.EventManager.Instance.PostEvent( m_sfxExitEventID, EventAction.PlaySound, null, m_sfxExitGameObject);
            }
            else
            {
                Fabric.EventManager.Instance.PostEvent( m_sfxExitEventID, EventAction.PlaySound, null, animator.gameObject );
            }
        }

        // Runs after the exit event is posted, and only when an enter event exists, so a state
        // with no enter event never posts a stop.
        if( m_sfxEnterShouldStopAtExit && m_hasEnterAudioEvent )
        {
            if(m_sfxEnterIs2D)
            {
                Fabric.EventManager.Instance.PostEvent( m_sfxEnterEventID, EventAction.StopSound );
            }
            else
            {
                Fabric.EventManager.Instance.PostEvent( m_sfxEnterEventID, EventAction.StopSound, null, (m_sfxEnterGameObject!=null) ? m_sfxEnterGameObject : animator.gameObject );
            }
        }
    }
}


}
