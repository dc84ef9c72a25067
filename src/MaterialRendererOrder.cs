/*
 * Sets this object's renderer to sorting order 999 on wake.
 */
using UnityEngine;

public class MaterialRendererOrder : MonoBehaviour {

	Renderer _renderer;
	void Awake(){
		_renderer = GetComponent<Renderer> ();
		_renderer.sortingOrder = 999;
	}
}
