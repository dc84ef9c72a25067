namespace CalviNor
{
    /// <summary>
    /// Where a QueueObject stands in the QueueSystem; the queue moves on once it reads Completed.
    /// </summary>
    public enum QueueStatus
    {
        Waiting,
        Executing,
        Completed
    }
}
