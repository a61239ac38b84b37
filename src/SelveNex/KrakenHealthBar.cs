/*
 * Shows the monster's health as a fill bar and a "current/max" text. After a hit it drains the
 * shown value down to the new health over about one second instead of jumping. The bar is
 * registered for late update with UpdateManager, and each late update resets its local position to
 * the value read in Awake. This undoes any per-frame offset. It is unregistered on destroy unless
 * the application is quitting.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Sellaren.SelveNex
{
    public class KrakenHealthBar : BaseObject, ILateUpdateObject
    {
        [SerializeField]
        private Image m_bar;
        [SerializeField]
        private TextMeshProUGUI m_healthText;
        private float m_currentHealth;
        private float m_targetHealth;
        private float m_updateSpeed = 1.0f;
        private bool m_hit;

        private Kraken m_kraken;
        private Animator m_animator;
        private int m_animHitID = Animator.StringToHash("Hit");
        private int m_animKnockedOutID = Animator.StringToHash("KnockedOut");

        private Vector3 m_lockedPosition;
        private RectTransform m_rectTransform;

        protected override void Awake()
        {
            base.Awake();
            m_animator = GetComponent<Animator>();
            m_rectTransform = GetComponent<RectTransform>();
            // This position is captured once and restored in every DoLateUpdate.
            m_lockedPosition = m_rectTransform.localPosition;
            Singleton<UpdateManager>.Instance.RegisterLateUpdate(this);
        }

        protected override void OnDestroy()
        {
            if(!Game.applicationIsQuitting)
            {
                Singleton<UpdateManager>.Instance.UnregisterLateUpdate(this);
            }
            
            base.OnDestroy();
        }

        public void Setup(Kraken kraken)
        {
            m_kraken = kraken;
            m_currentHealth = m_kraken.CurrentHealth;
            UpdateHealthBar();
            Camera cam = Singleton<CameraController>.Instance.GetComponent<Camera>();
            Canvas canvas = GetComponent<Canvas>();
            // When a Canvas is present, it is given the camera controller's camera.
            if(canvas)
            {
                canvas.worldCamera = cam;
            }
        }

        public void SetupHealth()
        {
            m_currentHealth = m_kraken.CurrentHealth;
            UpdateHealthBar();
        }

        public void OnHit()
        {
            m_targetHealth = m_kraken.CurrentHealth;
            // The drain speed equals the health difference, so the bar takes one second to drain.
            // For example, from 700 to 600 the speed is 100 per second.
            m_updateSpeed = m_currentHealth - m_targetHealth;
            m_animator.SetBool(m_animHitID, true);
            m_hit = true;
        }

        private void UpdateHealthBar()
        {
            // At 600 of 1000 the fill is 0.6 and the text reads "600/1000".
            m_bar.fillAmount = m_currentHealth / m_kraken.MaxHealth;
            string current = Mathf.RoundToInt(m_currentHealth) + "/";
            string max = Mathf.RoundToInt(m_kraken.MaxHealth).ToString();
            m_healthText.text = current + max;
        }

        public override void DoUpdate()
        {
            if (m_hit)
            {
                m_currentHealth -= UpdateManager.deltaTime * m_updateSpeed;
                if (m_currentHealth <= m_targetHealth)
                {
                    m_hit = false;
                    // The value is clamped to the target so a large deltaTime cannot overshoot
                    // below it.
                    m_currentHealth = m_targetHealth;
                    m_animator.SetBool(m_animHitID, false);
                    if(!m_kraken.IsAlive)
                    {
                        m_animator.SetBool(m_animKnockedOutID, true);
                    }
                }
                UpdateHealthBar();
            }
        }

        public void DoLateUpdate()
        {
            // This runs after normal updates, so it overrides any position change made earlier in
            // the frame.
            m_rectTransform.localPosition = m_lockedPosition;
        }
    }
}
