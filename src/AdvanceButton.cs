// Abstract the original button to adjust sound. You can replace the listener and callback.
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

/// <summary>
/// Button with an optional click sound and per-pointer UnityEvents that pass the button itself.
/// </summary>
public class AdvanceButton : Button
{
    [SerializeField] private string onClickSound; //(Optional)
    [SerializeField]
    private AdvanceButtonEvent onPointerClickEvent = new AdvanceButtonEvent();
    [SerializeField]
    private AdvanceButtonEvent onPointerDownEvent = new AdvanceButtonEvent();
    [SerializeField]
    private AdvanceButtonEvent onPointerUpEvent = new AdvanceButtonEvent();
    [SerializeField]
    private AdvanceButtonEvent onPointerEnterEvent = new AdvanceButtonEvent();
    [SerializeField]
    private AdvanceButtonEvent onPointerExitEvent = new AdvanceButtonEvent();

    public string OnClickSound {
        get {
            return onClickSound;
        }

        set {
            onClickSound = value;
        }
    }

    public AdvanceButtonEvent OnPointerClickEvent {
        get {
            return onPointerClickEvent;
        }

        set {
            onPointerClickEvent = value;
        }
    }

    public AdvanceButtonEvent OnPointerDownEvent {
        get {
            return onPointerDownEvent;
        }

        set {
            onPointerDownEvent = value;
        }
    }

    public AdvanceButtonEvent OnPointerUpEvent {
        get {
            return onPointerUpEvent;
        }

        set {
            onPointerUpEvent = value;
        }
    }

    public AdvanceButtonEvent OnPointerEnterEvent {
        get {
            return onPointerEnterEvent;
        }

        set {
            onPointerEnterEvent = value;
        }
    }


    public AdvanceButtonEvent OnPointerExitEvent {
        get {
            return onPointerExitEvent;
        }

        set {
            onPointerExitEvent = value;
        }
    }
    //Override
    //Key methods
    public override void OnPointerClick(UnityEngine.EventSystems.PointerEventData eventData) {
        // The base call runs first, so the normal onClick listeners fire before this event and the
        // sound.
        base.OnPointerClick(eventData);
        if (eventData.button != UnityEngine.EventSystems.PointerEventData.InputButton.Left || !IsActive() || !interactable)
            return;
        OnPointerClickEvent.Invoke(this);
        SoundManager.Instance.Play(OnClickSound,false);
    }

    public override void OnPointerDown(UnityEngine.EventSystems.PointerEventData eventData) {
        base.OnPointerDown(eventData);
        OnPointerDownEvent.Invoke(this);
    }

    public override void OnPointerUp(UnityEngine.EventSystems.PointerEventData eventData) {
        base.OnPointerUp(eventData);
        OnPointerUpEvent.Invoke(this);
    }

    public override void OnPointerEnter(UnityEngine.EventSystems.PointerEventData eventData) {
        base.OnPointerEnter(eventData);
        OnPointerEnterEvent.Invoke(this);
    }

    public override void OnPointerExit(UnityEngine.EventSystems.PointerEventData eventData) {
        base.OnPointerExit(eventData);
        OnPointerExitEvent.Invoke(this);
    }

    /// <summary>
    /// The event which will be invoke while each pointer event were activated for AdvanceButton instance.
    /// </summary>
    [System.Serializable]
    public class AdvanceButtonEvent : UnityEvent<AdvanceButton> {}
}
