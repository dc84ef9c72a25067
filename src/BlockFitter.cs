/*
 * Resizes its own RectTransform to a given width or height, never below a minimum and with a fixed
 * offset added.
 */
using UnityEngine;

public class BlockFitter : MonoBehaviour 
{
	private RectTransform target;
	[SerializeField]
	private Vector2 sizeOffset = Vector2.zero;

	[SerializeField]
	private Vector2 minSize = Vector2.zero;

	void Start()
	{
		target = GetComponent<RectTransform> ();
	}
	public void WidthFit(float w)
	{
		Vector2 size = target.sizeDelta;
		// With minSize.x 200, offset 20 and w 150 the width is 220. The other axis keeps its
		// current size.
		size.x = Mathf.Max (minSize.x, w) + sizeOffset.x;
		if(target)
			RectTransformUtil.SetSize (target, size);
	}

	public void HeightFit(float h)
	{
		Vector2 size = target.sizeDelta;
		size.y = Mathf.Max (minSize.y, h) + sizeOffset.y;
		if(target) 
			RectTransformUtil.SetSize (target, size);
	}
}
