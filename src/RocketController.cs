/*
 * Animates a car body's z rotation through a fixed sequence of phases. GetIn swings it from -60 to
 * -14.5. After the Spine reset-leave animation, OnBoard swings it to 0. After the onboard
 * animation, GetOut swings it to 60. Each phase is a linear interpolation in Update lasting 1 /
 * rotateSpeed = 2 seconds, and every phase change resets count. Between phases, Hold parks the
 * state machine. The callbacks given to SetCallback fire at the end of the GetIn and GetOut
 * phases.
 */
using UnityEngine;
using CalviNor;
using DG.Tweening;

public class RocketController : MonoBehaviour {
    #region Variable
    private float originAngle = -60;
    private float holdAngle = -14.5f;
    private float onBoardAngle = 0;
    private float leaveAngle = 60;

    private MethodVoid getInCallback;
    private MethodVoid getOutCallback;
    /// <summary>
    /// State 2 is the swing to the onboard angle. States 0 and -2 both match no rotating branch in
    /// Update.
    /// </summary>
    private int state;//0 = hold, 1 = get in , -1 = leave -2 = not show 
    #endregion
    #region Ref
    [SerializeField] private RectTransform carBody;
    #endregion

    protected float fromAngle;
    protected float toAngle;
    private float count;
    float rotateSpeed = 0.5f;

    public void Init() {
        carBody.eulerAngles = new Vector3(0, 0, originAngle);
    }
    public void SetCallback( MethodVoid getIn, MethodVoid getOut) {
		getInCallback = getIn;
		getOutCallback = getOut;
	}

    void Update() {
        // count grows in every state, but it only matters after a phase method has reset it to 0.
        count += Time.deltaTime;
        switch (state) {
            case 0:
                break;
            case 1:
                // Progress is count × 0.5. For example, at 1.2 s the angle is Lerp(-60, -14.5,
                // 0.6) = -32.7.
                if (count * rotateSpeed <= 1.0f) {
                    carBody.eulerAngles = new Vector3(0, 0, Mathf.Lerp(fromAngle, toAngle, (count * rotateSpeed)));
                } else {
                    // Hold runs before the callbacks, so a callback that starts the next phase
                    // straight away is not overwritten.
                    Hold();
                    if (getInCallback != null) {
                        getInCallback();
                    }
                    SpineAnimationController.Instance.ResetGameLeave(OnBoard);
                }
                break;
            case 2://hang
                if (count * rotateSpeed <= 1.0f) {
                    carBody.eulerAngles = new Vector3(0, 0, Mathf.Lerp(fromAngle, toAngle, (count * rotateSpeed)));
                } else {
                    Hold();
                    SpineAnimationController.Instance.Onboard(GetOut);
                }
                break;
            case -1:
                if (count * rotateSpeed <= 1.0f) {
                    carBody.eulerAngles = new Vector3(0, 0, Mathf.Lerp(fromAngle, toAngle, (count * rotateSpeed)));
                } else {
                    Hold();
                    if (getOutCallback != null) {
                        getOutCallback();
                    }
                }
                break;
        }
    }

    public void GetIn() {
        fromAngle = originAngle;
        toAngle = holdAngle;
        count = 0;
        state = 1;
    }

    public void Hold() {
        count = 0;
        state = 0;
    }

    public void OnBoard() {
        fromAngle = holdAngle;
        toAngle = onBoardAngle;
        count = 0;
        state = 2;
    }

    public void GetOut() {
        fromAngle = onBoardAngle;
        toAngle = leaveAngle;
        count = 0;
        state = -1;
    }

    public void Stop() {
        // No case matches -2, so Update changes nothing until another phase method is called.
        state = -2;
    }
}
