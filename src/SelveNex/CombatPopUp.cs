/*
 * Base for combat pop-ups that float above a pawn. Init lets the subclass fill in text and pick a
 * clip, swaps that clip into an animator override and takes the duration from the clip. Show then
 * activates the pop-up, starts its timer and sound, and registers it for late update. Each
 * DoUpdate tracks the pawn's head in screen space until time runs out. It then hands the pop-up
 * back to CombatPopUpManager and unregisters it.
 */
using UnityEngine;

namespace Sellaren.SelveNex
{
    public abstract class CombatPopUp : BaseObject, ILateUpdateObject
    {
        [SerializeField]
        private PopUpType m_popUpType;

        [SerializeField]
        protected Localizable m_hitText;

        [SerializeField]
        protected Localizable m_aditionalText;

        [SerializeField]
        private float m_offset;

        [SerializeField]
        private Animator m_animator;

        [HideInInspector]
        public AnimationClip[] animations;

        protected int m_soundEvent;

        private IBattlePawn m_pawn;
        private Vector3 m_worldPosition;
        private Camera m_camera;

        private float m_overtime;
        private float m_duration;
        private RuntimeAnimatorController m_baseController;

        protected abstract AnimationClip SetValues(int type, string value);

        public IBattlePawn pawn
        {
            get { return m_pawn; }
        }

        public PopUpType popUpType
        {
            get { return m_popUpType; }
        }

        public float duration
        {
            get { return m_duration; }
        }

        protected override void Awake()
        {
            base.Awake();
            m_camera = Singleton<CameraController>.Instance.GetComponent<Camera>();
        }

        public void Show()
        {
            gameObject.SetActive(true);
            // Expiry time, which DoUpdate compares against UpdateManager.time.
            m_overtime = UpdateManager.time + m_duration;
            Singleton<UpdateManager>.Instance.RegisterLateUpdate(this);

            if(m_soundEvent != 0)
            {
                Fabric.EventManager.Instance.PostEvent(m_soundEvent, gameObject);
            }
        }

        public void Init(IBattlePawn pawn, int type, string value = "")
        {
            m_pawn = pawn;
            // Cleared before SetValues so a pooled pop-up plays no sound left over from earlier
            // use unless the subclass sets one.
            m_soundEvent = 0;
            AnimationClip clip = SetValues(type, value);
            // If SetValues returns null, position and duration keep the values from earlier use.
            if (clip != null)
            {
                // The original controller is cached once, so later Inits build the override on it
                // and not on a previous override.
                if (m_baseController == null)
                {
                    m_baseController = m_animator.runtimeAnimatorController;
                }
                AnimatorOverrideController animationOverride = new AnimatorOverrideController(m_baseController);
                var overrides = new System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<AnimationClip, AnimationClip>>(1);
                // Only the first clip of the base controller is replaced by the chosen clip.
                overrides.Add(new System.Collections.Generic.KeyValuePair<AnimationClip, AnimationClip>(animationOverride.animationClips[0], clip));
                animationOverride.ApplyOverrides(overrides);
                m_animator.runtimeAnimatorController = animationOverride;

                // The anchor is the pawn position raised by the pawn's height plus m_offset.
                m_worldPosition = pawn.pos + (pawn.info.height + m_offset) * Vector3.up;
                transform.position = m_camera.WorldToScreenPoint(m_worldPosition);
                m_duration = clip.length;
            }
        }



        public void DoLateUpdate()
        {
            transform.position = m_worldPosition;
            transform.rotation = Quaternion.identity;
        }

        public override void DoUpdate()
        {
            if (UpdateManager.time > m_overtime)
            {
                Singleton<CombatPopUpManager>.Instance.HidePopUp(this);
                Singleton<UpdateManager>.Instance.UnregisterLateUpdate(this);
            }
            else
            {
                m_worldPosition = m_pawn.pos + (m_pawn.info.height + m_offset) * Vector3.up;
                // After this line the field holds a screen-space point, which DoLateUpdate writes
                // to the transform.
                m_worldPosition = m_camera.WorldToScreenPoint(m_worldPosition);
            }
        }
    } 
}
