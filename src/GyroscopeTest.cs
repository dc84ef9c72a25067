/*
 * Counts walking steps from the gyroscope's user acceleration and fires a tap for each one.
 * FixedUpdate samples at most once per measureInterval and runs a two-state detector. While
 * climbing, a magnitude above magUpperThreshold counts a step and switches to falling; while
 * falling, a magnitude below magLowerThreshold switches back to climbing. If no step arrives
 * within stepMaxInterval seconds, the count and the direction history are reset.
 */
using UnityEngine;
using System.Collections.Generic;

public class GyroscopeTest : MonoBehaviour {

	int step = 0;

	[SerializeField]
	float measureInterval;
	float lastMeasuredTime = -1;
	float lastMeasuredStepTime = -1;
	List<Vector3> accDirList = new List<Vector3>();

    float previousMag = -1;
	/// <summary>
	/// Starts true, so the first step needs only one spike above magUpperThreshold; each later step
	/// first needs the magnitude to drop below magLowerThreshold.
	/// </summary>
	bool climbing = true;

	[SerializeField]
	float accMagLowerBoundFilter = 0.1f;
	[SerializeField]
	int accDirListMaxCount = 5;
	[SerializeField]
	float magLowerThreshold = 0.2f;
	[SerializeField]
	float magUpperThreshold = 1;
	[SerializeField]
	float stepMaxInterval = 2;

	// Use this for initialization
	void Start () {
		Input.gyro.enabled = true;
	}
	
	void FixedUpdate()
	{
		Vector3 acc = Input.gyro.userAcceleration;

        float accMag = acc.magnitude;

        Vector3 accDir = acc.normalized;

		float curTime = Time.time;

		// lower the sample frequency
		if(curTime > lastMeasuredTime + measureInterval)
		{
			// climbing
			if(climbing)
			{
				// detect landing
				if(accMag > magUpperThreshold)
				{ 
                    climbing = !climbing;
                    ++step;
                    Debug.Log("increment step to:" + step);

                    TapOnStep();

					lastMeasuredStepTime = curTime;

				}
			}
			// not climbing
			else
			{
				// detect bottom -> just go uphill
				if(accMag < magLowerThreshold)
				{
                    climbing = !climbing;
                    Debug.Log("set not climbing");
                }
			}

			lastMeasuredTime = curTime;
		}

        // add current acc dirction to accDirList
        AddAccDirToList(acc);

		// reset when step failed
		if(curTime > lastMeasuredStepTime + stepMaxInterval)
		{
			// lastMeasuredStepTime starts at -1, so until the first step this resets on every
			// frame once Time.time passes stepMaxInterval - 1.
			Reset();
		}

        previousMag = accMag;
	}

	private void AddAccDirToList(Vector3 acc)
	{
		if(acc.magnitude < accMagLowerBoundFilter)
		{
			return;
		}

		accDirList.Add(acc.normalized);

		// Keeps a sliding window of the newest accDirListMaxCount directions by dropping the
		// oldest.
		if(accDirList.Count > accDirListMaxCount)
		{
			accDirList.RemoveAt(0);
		}
	}

	private void Reset()
	{
		step = 0;
		accDirList.Clear();
	}

	private Vector3 SmoothDirection()
	{
		Vector3 direction = Vector3.zero;
		foreach(Vector3 dir in accDirList)
		{
			direction += dir;
		}
		return direction / accDirList.Count;
	}

    private void TapOnStep()
    {
        ActionController.Instance.TapIncreasePerTap(ActionSource.Tap);

        DalriTra.TapWithBeat.instance.OnScreenClicked();

        // The tap and beat input count even before the game starts; only stopping the scroll and
        // the sound wait for GameController.IsGameStart.
        if (!GameController.IsGameStart) return;

		PlanetController.Instance.StopScroll();

        SoundManager.Instance.Play("tapC");
    }
}
