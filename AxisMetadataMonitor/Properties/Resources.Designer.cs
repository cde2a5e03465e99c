namespace AxisMetadataMonitor.Properties
{
    /// <summary>
    /// Strongly typed access to the bitmaps in Resources.resx.
    /// </summary>
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new global::System.Resources.ResourceManager("AxisMetadataMonitor.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static global::System.Drawing.Bitmap collapse
        {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("collapse"))); }
        }

        internal static global::System.Drawing.Bitmap Loader
        {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("Loader"))); }
        }

        internal static global::System.Drawing.Bitmap Refresh
        {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("Refresh"))); }
        }
    }
}
