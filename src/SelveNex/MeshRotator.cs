/*
 * Spins a transform about a fixed axis each update, ramping velocity toward a maximum while active
 * and back to zero while inactive.
 */
using UnityEngine;

namespace Sellaren.SelveNex
{
  public class MeshRotator : BaseObject
  {
    [SerializeField] private Vector3 m_direction = Vector3.right;

    [Tooltip("Maximum velocity")]
    [SerializeField] private float m_speed = 8f;
    [Tooltip("Active at startup? Set acceleration to -1 for full-speed upon starting.")]
    [SerializeField] private bool m_active = true;
    [Tooltip("How much velocity to add per second")]
    [SerializeField] private float m_acceleration = -1f;
    [Tooltip("Active at startup? Set acceleration to -1 for full-speed upon starting.")]
    [SerializeField] private bool m_worldSpace;
    [SerializeField] private bool m_ignorePause;

    private float m_velocity;

    private Transform m_transform;

    protected override void Awake()
    {
      base.Awake();

      // A negative acceleration is replaced by the maximum speed, so a full ramp takes one second,
      // and an active rotator starts at full speed.
      if (m_acceleration < 0f)
      {
        m_acceleration = m_speed;

        if (m_active)
          m_velocity = m_speed;
      }

      m_transform = transform;
    }

    public override void DoUpdate()
    {
      // Unscaled delta keeps rotation going when Time.timeScale is zero.
      float deltaTime = ((m_ignorePause) ? Time.unscaledDeltaTime : Time.deltaTime);

      if (m_active)
      {
        m_velocity = Mathf.Min(m_velocity + m_acceleration * deltaTime, m_speed);
      }
      else
      {
        m_velocity = Mathf.Max(m_velocity - m_acceleration * deltaTime, 0);
      }

      if (m_velocity > 0)
      {
        // Degrees turned this update are direction times velocity times delta; for example
        // direction (1,0,0), velocity 8 and delta 0.02 turn 0.16 degrees about X.
        m_transform.Rotate(m_direction * (m_velocity * deltaTime), (m_worldSpace) ? Space.World : Space.Self);
      }
    }

    public void SetActive(bool active, bool instant = false)
    {
      m_active = active;
      // Instant skips the ramp by snapping velocity to the maximum or to zero.
      if (instant)
        m_velocity = ((m_active) ? m_speed : 0);
    }

    public bool IsActive()
    {
      return m_active;
    }
  }
}
