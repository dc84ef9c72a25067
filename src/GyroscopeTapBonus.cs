/*
 * Estimates device motion from the gyroscope to decide whether a tap earns a bonus. FixedUpdate
 * integrates user acceleration into velocity and displacement. HasBonus compares the attitude
 * change since its last call and the displacement against their thresholds, then zeroes the
 * displacement; velocity persists until ResetVelocity.
 */
using UnityEngine;

public class GyroscopeTapBonus : MonoBehaviour {
	public static GyroscopeTapBonus Instance;

	private Vector3 velocity = Vector3.zero;

	private Vector3 displacement = Vector3.zero;

	private Quaternion previousOri;
	
	[SerializeField]
	private float displacementThreshold = 1.0f;
	[SerializeField]
	private float orientationDiffThreshold = 20.0f;
	
	// Use this for initialization
	void Awake () {
		Instance = this;
	}
	
	// Use this for initialization
	void Start () {
		Input.gyro.enabled = true;
	}

	void FixedUpdate()
	{
	    Vector3 acc = Input.gyro.userAcceleration;
        float dt = Time.fixedDeltaTime;
	
        // Constant-acceleration step: with dt = 0.02 and acc = 1, this adds 0.0002 plus velocity
        // times 0.02.
        displacement += velocity * dt + 0.5f * acc * Mathf.Pow(dt, 2);
        velocity += acc * dt;
	}

    public bool HasBonus()
    {
        float oriDiff = ReadOrientationAndReturnDiff();
        
        bool result = oriDiff > orientationDiffThreshold || displacement.magnitude > displacementThreshold;

        displacement = Vector3.zero;

        return result;
    }

	public void ResetVelocity()
	{
		velocity = Vector3.zero;
	}

    private float ReadOrientationAndReturnDiff()
    {
        Quaternion currentOri = Input.gyro.attitude;
        float oriDiff = Quaternion.Angle(previousOri, currentOri);
        previousOri = currentOri;
        return oriDiff;
    }
}
