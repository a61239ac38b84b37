/*
 * Moves a software cursor over the UI on each unscaled update and forwards pointer enter, exit and
 * click events to the control under it. Awake hides the system cursor and caches the transform and
 * input manager. Each update takes the mouse position if the mouse moved, and otherwise steps the
 * position by the move input. It then clamps the cursor near the screen and raycasts at its point.
 * Hover changes are found by comparing against the previous frame's control.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Sellaren.SelveNex
{
    [RequireComponent(typeof(RectTransform))]
    [RequireComponent(typeof(BoxCollider2D))]
    public class MenuCursor : UnscaledUpdateObject
    {
        /// <summary>
        /// Screen units per second at full move input: move.x = 0.5 and deltaTime = 0.02 give 0.5 *
        /// 1000 * 0.02 = 10 units per frame.
        /// </summary>
        [SerializeField] float m_cursorSpeed = 1000.0f;
        /// <summary>
        /// Mathf.Lerp clamps this to [0, 1], and at the default 1.0 each frame takes the whole
        /// step. At 0.5, the 10-unit step from the example above becomes 5.
        /// </summary>
        [SerializeField] float m_cursorLerpDelta = 1.0f;

        RectTransform m_transform;
        ATInputManager m_atInput;
        IATPointerEventsReceiver m_highlightedControl;
        IATPointerEventsReceiver m_prevHighlightedControl;

        protected override void Awake()
        {
            base.Awake();

            Cursor.visible = false;
            m_transform = GetComponent<RectTransform>();
            m_atInput = SelveNexGame.ATInstance.atInputManager;
        }

        //--------------------------------------------------------------------------
        public override void DoUnscaledUpdate()
        {
            base.DoUnscaledUpdate();

            Vector3 cursorPosition = m_transform != null ? m_transform.position : Vector3.zero;
            if (m_atInput.mouseWasMoved)
            {
                cursorPosition = m_atInput.mousePosition;
            }
            else
            {
                // Stick or key movement applies only when the mouse did not move this frame, so
                // the mouse overrides it.
                cursorPosition.x = Mathf.Lerp(cursorPosition.x, cursorPosition.x + m_atInput.move.x * m_cursorSpeed * UpdateManager.deltaTime, m_cursorLerpDelta);
                cursorPosition.y = Mathf.Lerp(cursorPosition.y, cursorPosition.y + m_atInput.move.y * m_cursorSpeed * UpdateManager.deltaTime, m_cursorLerpDelta);
            }

            // The cursor may go one full cursor size past each edge: with width 1920 and
            // sizeDelta.x 32, x stays within [-32, 1952].
            cursorPosition.x = Mathf.Clamp(cursorPosition.x, -m_transform.sizeDelta.x, Screen.width + m_transform.sizeDelta.x);
            cursorPosition.y = Mathf.Clamp(cursorPosition.y, -m_transform.sizeDelta.y, Screen.height + m_transform.sizeDelta.y);

            m_transform.position = cursorPosition;

            //Cast a ray to find out if we're hitting any UI element
            RaycastHit2D rayHit = Physics2D.Raycast(m_transform.position, Vector2.zero);
            // A raycast with zero direction tests only colliders at the cursor point. A hit
            // without an IATPointerEventsReceiver counts as no control.
            m_highlightedControl = rayHit.collider != null ? rayHit.collider.GetComponent<IATPointerEventsReceiver>() : null;

            // When the cursor moves straight from one control to another, the old control gets
            // exit before the new one gets enter.
            if (m_highlightedControl != m_prevHighlightedControl)
            {
                if (m_prevHighlightedControl != null)
                {
                    ExecuteEvents.Execute(m_prevHighlightedControl.gameObject, new PointerEventData(EventSystem.current), ExecuteEvents.pointerExitHandler);
                }

                if (m_highlightedControl != null)
                {
                    ExecuteEvents.Execute(m_highlightedControl.gameObject, new PointerEventData(EventSystem.current), ExecuteEvents.pointerEnterHandler);
                }
            }

            m_prevHighlightedControl = m_highlightedControl;


            //MOUSE PRESSED
            if (m_highlightedControl != null && (m_atInput.leftClickWasPressed || m_atInput.interactWasPressed))
            {
                ExecuteEvents.Execute(m_highlightedControl.gameObject, new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler);
            }
        }
    }
}
