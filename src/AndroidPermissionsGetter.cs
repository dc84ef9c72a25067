/*
 * Requests one Android runtime permission through a Java PermissionRequester object and reports
 * the answer back to C#. GetPermission resets the state flags and builds the Java requester on the
 * activity's UI thread. It hands the requester a proxy that implements the Java Listener
 * interface. When the Java side calls the proxy's onComplete, OnRequestComplete records whether
 * the permission was granted, logs the reason code, clears the checking flag and raises the
 * completion event. The checking flag and the event are static, so every instance shares them.
 */
using UnityEngine;

public class AndroidPermissionsGetter
{
    private string permission;
    private bool _isPermissionGranted;
    public bool isPermissionGranted
    {
        get
        {
            return _isPermissionGranted;
        }
    }

    /// <summary>
    /// Shared by all instances. Any GetPermission call sets it and any completion clears it, so it
    /// follows the latest request, not a particular instance.
    /// </summary>
    static bool _isCheckingPermission;
    public static bool isCheckingPermission
    {
        get
        {
            return _isCheckingPermission;
        }
    }

    public AndroidPermissionsGetter(string permissionNeeded)
    {
        permission = permissionNeeded;
        listenerProxy = new PermissionListnerProxy(this);
    }

    private PermissionListnerProxy listenerProxy;
    private AndroidJavaClass unityPlayer;
    private AndroidJavaObject currentActivity;
    private AndroidJavaObject permissionRequester;
    static private string debugLogPrefix = "[PermissionGetter]";

    public void GetPermission()
    {
        // Both flags are reset before the Java call, so callers polling them see an in-progress,
        // not-granted state until the callback arrives.
        _isCheckingPermission = true;
        _isPermissionGranted = false;
        if(listenerProxy != null)
        {
            unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            // The Java object is built inside a runnable posted to the activity's UI thread, so
            // GetPermission returns before the request starts.
            currentActivity.Call("runOnUiThread", new AndroidJavaRunnable(() =>
            {
                permissionRequester = new AndroidJavaObject("CalviNor.PermissionHelper.PermissionRequester", currentActivity, listenerProxy, permission);
            }));
        }
    }
      

    /// <summary>
    /// Reason codes 2 and 1 log as granted, and 0 and -1 log as denied. Any other code logs nothing
    /// but still updates the flags and raises the event.
    /// </summary>
    void OnRequestComplete(bool result, int reason)
    {
        if (result)
        {
            _isPermissionGranted = true;
            if(reason == 2)
            {
                Debug.Log(debugLogPrefix + "Get " + permission + " request completed: permission has been granted");
            }
            else if (reason == 1)
            {
                Debug.Log(debugLogPrefix + "Get " + permission + " request completed: permission is granted");
            }
        }
        else
        {
            if(reason == 0)
            {
                Debug.Log(debugLogPrefix + "Get " + permission + " request completed: permission is denied by user");
            }
            else if (reason == -1)
            {
                Debug.Log(debugLogPrefix + "Get " + permission + " request completed: permission is denied because requestcode is not 1000");
            }
        }

        _isCheckingPermission = false;

        if(OnRequestPermissionComplete != null)
        {
            OnRequestPermissionComplete.Invoke(result, reason);
        }
    }

    /// <summary>
    /// Receives the Java listener's onComplete call and forwards it to the owning instance, which
    /// the constructor passes in.
    /// </summary>
    sealed class PermissionListnerProxy : AndroidJavaProxy
    {
        readonly AndroidPermissionsGetter mOwner;

        public PermissionListnerProxy(AndroidPermissionsGetter owner) : base("CalviNor.PermissionHelper.PermissionRequester$Listener")
        {
            mOwner = owner;
        }

        public void onComplete(bool res, int reason)
        {
            mOwner.OnRequestComplete(res, reason);
        }
    }

    public delegate void RequestPermission(bool result, int reason);

    /// <summary>
    /// Static, so a subscriber hears completions from every instance. It is raised after both flags
    /// are updated.
    /// </summary>
    public static event RequestPermission OnRequestPermissionComplete;
}
