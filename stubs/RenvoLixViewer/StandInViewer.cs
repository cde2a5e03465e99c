// Stand-in for the video viewer ActiveX control, a renderer that can't be had here. It shows no
// video: it keeps the properties that are set and, on Play and Stop, calls the sinks advised on its
// one connection point (for _IRenvoLixEvents) as the control would.
namespace RenvoLixViewer
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;
    using System.Text.RegularExpressions;
    using LansaLio;

    public class StandInViewer : IRenvoLix, IConnectionPointContainer, IConnectionPoint
    {
        const int statusNone = 0;
        const int statusPlaying = 2;
        const int statusOpening = 16;

        readonly Dictionary<int, _IRenvoLixEvents> sinks = new Dictionary<int, _IRenvoLixEvents>();
        int nextCookie = 1;
        int status = statusNone;

        public int BackgroundColor { get; set; }
        public string ToolbarConfiguration { get; set; }
        public int Popups { get; set; }
        public bool AutoStart { get; set; }
        public bool StretchToFit { get; set; }
        public bool EnableContextMenu { get; set; }
        public bool MaintainAspectRatio { get; set; }
        public bool EnableReconnect { get; set; }
        public int VideoRenderer { get; set; }
        public int H264VideoDecodingMode { get; set; }
        public int MPEG4VideoDecodingMode { get; set; }
        public bool SynchronizeUsingRTCP { get; set; }
        public int H264RTPDelay { get; set; }
        public int H265RTPDelay { get; set; }
        public string MediaURL { get; set; }
        public bool FullScreen { get; set; }

        /// <summary>
        /// Opening, then the size that the address asks for with resolution=WxH (if any), then Playing.
        /// </summary>
        public void Play()
        {
            this.ChangeStatus(statusOpening);

            Match size = Regex.Match(this.MediaURL ?? string.Empty, @"[?&]resolution=(\d+)x(\d+)");
            if (size.Success)
            {
                foreach (_IRenvoLixEvents sink in this.Sinks())
                {
                    sink.OnNewVideoSize(int.Parse(size.Groups[1].Value), int.Parse(size.Groups[2].Value));
                }
            }

            this.ChangeStatus(statusPlaying);
        }

        public void Stop()
        {
            this.ChangeStatus(statusNone);
        }

        void ChangeStatus(int newStatus)
        {
            int oldStatus = this.status;
            this.status = newStatus;

            foreach (_IRenvoLixEvents sink in this.Sinks())
            {
                sink.OnStatusChange(newStatus, oldStatus);
            }
        }

        List<_IRenvoLixEvents> Sinks()
        {
            lock (this.sinks)
            {
                return new List<_IRenvoLixEvents>(this.sinks.Values);
            }
        }

        public void FindConnectionPoint(ref Guid riid, out IConnectionPoint ppCP)
        {
            if (riid != typeof(_IRenvoLixEvents).GUID)
            {
                // CONNECT_E_NOCONNECTION
                throw new COMException("No connection point for this interface.", unchecked((int)0x80040200));
            }

            ppCP = this;
        }

        public void Advise(object pUnkSink, out int pdwCookie)
        {
            lock (this.sinks)
            {
                pdwCookie = this.nextCookie++;
                this.sinks.Add(pdwCookie, (_IRenvoLixEvents)pUnkSink);
            }
        }

        /// <summary>
        /// A cookie that was never advised is silently ignored in this stub, whereas the COM
        /// connection point contract has Unadvise fail with CONNECT_E_NOCONNECTION.
        /// </summary>
        public void Unadvise(int dwCookie)
        {
            lock (this.sinks)
            {
                this.sinks.Remove(dwCookie);
            }
        }

        public void EnumConnectionPoints(out IEnumConnectionPoints ppEnum)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// This member and the next throw in this stub, whereas a COM connection point returns the
        /// IID of its interface and the container it came from.
        /// </summary>
        public void GetConnectionInterface(out Guid pIID)
        {
            throw new NotImplementedException();
        }

        public void GetConnectionPointContainer(out IConnectionPointContainer ppCPC)
        {
            throw new NotImplementedException();
        }

        public void EnumConnections(out IEnumConnections ppEnum)
        {
            throw new NotImplementedException();
        }
    }
}
