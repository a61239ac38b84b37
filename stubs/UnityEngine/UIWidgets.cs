// Stand-in for UnityEngine.UI's widgets (Graphic, Image, RawImage, Selectable, Button, Toggle, Navigation): they keep the state the game sets and give it back; nothing is drawn or laid out.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public enum CanvasUpdate
    {
        Prelayout = 0,
        Layout = 1,
        PostLayout = 2,
        PreRender = 3,
        LatePreRender = 4,
        MaxUpdateValue = 5
    }

    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour
    {
        Color m_Color = Color.white;
        Material m_Material;

        public virtual Color color
        {
            get { return m_Color; }
            // Setting color only stores it here; Unity's Graphic also marks its vertices dirty.
            set { m_Color = value; }
        }

        public virtual Material material
        {
            // This gives null when no material is set; Unity's Graphic falls back to its default
            // material.
            get { return m_Material; }
            set { m_Material = value; }
        }

        public RectTransform rectTransform
        {
            get { return transform as RectTransform; }
        }
    }

    public abstract class MaskableGraphic : Graphic
    {
    }

    public class Image : MaskableGraphic
    {
        Sprite m_Sprite;
        Sprite m_OverrideSprite;
        float m_FillAmount = 1f;

        public Sprite sprite
        {
            get { return m_Sprite; }
            set { m_Sprite = value; }
        }

        // Reads back the override when one is set, else the sprite.
        public Sprite overrideSprite
        {
            get { return m_OverrideSprite != null ? m_OverrideSprite : m_Sprite; }
            set { m_OverrideSprite = value; }
        }

        public float fillAmount
        {
            get { return m_FillAmount; }
            set { m_FillAmount = Mathf.Clamp01(value); }
        }
    }

    public class RawImage : MaskableGraphic
    {
        Texture m_Texture;

        public Texture texture
        {
            get { return m_Texture; }
            set { m_Texture = value; }
        }
    }

    public struct Navigation
    {
        [System.Flags]
        public enum Mode
        {
            None = 0,
            Horizontal = 1,
            Vertical = 2,
            Automatic = 3,
            Explicit = 4
        }

        Mode m_Mode;

        public Mode mode
        {
            get { return m_Mode; }
            set { m_Mode = value; }
        }
    }

    public class Selectable : UIBehaviour
    {
        public enum Transition
        {
            None,
            ColorTint,
            SpriteSwap,
            Animation
        }

        Navigation m_Navigation = new Navigation { mode = Navigation.Mode.Automatic };
        Transition m_Transition = Transition.ColorTint;
        bool m_Interactable = true;

        public Navigation navigation
        {
            get { return m_Navigation; }
            set { m_Navigation = value; }
        }

        public Transition transition
        {
            get { return m_Transition; }
            set { m_Transition = value; }
        }

        public bool interactable
        {
            get { return m_Interactable; }
            set { m_Interactable = value; }
        }

        public virtual bool IsInteractable()
        {
            return m_Interactable;
        }

        // Makes this object the current EventSystem's selection.
        public virtual void Select()
        {
            EventSystem eventSystem = EventSystem.current;
            if (eventSystem == null || eventSystem.alreadySelecting)
            {
                return;
            }
            eventSystem.SetSelectedGameObject(gameObject);
        }
    }

    /// <summary>
    /// This Button handles no pointer click, so ExecuteEvents never reaches onClick through it,
    /// unlike Unity's Button.
    /// </summary>
    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick
        {
            get { return m_OnClick; }
            set { m_OnClick = value; }
        }
    }

    public class Toggle : Selectable
    {
        bool m_IsOn;

        public bool isOn
        {
            get { return m_IsOn; }
            // Setting isOn only stores it here; Unity's Toggle also fires onValueChanged and
            // informs its group.
            set { m_IsOn = value; }
        }
    }
}
