// Stand-in for Unity's UI and event system types: Text, Image, Button and the pointer handler interfaces.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : MonoBehaviour
    {
        [field: SerializeField] public Color color { get; set; } = Color.white;
    }

    public class Text : Graphic
    {
        [field: SerializeField] public string text { get; set; } = "";
    }

    public class Image : Graphic
    {
        [SerializeField] private float _fillAmount = 1f;

        [field: SerializeField] public Sprite sprite { get; set; }

        public float fillAmount
        {
            get { return _fillAmount; }
            set { _fillAmount = Mathf.Clamp01(value); }
        }
    }

    public class Selectable : MonoBehaviour
    {
        [field: SerializeField] public bool interactable { get; set; } = true;
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        [field: SerializeField] public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            // eventData is ignored, so any pointer button clicks; Unity's Button acts only on the
            // left button.
            if (isActiveAndEnabled && interactable)
            {
                onClick.Invoke();
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler
    {
    }

    public interface IPointerDownHandler : IEventSystemHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler : IEventSystemHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }

    public interface IPointerEnterHandler : IEventSystemHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }

    public interface IPointerExitHandler : IEventSystemHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }

    public interface IPointerClickHandler : IEventSystemHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public interface IBeginDragHandler : IEventSystemHandler
    {
        void OnBeginDrag(PointerEventData eventData);
    }

    public interface IDragHandler : IEventSystemHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public interface IEndDragHandler : IEventSystemHandler
    {
        void OnEndDrag(PointerEventData eventData);
    }

    public class EventSystem : MonoBehaviour
    {
    }

    public class PointerEventData
    {
        /// <summary>
        /// The event system is dropped and no pointer data is held, unlike Unity's class, which
        /// keeps both.
        /// </summary>
        public PointerEventData(EventSystem eventSystem)
        {
        }
    }
}
