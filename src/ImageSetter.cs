/*
 * Swaps the attached Image's sprite to match a normal, active or deactive state, optionally
 * resizing the image to the sprite's native size.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class ImageSetter : MonoBehaviour
{
    [SerializeField]
    protected Sprite normalSprite;
    [SerializeField]
    protected Sprite activeSprite;
    [SerializeField]
    protected Sprite deactiveSprite;
    [SerializeField]
    protected bool setNativeSize;

    protected Image target;

    public Sprite NormalSprite
    {
        get { return normalSprite; }
        set { normalSprite = value;}
    }

    public Sprite ActiveSprite
    {
        get { return activeSprite; }
        set { activeSprite = value; }
    }

    public Sprite DeactiveSprite
    {
        get { return deactiveSprite; }
        set { deactiveSprite = value; }
    }

    /// <summary>
    /// Looks up the Image on first use and caches it.
    /// </summary>
    public Image Target
    {
        get
        {
            if (target == null)
            {
                target = GetComponent<Image>();
            }
            return target;
        }
    }

    public virtual void SetStatus(ButtonStatus status)
    {
        switch (status)
        {
            case ButtonStatus.Normal:
                // A state with no sprite assigned keeps the current sprite; native sizing below
                // still runs.
                if (normalSprite) { Target.sprite = normalSprite; }
                break;
            case ButtonStatus.Active:
                if (activeSprite) { Target.sprite = activeSprite; }
                break;
            case ButtonStatus.Deactive:
                if (deactiveSprite) { Target.sprite = deactiveSprite; }
                break;
        }
        if (setNativeSize)
        {
            Target.SetNativeSize();
        }
    }

    /// <summary>
    /// Maps true to Normal and false to Deactive; this method never uses the Active sprite.
    /// </summary>
    public void SetUIActive(bool isActive)
    {
        if(isActive)
        {
            SetStatus(ButtonStatus.Normal);
        }
        else
        {
            SetStatus(ButtonStatus.Deactive);
        }
    }
}
