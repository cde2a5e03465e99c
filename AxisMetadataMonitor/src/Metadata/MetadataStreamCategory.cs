namespace AxisMetadataMonitor.Metadata
{
    /// <summary>
    /// The kinds of metadata that a stream carries, named as the children of its MetadataStream root.
    /// </summary>
    public enum MetadataStreamCategory
    {
        Event,
        PTZ,
        VideoAnalytics
    }
}
