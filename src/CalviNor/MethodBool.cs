namespace CalviNor
{
    /// <summary>
    /// A callback that takes one flag, such as a success result or an on/off state.
    /// </summary>
    public delegate void MethodBool(bool b);
}
