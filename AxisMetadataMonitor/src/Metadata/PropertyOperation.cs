namespace AxisMetadataMonitor.Metadata
{
    /// <summary>
    /// What an event message says of its property: its first value, a change, or its removal.
    /// </summary>
    public enum PropertyOperation
    {
        Initialized,
        Changed,
        Deleted
    }
}
