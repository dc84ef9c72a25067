/*
 * Static helper that sets a renderer's sorting layer name and order, ignoring a null renderer.
 */
using UnityEngine;

#region Util
public class CustomSortingLayer : MonoBehaviour {

	public static void SetSortingLayer(Renderer target, string layerName, int order) {
		if(target == null) return;
		target.sortingLayerName = layerName;
		target.sortingOrder = order;
	}
}
#endregion
