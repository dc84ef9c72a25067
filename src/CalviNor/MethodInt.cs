namespace CalviNor
{
    /// <summary>
    /// A callback that takes one int, such as the id a confirm popup was opened for.
    /// </summary>
    public delegate void MethodInt(int n);
}
