using UnityEngine;

/// <summary>
/// Size helpers for RectTransform, called as extensions or statically. They work on sizeDelta, so a
/// size is the rect's own size only when its anchors meet.
/// </summary>
public static class RectTransformUtil
{
    public static void SetSize(this RectTransform trans, Vector2 size)
    {
        trans.sizeDelta = size;
    }

    public static Vector2 GetSize(this RectTransform trans)
    {
        return trans.sizeDelta;
    }

    public static void SetHeight(this RectTransform trans, float height)
    {
        trans.sizeDelta = new Vector2(trans.sizeDelta.x, height);
    }

    public static float GetHeight(this RectTransform trans)
    {
        return trans.sizeDelta.y;
    }
}
