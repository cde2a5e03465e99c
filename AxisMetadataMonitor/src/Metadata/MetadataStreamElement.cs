using System;

namespace AxisMetadataMonitor.Metadata
{
    public class MetadataStreamElement : System.ICloneable
    {
        public MetadataStreamElement()
        { }

        private DateTime timestamp = new DateTime();
        private DateTime captureTime = new DateTime();
        private MetadataStreamCategory category;
        private PropertyOperation propertyOperation;
        private DateTime offsetTimestamp = new DateTime();  //The file timestamp, used for calculating offset into file
        /// <summary>
        /// -1 means no sequence number has been assigned yet.
        /// </summary>
        private int sequenceNumber = -1;  //Used for doing lookups, and sorting data back into order
        private String topic = "";
        private String info = "";
        private String bodyData = "";
        private String headerData = "";
        private String footerData = "";

        /// <summary>
        /// This is the zero point for TimeOffset. Entries that are compared against each other need
        /// the same reference time.
        /// </summary>
        public void SetReferenceTimestamp(DateTime time)
        {
            offsetTimestamp = time;
        }

        /// <summary>
        /// For display in property grid
        /// </summary>
        [System.ComponentModel.DisplayName("Seq#")]
        public int SequenceNumber
        {
            get { return sequenceNumber; }
            set { sequenceNumber = value; }
        }

        /// <summary>
        /// For display in property grid
        /// </summary>
        [System.ComponentModel.DisplayName("Time Offset (sec)")]
        public double? TimeOffset
        {
            // Before SetReferenceTimestamp is called, offsetTimestamp is DateTime.MinValue, so the
            // offset becomes the full tick count of Timestamp in seconds.
            get
            {
                //if this is an initialization value, don't display anything
                if (propertyOperation == PropertyOperation.Initialized)
                {
                    return null;
                }
                else
                {
                    //The timespan is presented as a long integer number of ticks
                    return (Timestamp.Ticks - offsetTimestamp.Ticks) / (double)TimeSpan.TicksPerSecond;
                }
            }
        }

        /// <summary>
        /// For display in property grid
        /// </summary>
        [System.ComponentModel.DisplayName("Capture Latency (sec)")]
        public double? CaptureLatency
        {
            get
            {
                //if this is an initialization value, don't display anything
                if (propertyOperation == PropertyOperation.Initialized)
                {
                    return null;
                }
                else
                {
                    //The timespan is presented as a long integer number of ticks
                    return (CaptureTime.Ticks - Timestamp.Ticks) / (double)TimeSpan.TicksPerSecond;
                }
            }
        }
        /// <summary>
        /// For display in property grid
        /// </summary>
        [System.ComponentModel.DisplayName("Timestamp")]
        public DateTime Timestamp
        {
            get { return timestamp; }
            set { timestamp = value; }
        }
        /// <summary>
        /// For display in property grid
        /// </summary>
        [System.ComponentModel.DisplayName("Capture Time")]
        public DateTime CaptureTime
        {
            get { return captureTime; }
            set { captureTime = value; }
        }

        /// <summary>
        /// This has no DisplayName, so the property grid shows the property name as it is.
        /// </summary>
        public MetadataStreamCategory Category
        {
            get { return category; }
            set { category = value; }
        }

        /// <summary>
        /// For display in property grid
        /// </summary>
        [System.ComponentModel.DisplayName("Event Topic Tree")]
        public String Topic
        {
            get { return topic; }
            set { topic = value; }
        }

        /// <summary>
        /// For display in property grid
        /// </summary>
        [System.ComponentModel.DisplayName("Property Operation")]
        public PropertyOperation PropertyOperation
        {
            get { return propertyOperation; }
            set { propertyOperation = value; }
        }

        public String Info
        {
            get { return info; }
            set { info = value; }
        }
        /// <summary>
        /// For display in property grid
        /// </summary>
        [System.ComponentModel.DisplayName("Data")]
        public String BodyData
        {
            get { return bodyData; }
            set { bodyData = value; }
        }

        //This Header/Footer data does not need to be displayed to the user
        [System.ComponentModel.Browsable(false)]
        public String HeaderData
        {
            get { return headerData; }
            set { headerData = value; }
        }
        [System.ComponentModel.Browsable(false)]
        public String FooterData
        {
            get { return footerData; }
            set { footerData = value; }
        }

        /// <summary>
        /// MemberwiseClone copies every field. DateTime and enum fields are values, so they are
        /// copied outright. The strings are shared, but they are immutable, so the clone can still
        /// be changed on its own.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }
    }
}
