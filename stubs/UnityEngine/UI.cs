// Stand-in for Unity's UI (UnityEngine.UI, UnityEngine.Events, UnityEngine.EventSystems): buttons,
// images, texts and input fields as plain data with events. No rendering. Not Unity's code.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void RemoveAllListeners() { listeners.Clear(); }

        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray()) call();
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
    }

    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;

        public RectTransform rectTransform { get { return (RectTransform)transform; } }
    }

    public class Image : Graphic
    {
        public enum Type
        {
            Simple,
            Filled
        }

        public Sprite sprite;
        public Type type;
        public float fillAmount = 1f;

        /// <summary>
        /// Sizes the rect to the sprite.
        /// </summary>
        public void SetNativeSize()
        {
            if (sprite != null) rectTransform.sizeDelta = new Vector2(sprite.rect.width, sprite.rect.height);
        }
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    /// <summary>
    /// Has no pointer or submit handling, unlike Unity's Button, so onClick runs only when
    /// something calls Invoke.
    /// </summary>
    public class Button : MonoBehaviour
    {
        public class ButtonClickedEvent : Events.UnityEvent
        {
        }

        readonly ButtonClickedEvent clicked = new ButtonClickedEvent();

        public ButtonClickedEvent onClick { get { return clicked; } }
    }

    public class InputField : MonoBehaviour
    {
        public string text = "";

        public bool isFocused { get; private set; }

        public void ActivateInputField() { isFocused = true; }
    }

    /// <summary>
    /// Arranges nothing, unlike Unity's layout group, which positions its children.
    /// </summary>
    public class VerticalLayoutGroup : MonoBehaviour
    {
    }
}
