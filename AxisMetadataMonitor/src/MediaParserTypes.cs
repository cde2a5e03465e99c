namespace AxisMetadataMonitor
{
    /// <summary>
    /// The steps of a MediaParser connection, as OnStateChanged reports them.
    /// </summary>
    public enum ParserState
    {
        Idle,
        Initialized,
        Connected,
        Running,
        Aborting,
        Error
    }

    public delegate void StateChangedDelegate();

    /// <summary>
    /// startTime is the sample's start time as the media parser gives it, a UTC file time.
    /// </summary>
    public delegate void MetaSampleDelegate(ulong startTime, string metaData);
}
