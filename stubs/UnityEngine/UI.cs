// Stand-in for the Unity engine: UI components, events and the pointer event interfaces, written
// from what the game's code calls. Nothing is drawn. Not Unity's source.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        internal readonly List<Delegate> calls = new List<Delegate>();

        internal UnityEventBase CloneWith(Func<Delegate, Delegate> remap)
        {
            UnityEventBase copy = (UnityEventBase)Activator.CreateInstance(GetType(), true);
            foreach (Delegate d in calls) copy.calls.Add(remap(d));
            return copy;
        }

        protected void InvokeAll(params object[] args)
        {
            foreach (Delegate d in calls.ToArray())
            {
                if (d is UnityAction plain) plain();
                else d.DynamicInvoke(args);
            }
        }
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => calls.Add(call);
        public void Invoke() => InvokeAll();
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => calls.Add(call);
        public void Invoke(T0 arg0) => InvokeAll(arg0);
    }
}

namespace UnityEditor.Events
{
    using UnityEngine.Events;

    /// <summary>
    /// How a scene file wires a method that takes no argument to any event.
    /// </summary>
    public static class UnityEventTools
    {
        /// <summary>
        /// The call joins the same list as AddListener calls and runs in the order it was added;
        /// Unity keeps persistent calls apart and runs them before runtime listeners.
        /// </summary>
        public static void AddVoidPersistentListener(UnityEventBase unityEvent, UnityAction call) => unityEvent.calls.Add(call);
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;

        public RectTransform rectTransform => transform as RectTransform;

        /// <summary>
        /// True inside the graphic's rect.
        /// </summary>
        public virtual bool Raycast(Vector2 sp, Camera eventCamera) =>
            rectTransform != null && RectTransformUtility.RectangleContainsScreenPoint(rectTransform, sp);
    }

    public class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        public Sprite sprite;
        public bool preserveAspect;

        /// <summary>
        /// Uses the sprite's pixel size as it is and leaves the anchors alone; Unity divides by the
        /// pixels-per-unit ratio and sets anchorMax to anchorMin.
        /// </summary>
        public void SetNativeSize()
        {
            if (sprite != null && rectTransform != null) rectTransform.sizeDelta = sprite.rect.size;
        }
    }

    public class RawImage : MaskableGraphic
    {
        public Texture texture;
        public Rect uvRect = new Rect(0, 0, 1, 1);
    }

    public class Text : MaskableGraphic
    {
        public string text = "";
        public Font font;
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
        public Graphic targetGraphic;

        public Image image
        {
            get { return targetGraphic as Image; }
            set { targetGraphic = value; }
        }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left) return;
            if (isActiveAndEnabled && interactable) onClick.Invoke();
        }
    }

    public class InputField : Selectable
    {
        public class SubmitEvent : UnityEvent<string> { }

        string value = "";
        public SubmitEvent onEndEdit = new SubmitEvent();

        public string text
        {
            get { return value; }
            set { this.value = value ?? ""; }
        }

        public void SetTextWithoutNotify(string input) { value = input ?? ""; }
    }

    public class Dropdown : Selectable
    {
        public int value;
    }

    public class Scrollbar : Selectable
    {
        /// <summary>
        /// Plain fields with no clamping, whereas Unity's Scrollbar keeps value and size within 0
        /// to 1.
        /// </summary>
        public float value;
        public float size = 1f;
    }

    public class Mask : MonoBehaviour { }

    /// <summary>
    /// Stacks the active children from the top of its rect down, each at its own height, once a
    /// frame after Update.
    /// </summary>
    public class VerticalLayoutGroup : MonoBehaviour
    {
        public float spacing;

        internal void Arrange()
        {
            RectTransform self = transform as RectTransform;
            if (self == null) return;
            float y = self.rect.yMax;
            foreach (Transform child in transform)
            {
                if (!child.gameObject.activeSelf || !(child is RectTransform rt)) continue;
                float h = rt.rect.height;
                rt.anchorMin = new Vector2(0.5f, 0.5f);
                rt.anchorMax = new Vector2(0.5f, 0.5f);
                Vector3 local = rt.localPosition;
                local.x = self.rect.center.x + (rt.pivot.x - 0.5f) * rt.rect.width;
                local.y = y - (1 - rt.pivot.y) * h;
                rt.localPosition = local;
                y -= h + spacing;
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
    public interface IDropHandler : IEventSystemHandler { void OnDrop(PointerEventData eventData); }
    public interface IScrollHandler : IEventSystemHandler { void OnScroll(PointerEventData eventData); }

    public class BaseEventData { }

    public class PointerEventData : BaseEventData
    {
        public enum InputButton { Left, Right, Middle }

        public InputButton button;
        public Vector2 position;
        public Vector2 delta;
        public Vector2 scrollDelta;
        public GameObject pointerDrag;
        public GameObject pointerPress;
        public bool dragging;
    }
}
