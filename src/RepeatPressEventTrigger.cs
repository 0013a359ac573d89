/*
 * Turns pointer input on a UI element into either a click or a repeating long-press event.
 * Pressing arms a countdown; Update then fires onLongPress at most once per interval. Releasing
 * fires onClick only if the long press never began, and leaving the element cancels without
 * firing.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class RepeatPressEventTrigger : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler
{
    bool _isPointDown;
    bool _isLongPress;
    float _lastInvokeTime;
    float _delay;
    //长按每间隔多少秒生效一次
    public float interval = 0.2f;
    //初次延迟时间
    public float delay = 1f;

    public UnityEvent onClick= new UnityEvent();
    public UnityEvent onLongPress= new UnityEvent();

    void Start()
    {
        _delay = delay;
    }

    void Update()
    {
        if (_isPointDown)
        {
            // Counts the remaining delay down each frame; with delay 1 and interval 0.2, the first
            // long-press event comes about one second after pressing, then roughly every 0.2
            // seconds.
            if ((_delay -= Time.deltaTime) > 0)
            {
                return;
            }
            _isLongPress = true;
            if (Time.time - _lastInvokeTime > interval)
            {
                onLongPress.Invoke();
                _lastInvokeTime = Time.time;
            }
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        _isPointDown = true;
        _isLongPress = false;
        _delay = delay;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (_isPointDown && !_isLongPress)
        {
            onClick.Invoke();
        }
        _isPointDown = false;
        _delay = delay;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        _isPointDown = false;
        _delay = delay;
    }
}
