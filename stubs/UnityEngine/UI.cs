// Stand-in for the Unity engine: UnityEngine.UI components (state only, nothing is drawn).
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
    }
}

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        [SerializeField]
        private Color m_Color = Color.white;

        [SerializeField]
        private Material m_Material;

        private static Material _defaultMaterial;

        public Color color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }

        /// <summary>
        /// The material set on this graphic, or the shared default UI material when none is set.
        /// </summary>
        public Material material
        {
            get
            {
                if (m_Material != null)
                {
                    return m_Material;
                }
                if (_defaultMaterial == null)
                {
                    _defaultMaterial = new Material { name = "Default UI Material" };
                }
                return _defaultMaterial;
            }
            set { m_Material = value; }
        }

        /// <summary>
        /// Nothing is drawn, so there is nothing to fade. The graphic's color is not changed (as in Unity).
        /// </summary>
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
        }
    }

    public abstract class MaskableGraphic : Graphic
    {
    }

    public class Text : MaskableGraphic
    {
        [SerializeField]
        private string m_Text = string.Empty;

        public string text
        {
            get { return m_Text; }
            set { m_Text = value ?? string.Empty; }
        }
    }

    public class Image : MaskableGraphic
    {
        [SerializeField]
        private Sprite m_Sprite;

        [SerializeField]
        private float m_FillAmount = 1f;

        public Sprite sprite
        {
            get { return m_Sprite; }
            set { m_Sprite = value; }
        }

        public float fillAmount
        {
            get { return m_FillAmount; }
            set { m_FillAmount = Mathf.Clamp01(value); }
        }
    }

    public class Selectable : UIBehaviour
    {
        [SerializeField]
        private bool m_Interactable = true;

        public bool interactable
        {
            get { return m_Interactable; }
            set { m_Interactable = value; }
        }
    }

    /// <summary>
    /// Listeners run only through onClick.Invoke(); the host invokes it for a click on an active,
    /// interactable button.
    /// </summary>
    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        [NonSerialized]
        private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick
        {
            get { return m_OnClick; }
            set { m_OnClick = value; }
        }
    }

    public class Toggle : Selectable
    {
        [SerializeField]
        private bool m_IsOn;

        public bool isOn
        {
            get { return m_IsOn; }
            set { m_IsOn = value; }
        }
    }

    public class Slider : Selectable
    {
        [SerializeField]
        private float m_MinValue;

        [SerializeField]
        private float m_MaxValue = 1f;

        [SerializeField]
        private float m_Value;

        /// <summary>
        /// Clamped to the slider's min..max.
        /// </summary>
        public float value
        {
            get { return m_Value; }
            set { m_Value = Mathf.Clamp(value, m_MinValue, m_MaxValue); }
        }
    }

    /// <summary>
    /// Keeps the scroll positions it is given; nothing is laid out (0 = left/bottom, 1 = right/top).
    /// </summary>
    public class ScrollRect : UIBehaviour
    {
        private float _horizontal;
        private float _vertical = 1f;

        public float horizontalNormalizedPosition
        {
            get { return _horizontal; }
            set { _horizontal = value; }
        }

        public float verticalNormalizedPosition
        {
            get { return _vertical; }
            set { _vertical = value; }
        }
    }

    public abstract class LayoutGroup : UIBehaviour
    {
    }

    public class GridLayoutGroup : LayoutGroup
    {
        [SerializeField]
        private Vector2 m_CellSize = new Vector2(100, 100);

        [SerializeField]
        private Vector2 m_Spacing = Vector2.zero;

        public Vector2 cellSize
        {
            get { return m_CellSize; }
            set { m_CellSize = value; }
        }

        public Vector2 spacing
        {
            get { return m_Spacing; }
            set { m_Spacing = value; }
        }
    }
}
