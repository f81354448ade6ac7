/*
 * Relays Unity EventSystem pointer, hover, click and drag callbacks to C# events that scripts can
 * subscribe to from code. Each interface method checks its private delegate and, if anyone has
 * subscribed, calls it with this adaptor and the original PointerEventData. Because the sender is
 * passed along, one handler can serve many adaptors and tell them apart. The EventSystem only
 * delivers these callbacks when a raycast hits this GameObject, so it needs a raycast target such
 * as a Graphic.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

public class EventAdaptor : MonoBehaviour
    , IPointerDownHandler
    , IEventSystemHandler
    , IPointerUpHandler
    , IEndDragHandler
    , IBeginDragHandler
    , IDragHandler
    , IPointerClickHandler
    , IPointerEnterHandler
    , IPointerExitHandler
{
    /// <summary>
    /// Backing delegate for onPointerClick. Outside code can change it only through the event
    /// accessors below, and it stays null until the first subscriber is added.
    /// </summary>
    private Action<EventAdaptor, PointerEventData> _onPointerClick;

    public event Action<EventAdaptor, PointerEventData> onPointerClick
    {
        add { _onPointerClick += value; }
        remove { _onPointerClick -= value; }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // Skipping the call when the delegate is null avoids a NullReferenceException on clicks
        // nobody listens to. The same guard repeats in every handler below.
        if (_onPointerClick != null)
        {
            _onPointerClick(this, eventData);
        }
    }


    private Action<EventAdaptor, PointerEventData> _onPointerDown;

    public event Action<EventAdaptor, PointerEventData> onPointerDown
    {
        add { _onPointerDown += value; }
        remove { _onPointerDown -= value; }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (_onPointerDown != null)
        {
            _onPointerDown(this, eventData);
        }
    }

    private Action<EventAdaptor, PointerEventData> _onPointerUp;

    public event Action<EventAdaptor, PointerEventData> onPointerUp
    {
        add { _onPointerUp += value; }
        remove { _onPointerUp -= value; }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (_onPointerUp != null)
        {
            _onPointerUp(this, eventData);
        }
    }

    private Action<EventAdaptor, PointerEventData> _onEndDrag;

    public event Action<EventAdaptor, PointerEventData> onEndDrag
    {
        add { _onEndDrag += value; }
        remove { _onEndDrag -= value; }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (_onEndDrag != null)
        {
            _onEndDrag(this, eventData);
        }
    }


    private Action<EventAdaptor, PointerEventData> _onBeginDrag;

    public event Action<EventAdaptor, PointerEventData> onBeginDrag
    {
        add { _onBeginDrag += value; }
        remove { _onBeginDrag -= value; }
    }

    /// <summary>
    /// Unity starts a drag only on objects that implement IDragHandler, so removing OnDrag would
    /// also silence onBeginDrag and onEndDrag.
    /// </summary>
    public void OnBeginDrag(PointerEventData eventData)
    {
        if (_onBeginDrag != null)
        {
            _onBeginDrag(this, eventData);
        }
    }


    private Action<EventAdaptor, PointerEventData> _onDrag;

    public event Action<EventAdaptor, PointerEventData> onDrag
    {
        add { _onDrag += value; }
        remove { _onDrag -= value; }
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (_onDrag != null)
        {
            _onDrag(this, eventData);
        }
    }


    private Action<EventAdaptor, PointerEventData> _onPointerEnter;

    public event Action<EventAdaptor, PointerEventData> onPointerEnter
    {
        add { _onPointerEnter += value; }
        remove { _onPointerEnter -= value; }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (_onPointerEnter != null)
        {
            _onPointerEnter(this, eventData);
        }
    }


    private Action<EventAdaptor, PointerEventData> _onPointerExit;

    public event Action<EventAdaptor, PointerEventData> onPointerExit
    {
        add { _onPointerExit += value; }
        remove { _onPointerExit -= value; }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (_onPointerExit != null)
        {
            _onPointerExit(this, eventData);
        }
    }
}
