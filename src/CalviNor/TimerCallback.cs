namespace CalviNor
{
    /// <summary>
    /// Receives Timer's ticks: OnTimerUpdate once a second, OnLowFrequencyTimerUpdate once a minute.
    /// </summary>
    public interface TimerCallback
    {
        void OnTimerUpdate();
        void OnLowFrequencyTimerUpdate();
    }
}
