using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// On-screen stick: delta is the drag from where the press began over Radius, each axis clamped to
/// -1..1, and zero again on release.
/// </summary>
public class TouchInput : MonoBehaviour, IPointerDownHandler, IDragHandler, IPointerUpHandler
{
    public float Radius = 100;
    public Vector2 delta;

    Vector2 pressPosition;

    public void OnPointerDown(PointerEventData eventData)
    {
        pressPosition = eventData.position;
    }

    public void OnDrag(PointerEventData eventData)
    {
        delta = (eventData.position - pressPosition) / Radius;
        delta.x = Mathf.Clamp(delta.x, -1, 1);
        delta.y = Mathf.Clamp(delta.y, -1, 1);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        delta = Vector2.zero;
    }
}
