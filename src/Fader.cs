using UnityEngine;

namespace Sellaren
{
  public class Fader : Singleton<Fader>
  {
    private Animator m_animator = null;
    private int m_animHashVisible = Animator.StringToHash("Visible");

    public delegate void FadeCompleteHandler();
    public event FadeCompleteHandler OnFadeOut = null;
    public event FadeCompleteHandler OnFadeIn  = null;

    protected override void Awake()
    {
      base.Awake();
      m_animator = GetComponent<Animator>();
      // The fader starts inactive; FadeOut turns it on and OnFadeInCompleted turns it off again.
      gameObject.SetActive(false);
    }

    public void FadeOut()
    {
      // A fade-out called while already active is ignored, so repeated calls do not restart the
      // animation.
      if (!this.gameObject.activeInHierarchy)
      {
        this.gameObject.SetActive(true);
        m_animator.SetBool(m_animHashVisible, true);
      }
    }

    public void FadeIn()
    {
      m_animator.SetBool(m_animHashVisible, false);
    }

    /// <summary>
    /// Called by the animation when the scene is completely faded out.
    /// </summary>
    public void OnFadeOutCompleted()
    {
      if (OnFadeOut != null)
        OnFadeOut();
    }

    /// <summary>
    /// Called by the animation when the screen has completely faded in
    /// </summary>
    public void OnFadeInCompleted()
    {
      if (OnFadeIn != null)
        OnFadeIn();
      // Deactivated after the listeners run, so a listener calling FadeOut here is ignored because
      // the object is still active.
      this.gameObject.SetActive(false);
    }
  }
}
