// Stand-in for UnityEngine.Canvas / CanvasGroup and UnityEngine.UI Graphic / Image / Text / Selectable / Button / Slider / ScrollRect (Unity uGUI): widget state and events, no drawing.
using System;
using UnityEngine.Events;

namespace UnityEngine
{
    /// <summary>
    /// Canvas and CanvasGroup are plain property holders in this stub.
    /// </summary>
    public sealed class Canvas : Behaviour { }

    public sealed class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1;
        public bool interactable { get; set; } = true;
        public bool ignoreParentGroups { get; set; }
    }
}

namespace UnityEngine.UI
{
    public abstract class Graphic : MonoBehaviour
    {
        Color m_Color = Color.white;
        public virtual Color color { get => m_Color; set => m_Color = value; }
        public RectTransform rectTransform => (RectTransform)transform;
    }

    public class Image : Graphic
    {
        float m_FillAmount = 1;
        public Sprite sprite { get; set; }
        public float fillAmount { get => m_FillAmount; set => m_FillAmount = Mathf.Clamp01(value); }
    }

    public class Text : Graphic
    {
        string m_Text = "";
        public virtual string text { get => m_Text; set => m_Text = value ?? ""; }
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable { get; set; } = true;
        // False also when a parent CanvasGroup is not interactable (up to one that ignores its parents).
        public bool IsInteractable()
        {
            if (!interactable) return false;
            for (Transform t = transform; !(t is null); t = t.m_Parent)
                foreach (CanvasGroup g in t.gameObject.GetComponents<CanvasGroup>())
                {
                    if (!g.enabled) continue;
                    if (!g.interactable) return false;
                    if (g.ignoreParentGroups) return true;
                }
            return true;
        }
    }

    public class Button : Selectable
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
        public ButtonClickedEvent onClick { get => m_OnClick; set => m_OnClick = value; }
    }

    public class Slider : Selectable
    {
        [Serializable] public class SliderEvent : UnityEvent<float> { }
        SliderEvent m_OnValueChanged = new SliderEvent();
        float m_Value;
        public SliderEvent onValueChanged { get => m_OnValueChanged; set => m_OnValueChanged = value; }
        public float minValue { get; set; }
        public float maxValue { get; set; } = 1;
        public float value
        {
            get => m_Value;
            set
            {
                float v = Mathf.Clamp(value, minValue, maxValue);
                if (m_Value == v) return;
                m_Value = v;
                m_OnValueChanged.Invoke(v);
            }
        }
    }

    public class ScrollRect : MonoBehaviour
    {
        [Serializable] public class ScrollRectEvent : UnityEvent<Vector2> { }
        ScrollRectEvent m_OnValueChanged = new ScrollRectEvent();
        Vector2 m_Normalized = new Vector2(0, 1);
        public ScrollRectEvent onValueChanged { get => m_OnValueChanged; set => m_OnValueChanged = value; }
        public Vector2 velocity { get; set; }
        public void StopMovement() => velocity = Vector2.zero;
        // Setting a new position reports it through onValueChanged.
        public Vector2 normalizedPosition
        {
            get => m_Normalized;
            // This stub stores the position and raises onValueChanged at once, while Unity moves
            // the content and raises the event in its next LateUpdate.
            set { if (m_Normalized != value) { m_Normalized = value; m_OnValueChanged.Invoke(value); } }
        }
        public float verticalNormalizedPosition { get => m_Normalized.y; set => normalizedPosition = new Vector2(m_Normalized.x, value); }
    }
}
