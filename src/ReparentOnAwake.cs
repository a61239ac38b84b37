using UnityEngine;

namespace Sellaren
{
    /// <summary>
    /// Moves m_transformToReparent under m_targetTransform when this component awakes.
    /// m_transformToReparent must be assigned, and a null target moves it to the scene root.
    /// </summary>
    [HelpURL("http://wiki.example/WikiDocs/Core/ReparentOnAwake")]
    public class ReparentOnAwake : MonoBehaviour
    {
        #region Inspector Variables

        // --- Inspector Variables ---

        [SerializeField]
        private Transform m_transformToReparent = null;        // The transform to reparent
        [SerializeField]
        private Transform m_targetTransform = null;            // The transform to reparent to
        [SerializeField]
        private bool m_keepWorldCoordinates = false;           // Bool to keep the world coordinates on the transform
        [Header("Values to set to the transform after re-parenting")]
        [SerializeField]
        private bool m_overrideTransform = false;              // Bool to enable overriding position and rotation values
        [SerializeField]
        private Vector3 m_position = Vector3.zero;             // Position to set to target transform
        [SerializeField]
        private Vector3 m_rotation = Vector3.zero;             // Rotation to set to target transform

        #endregion

        #region Unity Methods

        // --- Unity Methods ---

        private void Awake()
        {
            // Reparent
            m_transformToReparent.SetParent(m_targetTransform, m_keepWorldCoordinates);

            // If we are changing position and Rotation
            if (m_overrideTransform)
            {
                // reset positions
                m_transformToReparent.localPosition = m_position;
                // Both values are local to the new parent, so they replace whatever
                // m_keepWorldCoordinates preserved. m_rotation is in Euler degrees.
                m_transformToReparent.localRotation = Quaternion.Euler(m_rotation);
            }
        }

        #endregion
    }
}
