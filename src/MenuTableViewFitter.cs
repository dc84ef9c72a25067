/*
 * On Start, fits the table views to the screen ratio. A y offset between 500 and 600 drives each
 * tween and each table's anchored position. Each content's bottom offset is set to a first-cell
 * position between 90 and 0.
 */
using UnityEngine;

public class MenuTableViewFitter : MonoBehaviour 
{
	[SerializeField]
	private UITweenPosition[] tweenGroup;
	[SerializeField]
	private RectTransform[] tableViewRectGroup;
	[SerializeField]
	private RectTransform[] tableViewRectContentGroup;

	void Start () 
	{
		// yDistance is used as a vertical offset in both the tween and the anchored position.
		float yDistance = Calculation.LerpByScreenRatio(500, 600);
		float firstCellYPos = Calculation.LerpByScreenRatio(90, 0);
		for(int i = 0 ; i< tweenGroup.Length; i ++)
		{
			tweenGroup[i].Distance = new Vector3(0,yDistance,0);
		}

		for(int i = 0 ; i< tableViewRectGroup.Length; i ++)
		{
			tableViewRectGroup[i].anchoredPosition = new Vector2(0, yDistance);
		}
		for(int i = 0 ; i< tableViewRectContentGroup.Length; i ++)
		{
			tableViewRectContentGroup[i].offsetMin = new Vector2(tableViewRectContentGroup[i].offsetMin.x, firstCellYPos);
		}
	}
}
