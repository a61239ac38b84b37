/*
 * Each Tick casts a ray 100 units forward from this object against m_UIMask. A hit tagged Button
 * selects that Selectable, and any other hit is recorded for IsLookingAt. When the input manager
 * reports a confirm press, Select runs at the end of the frame, clicks the current button or turns
 * the current toggle on, and then clears the selection. Start takes the first child as the cursor
 * object.
 */
namespace Sellaren
{
    using System.Collections;
    using UnityEngine;
    using UnityEngine.EventSystems;
    using UnityEngine.UI;

    public class UIRaycaster : MonoBehaviour
    {
        [SerializeField]
        private LayerMask m_UIMask;

        private RaycastHit m_hit;
        private Selectable m_currentButton;
        private GameObject m_currentUIElement;

        [SerializeField]
        private EventSystem m_eventSystem;
        private bool m_enabled;

        private GameObject m_gazeCursor;

        private void Start()
        {
            // Needs at least one child, since GetChild(0) throws when there is none.
            m_gazeCursor = transform.GetChild(0).gameObject;
        }

        public void EnablePointer(bool enable)
        {
            m_enabled = enable;
            UpdateCursorVisibility();
        }

        public void Reset()
        {
            m_currentButton = null;
            m_eventSystem.SetSelectedGameObject(null);
            m_currentUIElement = null;
        }

        private void UpdateCursorVisibility()
        {
            bool useLaser = m_enabled;

            m_gazeCursor.SetActive(m_enabled && !useLaser);
        }

        public void Tick()
        {
            // Cleared on every tick, so IsLookingAt reports only this frame's non-button hit.
            m_currentUIElement = null;

            Vector3 pos = transform.position;
            Vector3 direction = transform.forward;

            UpdateCursorVisibility();

            if (Physics.Raycast(pos, direction, out m_hit, 100f, m_UIMask))
            {
                if (m_hit.transform.CompareTag("Button"))
                {
                    // Selects again only when a different button is hit, so Select isn't repeated
                    // on every frame spent on the same button.
                    if (!m_currentButton || m_currentButton.gameObject != m_hit.transform.gameObject)
                    {
                        m_currentButton = m_hit.transform.GetComponent<Selectable>();
                        m_currentButton.Select();
                    }
                }
                else
                {
                    // A hit on anything else drops the button selection.
                    m_currentUIElement = m_hit.transform.gameObject;
                    if (m_currentButton)
                    {
                        m_eventSystem.SetSelectedGameObject(null);
                        m_currentButton = null;
                    }
                }
            }
            else if (m_currentButton)
            {
                m_eventSystem.SetSelectedGameObject(null);
                m_currentButton = null;
            }

            if (Game.Instance.inputManager.confirmWasPressed)
            {
                StartCoroutine(Select());
            }
        }

        private IEnumerator Select()
        {
            // Waits until the end of the frame before acting on the confirm press.
            yield return new WaitForEndOfFrame();

            if (m_currentButton != null && m_currentButton.IsInteractable())
            {
                if (m_currentButton is Button)
                {
                    ((Button)m_currentButton).onClick.Invoke();
                }
                else
                {
                    ((Toggle)m_currentButton).isOn = true;
                }

                // Clears the button after activating it, so the next confirm press needs a new hit
                // first.
                m_currentButton = null;
                m_eventSystem.SetSelectedGameObject(null);
            }
        }

        public bool IsLookingAt(GameObject obj)
        {
            // Compares against the element from the latest Tick; button hits leave that element
            // null.
            return m_currentUIElement == obj;
        }
    }
}
