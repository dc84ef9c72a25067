/*
 * Moves an indicator toward a target position and fades its image, border and background toward
 * target colours over transitionTime seconds. AnimatingUpdater drives it once per frame. Show
 * places it at once with transparent colours and then sets the targets through Switch. Hide fades
 * all three images to transparent white. Show, Switch and Hide all restart progress at zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonOnIndicator : AnimatingUpdater
{
    [SerializeField]
    protected Image background;
    [SerializeField]
    protected Image indicator;
    [SerializeField]
    protected Image indicatorBorder;

    [SerializeField]
    protected float transitionTime = 0.2f;
    [SerializeField]
    protected AnimationCurve curve = new AnimationCurve(new Keyframe(0,0), new Keyframe(1,1));

    protected Vector3 targetPosition = Vector3.zero;
    protected Color targetBgColor = Color.white;
    protected Color targetIndicatorColor = Color.white;
    protected Color targetBoderColor = Color.white;

    public void Show(Vector3 position, Color32 bgColor, Color32 indicatorColor)
    {
        transform.position = position;

        Color color = bgColor;
        color.a = 0f;
        background.color = color;

        color = indicatorColor;
        color.a = 0f;
        indicator.color = color;

        indicatorBorder.color = new Color(1, 1, 1, 0);

        Switch(position, bgColor, indicatorColor);
    }

    public void Switch(Vector3 position, Color32 bgColor, Color32 indicatorColor)
    {
        targetPosition = position ;
        targetBgColor = bgColor ;
        targetIndicatorColor = indicatorColor;
        targetBoderColor = Color.white;

        progress = 0;
    }

    public void Hide()
    {
        targetBgColor = new Color(1, 1, 1, 0);
        targetIndicatorColor = new Color(1, 1, 1, 0);
        targetBoderColor = new Color(1, 1, 1, 0);

        progress = 0;
    }

    /// <summary>
    /// Starts above 1, so nothing animates until Show, Switch or Hide resets it.
    /// </summary>
    protected float progress = 10;

    protected override void UpdateProgress(float deltaTime)
    {
        if(progress <= 1)
        {
            // With transitionTime 0.2 and a 0.02 s frame, progress rises by 0.1 each frame, so the
            // transition takes about 10 frames.
            progress += deltaTime / transitionTime;
            SetAnimationProgress(progress);
            // The last step can go past 1, so a final call at exactly 1 makes the colour lerps
            // land on their targets.
            if (progress >= 1)
            {
                SetAnimationProgress(1f);
            }
        }
    }

    protected void SetAnimationProgress(float p)
    {
        // Each lerp starts from the current value, not the value the transition began with. Every
        // frame therefore covers a fraction of the gap that is left, which adds an ease-out on top
        // of the curve.
        transform.position = Vector3.Lerp(transform.position, targetPosition, curve.Evaluate(p));
        background.color = Color.Lerp(background.color, targetBgColor, p);
        indicator.color = Color.Lerp(indicator.color, targetIndicatorColor, p);
        indicatorBorder.color = Color.Lerp(indicatorBorder.color, targetBoderColor, p);
    }
}
