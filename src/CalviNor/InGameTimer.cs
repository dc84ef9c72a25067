/*
 * Turns frame deltas into a one-second tick event and a sixty-second tick event, both static so
 * listeners need no reference to the singleton. Start aligns the accumulated time with the first
 * tick mark. Update chooses scaled or real elapsed time, and UpdateTime advances the tick mark by
 * at most one second per frame.
 */
using UnityEngine;
using UnityEngine.UI;
namespace CalviNor
{
    public delegate void TimeUpdate(float time);

    public class InGameTimer : Singleton<InGameTimer>
    {
        public const float TimerUpdateFrequency = 1;
        public const float LowFrequencyTimerUpdateFrequency = 60;

        [SerializeField] protected bool ignoreTimescale = false;
        private float lastRealTime;
        private float lastUpdateTime;
        private float timeCount;
        private float lowFrequencyTimeCount;

        public static event TimeUpdate TimeUpdateEvent;
        public static event TimeUpdate LowFrequencyTimeUpdateEvent;
        /// <summary>
        /// Whole seconds since the Unix epoch in UTC, truncated to int.
        /// </summary>
        public static int CurrentTime
        {
            get { return (int)(System.DateTime.UtcNow - new System.DateTime(1970, 1, 1)).TotalSeconds; }
        }

        private void Start()
        {
            lastRealTime = Time.realtimeSinceStartup;
            lastUpdateTime = lastRealTime;
            timeCount = lastRealTime;
        }
        private void Update()
        {
            float tempDelta = Time.deltaTime;
            if (ignoreTimescale)
            {
                tempDelta = Time.realtimeSinceStartup - lastRealTime;
                lastRealTime = Time.realtimeSinceStartup;
            }
            UpdateTime(tempDelta);
        }
        protected virtual void UpdateTime(float deltaTime)
        {
            timeCount += deltaTime;
            // Only one tick fires per frame: a 2.5-second frame moves timeCount from 100 to 102.5,
            // fires once and sets the mark to 101, so the backlog drains one tick per later frame.
            if (timeCount >= lastUpdateTime + TimerUpdateFrequency)
            {
                if (TimeUpdateEvent != null)
                {
                    TimeUpdateEvent(TimerUpdateFrequency);
                }
                lastUpdateTime += TimerUpdateFrequency;
                lowFrequencyTimeCount += TimerUpdateFrequency;
                if (lowFrequencyTimeCount >= LowFrequencyTimerUpdateFrequency)
                {
                    lowFrequencyTimeCount = 0;
                    if (LowFrequencyTimeUpdateEvent != null)
                    {
                        LowFrequencyTimeUpdateEvent(LowFrequencyTimerUpdateFrequency);
                    }
                }
            }
        }
    }
}
