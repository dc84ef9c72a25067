/*
 * Turns pointer input into taps or horizontal drags once the game has started. A press stops any
 * scroll. A drag event that moves more than 10 pixels marks the gesture as a drag, which scrolls
 * the planet when dragging is enabled. On release, a drag ends the scroll with the last delta;
 * otherwise the release counts a tap in one of three screen columns.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using DalriTra;
using CalviNor;

public class ScrollInput : MonoBehaviour, IPointerClickHandler, IEventSystemHandler, IDragHandler, IPointerUpHandler, IPointerDownHandler
{
    PlanetController controller;
    bool isDrag = false;
    float delta = 0;


    void Start()
    {
        controller = PlanetController.Instance;
    }


    public void OnDrag(PointerEventData eventData)
    {
        if (!GameController.IsGameStart) return;

        delta = eventData.delta.x;

        if (!isDrag && Mathf.Abs(delta) > 10)
            isDrag = true;

        if (controller.EnableDrag)
        {
            if (isDrag)
                controller.ScrollInputControl(delta);
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (!GameController.IsGameStart) return;

        isDrag = false;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (!GameController.IsGameStart) return;

        // Unity sends pointer-up before click, so isDrag still reflects this gesture here;
        // OnPointerClick clears it afterwards.
        if (!isDrag)
        {
            float part = Screen.width / 3f;

            var tapEffect = ReuseableObjectManager.Instantiate("Prefab/tap_effect", Vector3.zero, Quaternion.identity);
            tapEffect.transform.SetParent(TapEffectController.Instance.transform);
            tapEffect.transform.position = Camera.main.ScreenToWorldPoint(Input.mousePosition).VectorZZero();
            // The column index comes from the press point. A width of 1080 gives columns of 360,
            // so a press at x 700 falls in column 1.
            ActionController.Instance.TapIncreasePerTap(ActionSource.Tap, (int)(eventData.pressPosition.x / part));
        }
        else
        {
            controller.EndScroll(delta);
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        TapWithBeat.instance.OnScreenClicked();
        if (!GameController.IsGameStart) return;

        delta = 0;
        controller.StopScroll();

    }
}
