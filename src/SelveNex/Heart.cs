/*
 * A single heart icon whose image fill shows the fraction of one heart, with animator triggers for
 * hit, restore and empty. SetFillAmount maps a requested fill onto the image, raising small
 * non-zero values to m_minFill and triggering the restore or empty animation when the heart
 * crosses zero. PlayRestoreAnim can register a one-shot callback that fires when the animator's
 * RestoreCompleted parameter turns true, through an AnimatorWrapper listener. ReturnToPool
 * reparents the icon before handing it back to the HUD pool.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Sellaren.SelveNex {
    public class Heart : UnscaledUpdateObject {

        [SerializeField]
        Image m_image = null;
        [SerializeField]
        List<Sprite> m_heartFillSprites = null;

        Animator m_animator = null;

        int m_animHitID;
        int m_animRestoreID;
        /// <summary>
        /// This hash is computed at field initialization, while the trigger hashes are set in
        /// Awake.
        /// </summary>
        int m_animRestoreCompletedHash = Animator.StringToHash("RestoreCompleted");
        int m_animEmptyID;

        public float m_XOffset = 64;
		public float m_minFill = 0.3f;

        HUDPool.ObjectType m_poolType = HUDPool.ObjectType.PlayerHeartIcon;

        AnimatorWrapper m_animatorWrapper = null;
        AnimatorWrapper.ParameterChangedDelegate m_restoreCallback = null;

        #region Unity Callbacks
        protected override void Awake () {
            base.Awake();
            
            m_animator = GetComponent<Animator>();
            m_animatorWrapper = GetComponent<AnimatorWrapper>();

            m_animHitID = Animator.StringToHash("Hit");
            m_animRestoreID = Animator.StringToHash("Restored");
            m_animEmptyID = Animator.StringToHash("EmptyHeart");
        }
        #endregion

        /// <summary>
        /// Example with m_minFill 0.3: from empty, 0.1 starts the restore animation and shows 0.3.
        /// From 0.5, 0.1 shows 0.3 and 0.7 shows 0.7. Setting 0 on a non-empty heart empties it and
        /// triggers the empty animation unless allowZerodHealthAnim is false. Setting 0 on an empty
        /// heart leaves it empty with no animation.
        /// </summary>
        public void SetFillAmount(float fillAmount, bool allowZerodHealthAnim = true) {
			//If the image was at 0, it means its restoring amount
            if(m_image.fillAmount == 0.0f && fillAmount > 0.0f){
                StartCoroutine(Restore());			
				m_image.fillAmount = (fillAmount < m_minFill) ? m_minFill : fillAmount;
			}
			
			if(fillAmount < m_minFill && fillAmount != 0) {
                m_image.fillAmount = m_minFill;
			}
			else if(fillAmount == 0 && m_image.fillAmount != 0) {
                m_image.fillAmount = fillAmount;

                if (allowZerodHealthAnim) {
                    GotEmpty();
                }
			}
			else {
                m_image.fillAmount = fillAmount;
			}
		}

        public void ReturnToPool() {
            if(m_poolType == HUDPool.ObjectType.PlayerHeartIcon) {
                // Player heart icons are parented under the battle HUD, and other pool types under
                // the HUD pool object.
                transform.SetParent(InGameUI.Instance.BattleHUD.transform);
            } else {
                transform.SetParent(Singleton<HUDPool>.Instance.transform);
            }
            // The rotation is reset before the icon is returned to the pool.
            transform.localRotation = Quaternion.identity;
            Singleton<HUDPool>.Instance.ReturnToPool((int)m_poolType, this);
        }

        public void GotHit() {
            if (m_animator) {
                m_animator.SetTrigger(m_animHitID);
            }
        }
        IEnumerator Restore() {
            // Extra frame to allow Awake to be called if this object has been unpooled
            yield return null;

            if (m_animator) {
                m_animator.SetTrigger(m_animRestoreID);
            }
        }
        public void GotEmpty() {
            if (m_animator) {
                m_animator.SetTrigger(m_animEmptyID);
            }
        }

        /// <summary>
        /// The callback is stored only when it is non-null, but the restore animation starts either
        /// way.
        /// </summary>
        public void PlayRestoreAnim(AnimatorWrapper.ParameterChangedDelegate callback) {
            if (callback != null) {
                m_restoreCallback = callback;
                m_animatorWrapper.AddParameterListener(m_animRestoreCompletedHash, Callback);
            }

            StartCoroutine(Restore());
        }
        /// <summary>
        /// Acts only when RestoreCompleted changed and is now true. The stored callback then runs
        /// once, and both the callback and its listener are removed.
        /// </summary>
        void Callback(int hash) {
            if (hash == m_animRestoreCompletedHash && m_animator.GetBool(m_animRestoreCompletedHash)) {
                if (m_restoreCallback != null) {
                    m_restoreCallback(hash);
                    m_restoreCallback = null;
                    m_animatorWrapper.RemoveParameterListener(m_animRestoreCompletedHash, Callback);
                }
            }
        }
    }
}
