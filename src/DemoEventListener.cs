/*
 * Logs each pointer event on this object (enter, exit, down, up, click) with the GameObject's
 * name. These calls arrive only when the scene has an EventSystem and a raycaster hits the object,
 * such as a UI Graphic with raycast target enabled.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class DemoEventListener : MonoBehaviour, IPointerClickHandler, IPointerUpHandler, IPointerDownHandler, IPointerEnterHandler, IPointerExitHandler {

	#region IPointerEnterHandler implementation
	public void OnPointerEnter (PointerEventData eventData)
	{
		Debug.Log ("OnPointerEnter:" + gameObject.name);
	}
	#endregion

	#region IPointerExitHandler implementation

	public void OnPointerExit (PointerEventData eventData)
	{
		Debug.Log ("OnPointerExit:" + gameObject.name);
	}

	#endregion

	#region IPointerUpHandler implementation

	public void OnPointerUp (PointerEventData eventData)
	{
		Debug.Log ("OnPointerUp:" + gameObject.name);
	}

	#endregion

	#region IPointerDownHandler implementation

	public void OnPointerDown (PointerEventData eventData)
	{
		Debug.Log ("OnPointerDown:" + gameObject.name);
	}

	#endregion

	#region IPointerClickHandler implementation

	public void OnPointerClick (PointerEventData eventData)
	{
		Debug.Log ("OnPointerClick:" + gameObject.name);
	}

	#endregion
}
