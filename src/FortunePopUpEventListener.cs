/*
 * Forwards pointer down and up on one disk to FortunePopUp, tagged with this disk's Index; enter,
 * exit and click do nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;

public class FortunePopUpEventListener :MonoBehaviour,IPointerClickHandler,IPointerUpHandler,IPointerDownHandler, IPointerEnterHandler, IPointerExitHandler
{

    /// <summary>
    /// Must match this disk's position in FortunePopUp's CD_Trans and DiskIconNumebr arrays.
    /// </summary>
    public int Index;



    public void OnPointerEnter(PointerEventData eventData)
    {
       
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        FortunePopUp.instance.OnClickCD(Index);
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        FortunePopUp.instance.OnDownCD(Index);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        
    }


}
