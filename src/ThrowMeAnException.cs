/*
 * Starts Unity crash reporting in Awake; CrashForMe throws a plain exception that the reporter can
 * record.
 */
using UnityEngine;
using UnityEngine.CrashLog;

public class ThrowMeAnException : MonoBehaviour {

    void Awake()
    {
        CrashReporting.Init("YOUR_CRASH_REPORTING_APP_ID", string.Empty, string.Empty);
    }

    public void CrashForMe()
    {
        throw new System.Exception("Button press exception");
    }
}
