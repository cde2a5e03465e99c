// Stand-in for the media parser COM library (AxisMediaParserLib) and the camera behind it; neither
// can be had here. It connects to nothing: Connect checks the address and looks its host up, and
// Start sends metadata samples of the kinds that the address asks for, made up on this machine,
// once at once and then once a second until Disconnect.
namespace AxisMediaParserLib
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Net;
    using System.Runtime.InteropServices;
    using System.Threading;

    public delegate void OnErrorHandler(int ErrorCode);

    public delegate void OnMetaDataSampleHandler(int CookieID, int SampleType, int SampleFlags, ulong StartTime, ulong StopTime, string MetaData);

    public class AxisMediaParser
    {
        const int errorNetwork = unchecked((int)0x80040202);
        const int errorNotConnected = unchecked((int)0x80040206);
        const int errorInvalidProperties = unchecked((int)0x80040214);

        readonly object gate = new object();
        Dictionary<string, string> parameters;
        /// <summary>
        /// Counts Connect and Disconnect calls, so that a sending thread stops once its session is over.
        /// </summary>
        int session;

        public event OnErrorHandler OnError;

        public event OnMetaDataSampleHandler OnMetaDataSample;

        public string MediaURL { get; set; }

        public void Connect(out int audioTracks, out int videoTracks, out object missingTracks)
        {
            Uri uri;
            if (!Uri.TryCreate(this.MediaURL, UriKind.Absolute, out uri) || uri.Scheme != "rtsp")
            {
                throw new COMException("One or more properties are invalid.", errorInvalidProperties);
            }

            try
            {
                Dns.GetHostAddresses(uri.Host);
            }
            catch (Exception)
            {
                if (this.OnError != null) this.OnError(errorNetwork);
                throw new COMException("A network error occurred.", errorNetwork);
            }

            var query = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (string param in uri.Query.TrimStart('?').Split('&'))
            {
                string[] pair = param.Split(new[] { '=' }, 2);
                query[pair[0]] = pair.Length > 1 ? Uri.UnescapeDataString(pair[1]) : string.Empty;
            }

            audioTracks = query.ContainsKey("audio") && query["audio"] == "1" ? 1 : 0;
            videoTracks = query.ContainsKey("event") || query.ContainsKey("eventtopic") || query.ContainsKey("ptz") || query.ContainsKey("analytics") ? 1 : 0;
            missingTracks = null;

            lock (this.gate)
            {
                this.session++;
                this.parameters = query;
            }
        }

        public void Start()
        {
            lock (this.gate)
            {
                if (this.parameters == null)
                {
                    throw new COMException("A connection has not been established for this object.", errorNotConnected);
                }

                int mySession = this.session;
                var kinds = new List<string>();
                if (this.parameters.ContainsKey("event") || this.parameters.ContainsKey("eventtopic")) kinds.Add("Event");
                if (this.parameters.ContainsKey("ptz")) kinds.Add("PTZ");
                if (this.parameters.ContainsKey("analytics")) kinds.Add("VideoAnalytics");
                string topic;
                if (!this.parameters.TryGetValue("eventtopic", out topic)) topic = "tns1:Device/Trigger/DigitalInput";

                new Thread(() => this.Send(mySession, kinds, topic)) { IsBackground = true }.Start();
            }
        }

        public void Disconnect()
        {
            lock (this.gate)
            {
                this.session++;
                this.parameters = null;
                Monitor.PulseAll(this.gate);
            }
        }

        /// <summary>
        /// Sends while holding the gate, so no sample follows once Disconnect has returned.
        /// </summary>
        void Send(int mySession, List<string> kinds, string topic)
        {
            lock (this.gate)
            {
                for (int n = 0; this.session == mySession; n++)
                {
                    DateTime now = DateTime.UtcNow;
                    string time = now.ToString("yyyy-MM-ddTHH:mm:ss.fffZ", CultureInfo.InvariantCulture);
                    double position = (n % 20) / 10.0 - 1;
                    string child;

                    switch (kinds[n % kinds.Count])
                    {
                        case "Event":
                            child = string.Format(
                                "<tt:Event><wsnt:NotificationMessage xmlns:wsnt=\"http://docs.oasis-open.org/wsn/b-2\">" +
                                "<wsnt:Topic Dialect=\"http://docs.oasis-open.org/wsn/t-1/TopicExpression/Simple\">{0}</wsnt:Topic>" +
                                "<wsnt:Message><tt:Message UtcTime=\"{1}\" PropertyOperation=\"{2}\">" +
                                "<tt:Data><tt:SimpleItem Name=\"state\" Value=\"{3}\"/></tt:Data></tt:Message></wsnt:Message>" +
                                "</wsnt:NotificationMessage></tt:Event>",
                                System.Security.SecurityElement.Escape(topic), time, n == 0 ? "Initialized" : "Changed", n % 2);
                            break;
                        case "PTZ":
                            child = string.Format(CultureInfo.InvariantCulture,
                                "<tt:PTZ><tt:PTZStatus><tt:Position><tt:PanTilt x=\"{0}\" y=\"0\"/><tt:Zoom x=\"0\"/></tt:Position>" +
                                "<tt:UtcTime>{1}</tt:UtcTime></tt:PTZStatus></tt:PTZ>", position, time);
                            break;
                        default:
                            child = string.Format(CultureInfo.InvariantCulture,
                                "<tt:VideoAnalytics><tt:Frame UtcTime=\"{1}\"><tt:Object ObjectId=\"1\"><tt:Appearance><tt:Shape>" +
                                "<tt:BoundingBox left=\"{0}\" top=\"0.5\" right=\"{2}\" bottom=\"-0.5\"/></tt:Shape></tt:Appearance>" +
                                "</tt:Object></tt:Frame></tt:VideoAnalytics>", position, time, position + 0.2);
                            break;
                    }

                    ulong fileTime = (ulong)now.ToFileTimeUtc();
                    if (this.OnMetaDataSample != null)
                    {
                        this.OnMetaDataSample(0, 0, 0, fileTime, fileTime, "<tt:MetadataStream xmlns:tt=\"http://www.onvif.org/ver10/schema\">" + child + "</tt:MetadataStream>");
                    }

                    Monitor.Wait(this.gate, 1000);
                }
            }
        }
    }
}
