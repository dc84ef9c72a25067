/*
 * Publishes the last awakened instance and caches its Canvas on first access.
 */
using UnityEngine;

public class MainUIController : MonoBehaviour
{


	public static MainUIController instance;
	protected Canvas mainCanvas;
	public Canvas MainCanvas
	{
		get{
			if(mainCanvas == null)
			{
				mainCanvas = gameObject.GetComponent<Canvas>();
			}
			return mainCanvas;
		}
	}

	void Awake()
	{
		instance = this;
	}
}
