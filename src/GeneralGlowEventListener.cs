/*
 * Implements all five pointer handler interfaces with empty bodies, so pointer events delivered
 * here run no code.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class GeneralGlowEventListener : MonoBehaviour,IPointerClickHandler,IPointerUpHandler,IPointerDownHandler, IPointerEnterHandler, IPointerExitHandler
{
    
    public void OnPointerEnter(PointerEventData eventData)
    {
       
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        
    }

    public void OnPointerUp(PointerEventData eventData)
    {
       
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        
    }

    public void OnPointerClick(PointerEventData eventData)
    {
       
    }
}
