using UnityEngine;

public abstract class AnimatingUpdater : MonoBehaviour
{
    [SerializeField]
    protected bool ignoreTimescale;

    /// <summary>
    /// If the flag is true, it will use realtime speed instad of timescale
    /// </summary>
    public bool IgnoreTimescale
    {
        get
        {
            return ignoreTimescale;
        }
        set
        {
            // Resync the clock when realtime is switched on, or the first delta would include all
            // the time spent on scaled time.
            if (value)
                lastRealTime = Time.realtimeSinceStartup;
            ignoreTimescale = value;
        }
    }
    protected float lastRealTime;

    protected virtual void OnEnable()
    {
        // Reset on enable so time spent disabled isn't delivered as one huge delta.
        lastRealTime = Time.realtimeSinceStartup;
    }
    protected virtual void Update()
    {
        // Scaled time; this is 0 while Time.timeScale is 0.
        float delta = Time.deltaTime;
        if(ignoreTimescale)
        {
            delta = Time.realtimeSinceStartup - lastRealTime;
            lastRealTime = Time.realtimeSinceStartup;
        }
        UpdateProgress(delta);
    }

    /// <summary>
    /// Update Progress should be called in every update cycle, to animate the object
    /// </summary>
    /// <param name="deltaTime">time since the last update</param>
    protected abstract void UpdateProgress(float deltaTime);
}
