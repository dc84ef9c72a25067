/*
 * Implements the five pointer handler interfaces with empty bodies, so the event system delivers
 * these events to this object and nothing happens in response.
 */
using UnityEngine;
using UnityEngine.EventSystems;
public class SettingEventListener : MonoBehaviour, IPointerClickHandler, IPointerUpHandler, IPointerDownHandler, IPointerEnterHandler, IPointerExitHandler {
    public void OnPointerEnter(PointerEventData eventData) {
    }

    public void OnPointerExit(PointerEventData eventData) {
    }

    public void OnPointerUp(PointerEventData eventData) {
    }

    public void OnPointerDown(PointerEventData eventData) {
    }

    public void OnPointerClick(PointerEventData eventData) {
    }
}
