// Stand-in for UnityEngine's StandaloneInputModule: turns a fresh push of the UI axes into a move event on
// the selected object and, for up and down, moves the selection to the neighbouring selectable (the
// previous or next active, interactable one among the selected object's siblings, as a column of options
// lays them out). Submit and cancel are left to the game's own input manager.
using System.Linq;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    [RequireComponent(typeof(EventSystem))]
    public class StandaloneInputModule : UIBehaviour
    {
        public string horizontalAxis = "Horizontal";
        public string verticalAxis = "Vertical";

        MoveDirection m_lastDirection = MoveDirection.None;

        void Update()
        {
            var eventSystem = GetComponent<EventSystem>();
            if (eventSystem == null || EventSystem.current != eventSystem) return;
            float x = Input.GetAxisRaw(horizontalAxis);
            float y = Input.GetAxisRaw(verticalAxis);
            MoveDirection direction = MoveDirection.None;
            if (Mathf.Abs(x) >= 0.5f && Mathf.Abs(x) >= Mathf.Abs(y)) direction = x > 0f ? MoveDirection.Right : MoveDirection.Left;
            else if (Mathf.Abs(y) >= 0.5f) direction = y > 0f ? MoveDirection.Up : MoveDirection.Down;
            bool fresh = direction != m_lastDirection;
            m_lastDirection = direction;
            if (!fresh || direction == MoveDirection.None) return;

            GameObject selected = eventSystem.currentSelectedGameObject;
            if (selected == null || !selected.activeInHierarchy) return;
            var data = new AxisEventData(eventSystem) { moveDir = direction };
            ExecuteEvents.Execute(selected, data, ExecuteEvents.moveHandler);
            if (direction != MoveDirection.Up && direction != MoveDirection.Down) return;

            Transform parent = selected.transform.parent;
            if (parent == null) return;
            var column = parent.Cast<Transform>()
                .Select(t => t.GetComponent<Selectable>())
                .Where(s => s != null && s.gameObject.activeInHierarchy && s.IsInteractable() && s.navigation.mode != Navigation.Mode.None)
                .ToList();
            int index = column.FindIndex(s => s.gameObject == selected);
            if (index < 0) return;
            int next = direction == MoveDirection.Down ? index + 1 : index - 1;
            if (next >= 0 && next < column.Count) eventSystem.SetSelectedGameObject(column[next].gameObject);
        }
    }
}
