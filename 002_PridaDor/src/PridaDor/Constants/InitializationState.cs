namespace PridaDor.Constants
{
    /// <summary>
    /// Startup progress; compared with "&lt;", so the order must stay ascending.
    /// </summary>
    internal enum InitializationState
    {
        Standby,
        Running,
        Checked,
        Finish
    }
}
