using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

/// <summary>
/// Countdown label ticked by the fixed timer, showing days and hours above one day and hh:mm:ss
/// below that.
/// </summary>
public class TimerText : MonoBehaviour
{
	public int remainingTime { get; set; }
	public Text targetText;
	public UnityAction timesupAction { get; set; }
	public string additionalStringFormat { get; set; }

	void Awake()
	{
		targetText = GetComponent<Text>();
	}

	void OnDisable()
	{
		// Unsubscribes on disable, so a hidden label stops counting and does not fire its time-up
		// action.
		Timer.FixedUpdateFunction -= UpdateCountDown;
	}

	public void StartTimer(int remainingTime, UnityAction timesupAction, string additionalStringFormat = null)
	{
		this.remainingTime = remainingTime;
        this.timesupAction = timesupAction;
        this.additionalStringFormat = additionalStringFormat;
		// Unsubscribing first keeps a StartTimer again while running (a cell refreshed) at one step
		// per tick.
		Timer.FixedUpdateFunction -= UpdateCountDown;
		Timer.FixedUpdateFunction += UpdateCountDown;
		// The first decrement happens at once, so a start value of 10 shows 9 right away; a time
		// already up runs the action there and unsubscribes.
		UpdateCountDown ();
	}

	void UpdateCountDown()
	{
		remainingTime--;
		string s = string.Empty;
		if(remainingTime > 0)
		{
			// Exactly 86400 seconds still falls to the clock format and shows 24:00:00; e.g. 90061
			// shows 1d1h.
			if(remainingTime > Timer.TotalSecondOfDay) // has remaining day, show {0}d{1}h
            {
				s = string.Format("{0:#0}d{1:#0}h", remainingTime / Timer.TotalSecondOfDay, (remainingTime % Timer.TotalSecondOfDay) / Timer.HourTime);
			}
			else             //              show hh:mm:ss
            {
                s = string.Format("{0:00}:{1:00}:{2:00}", remainingTime / Timer.HourTime, (remainingTime % Timer.HourTime) / TaskMainGame.SecondPerMinute, (remainingTime % Timer.HourTime) % TaskMainGame.SecondPerMinute);
            }
			// showing addition text if applicable
			if(additionalStringFormat != null)
			{
				try
                {
                    s = string.Format(additionalStringFormat, s);
                }
                catch
                {
                    // A broken format string leaves the plain time text in place instead of
                    // throwing.
                    Debug.Log("TimerText additionalStringFormat incorrect");
                }
			}
            targetText.text = s;
		}
		else
		{
			// Runs when the count reaches zero or below, then unsubscribes so the action fires
			// only once.
			timesupAction.Invoke();
            Timer.FixedUpdateFunction -= UpdateCountDown;
        }
	}
}
