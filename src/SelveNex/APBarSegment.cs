/*
 * Drives one AP bar segment: it sets the fill of a UI image and maps the same fill fraction to a
 * world position between two anchor transforms, so an icon can sit at the end of the filled part.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Sellaren.SelveNex
{
    /// <summary>
    /// APBarSegments is a variety of logic and components associates with an AP bar segment.
    /// </summary>
    public class APBarSegment : BaseObject
    {
        [SerializeField]
        private Image m_barFill;
        [SerializeField]
        private Transform m_initialAnchor;
        [SerializeField]
        private Transform m_endAnchor;

        #region Properties
        public Image BarFill
        {
            get
            {
                return m_barFill;
            }

            set
            {
                m_barFill = value;
            }
        }

        public Transform InitialAnchor
        {
            get
            {
                return m_initialAnchor;
            }

            set
            {
                m_initialAnchor = value;
            }
        }

        public Transform EndAnchor
        {
            get
            {
                return m_endAnchor;
            }

            set
            {
                m_endAnchor = value;
            }
        }
        #endregion

        /// <summary>
        /// Applies the fill to the image first, then returns the matching point on the anchor line;
        /// ActionPoints uses only the x of the result.
        /// </summary>
        public Vector3 GetIconPositionAndFill(float fill)
        {
            m_barFill.fillAmount = fill;
            return GetIconPosition(fill);
        }

        /// <summary>
        /// Vector3.Lerp clamps fill to 0..1, so 0 gives the initial anchor, 1 the end anchor and
        /// 0.5 the midpoint between them.
        /// </summary>
        public Vector3 GetIconPosition(float fill)
        {
            return Vector3.Lerp(m_initialAnchor.position, m_endAnchor.position, fill);
        }
    }
}
