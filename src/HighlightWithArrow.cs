/*
 * On enable it moves a highlight frame and an arrow under TargetGameObject: the frame is sized to
 * the target plus both offsets, placed at HighlightCenterOffset and drawn behind the target's
 * other children, while the arrow goes last and its bounce restarts. On disable both are hidden
 * and the arrow goes back to arrowOriginPosition. The properties must be set before the component
 * is enabled.
 */
using UnityEngine;

public class HighlightWithArrow : MonoBehaviour {

    [SerializeField] protected RectTransform highlightTransform;
    [SerializeField] protected Vector2 highlightTransformSizeOffset;
    [SerializeField] protected RectTransform arrow;
    [SerializeField] protected MoveAnimation arrowAnimation;
    [SerializeField] protected Vector3 arrowOriginPosition = new Vector3(0,74,0);
    
    public Vector2 HighlightCenterOffset { get; set; }
    public Vector2 HighlightSizeOffset { get; set; }
    public GameObject TargetGameObject{get;set;}

    void OnEnable()  {
        if (TargetGameObject == null)
            return;

        // Worked case: a 200x80 target, a serialized offset of (20,20) and a data offset of (10,0)
        // give a 230x100 frame.
        RectTransformUtil.SetSize(highlightTransform, RectTransformUtil.GetSize(TargetGameObject.transform as RectTransform) + highlightTransformSizeOffset + HighlightSizeOffset);
        highlightTransform.SetParent(TargetGameObject.transform, false);
        highlightTransform.anchoredPosition = HighlightCenterOffset;
        highlightTransform.SetAsFirstSibling();
        highlightTransform.gameObject.SetActive(true);

        arrow.SetParent(TargetGameObject.transform, false);
        arrow.SetAsLastSibling();
        arrow.gameObject.SetActive(true);

        arrowAnimation.Reset();
        arrowAnimation.Play();
    }

    void OnDisable() {
        highlightTransform.gameObject.SetActive(false);
        arrow.gameObject.SetActive(false);
        arrow.anchoredPosition3D = arrowOriginPosition;
    }
}
