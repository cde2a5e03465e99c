/*
 * Wraps a COM metadata parser so that a caller can connect to a stream URL without blocking,
 * follow the connection through a ParserState, and receive metadata samples. BeginConnection sets
 * the URL and starts a BackgroundWorker that connects and starts the parser, reporting
 * Initialized, Connected and then Running, Idle or Error through OnStateChanged. The parser's own
 * error and sample events also update the shared state field or raise OnMetaSample.
 * AbortConnection and Dispose stop the parser, and Dispose waits on workerLock before releasing
 * the COM object.
 */
using AxisMediaParserLib;
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Threading;

using XML = System.Xml;

namespace AxisMetadataMonitor
{
    class MediaParser : IDisposable
    {
        /// <summary>
        /// Runs the blocking connect and start off the caller's thread; each progress report
        /// carries the new ParserState as its UserState.
        /// </summary>
        private BackgroundWorker connectionWorker = null;
        /// <summary>
        /// Held by the worker while it calls the parser, so that Dispose releases the parser only
        /// once the worker has stopped calling it.
        /// </summary>
        private object workerLock = new object();

        /// <summary>
        /// Set to null by Dispose, after which AbortConnection and Dispose skip every parser call.
        /// </summary>
        private AxisMediaParser mediaParser = null;
        /// <summary>
        /// Written by callers, by the worker's completion and progress handlers and by the parser's
        /// error event; Aborting also makes incoming samples be dropped.
        /// </summary>
        private ParserState state = ParserState.Idle;
        public ParserState State
        {
            get { return state; }
            set { state = value; }
        }
        /// <summary>
        /// Assigned whenever state becomes Error, holding the message shown for that failure.
        /// </summary>
        private string error = null;

        public string LastError
        {
            get { return error; }
            set { error = value; }
        }
   
        public event StateChangedDelegate OnStateChanged;

        public event MetaSampleDelegate OnMetaSample;

        public MediaParser()
        {
            connectionWorker = new BackgroundWorker();
            connectionWorker.WorkerReportsProgress = true;
            connectionWorker.WorkerSupportsCancellation = true;
            connectionWorker.DoWork += connectionWorker_DoWork;
            connectionWorker.ProgressChanged += connectionWorker_ProgressChanged;
            connectionWorker.RunWorkerCompleted += connectionWorker_RunWorkerCompleted;

            // The parser is created on an MTA thread, like every other call to it.
            mediaParser = (AxisMediaParser)Util.MTAThreadExecuter.Execute((object argument) =>
            {
                AxisMediaParser parser = new AxisMediaParser();
                // Handlers are attached before the parser is returned, so errors and samples from
                // the first connection already reach this object.
                parser.OnError += mediaParser_OnError;
                parser.OnMetaDataSample += mediaParser_OnMetaDataSample;

                return parser;
            }, null);
        }

        public void BeginConnection(string url)
        {
            // Allows one attempt at a time; a cancelled worker still counts as busy until its
            // DoWork returns.
            if (connectionWorker.IsBusy)
                throw new Exception("A connection attempt is already in progress.");

            Util.MTAThreadExecuter.Execute((object argument) =>
            {
                // The previous session is disconnected before the URL is replaced.
                mediaParser.Disconnect();
                mediaParser.MediaURL = (string)argument;

                return null;
            }, url);

            // Reset without raising OnStateChanged; the first event of the new attempt comes from
            // the worker's Initialized report.
            state = ParserState.Idle;
            connectionWorker.RunWorkerAsync(mediaParser); // Start connection
        }

        public void AbortConnection()
        {
            // Tell worker to finish
            connectionWorker.CancelAsync();

            // Set before Disconnect so samples arriving during teardown are ignored by
            // mediaParser_OnMetaDataSample.
            state = ParserState.Aborting;
            if (OnStateChanged != null) OnStateChanged();

            if (mediaParser != null)
            {
                try
                {
                    // Interrupt connection
                    Util.MTAThreadExecuter.Execute((object argument) =>
                    {
                        mediaParser.Disconnect();
                        return null;
                    }, 5000);

                    // While the worker is still busy, its RunWorkerCompleted handler later reports
                    // Idle or Error instead.
                    if (!connectionWorker.IsBusy)
                    {
                        // If the background worker was busy connecting then
                        // the worker will give the state update.
                        state = ParserState.Idle;
                        if (OnStateChanged != null) OnStateChanged();
                    }
                }
                catch (COMException ex)
                {
                    // COM failures are rethrown as a plain Exception whose message carries the
                    // HRESULT and the COM message.
                    throw new Exception("COM Exception - " + ex.ErrorCode + ": " + ex.Message);
                }
            }
        }

        void connectionWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            AxisMediaParser mediaParser = (AxisMediaParser)e.Argument;

            // The lock is held for the whole connect and start sequence, so Dispose cannot release
            // the parser in the middle of Connect or Start.
            Monitor.Enter(workerLock);
            try
            {
                // Setting e.Cancel before throwing lets the general catch below swallow the
                // exception, so the run ends as cancelled rather than failed.
                if (connectionWorker.CancellationPending)
                {
                    e.Cancel = true;
                    throw new Exception("Connection aborted");
                }

                connectionWorker.ReportProgress(0, ParserState.Initialized);
                int audioTracks, videoTracks;
                object missingTracks;
                // Connect blocks until the parser is connected and fills in the track counts;
                // missingTracks is not used afterwards.
                mediaParser.Connect(out audioTracks, out videoTracks, out missingTracks);
                

                if (connectionWorker.CancellationPending)
                {
                    e.Cancel = true;
                    throw new Exception("Connection aborted");
                }

                connectionWorker.ReportProgress(0, ParserState.Connected);

                // Start is called only when Connect reported at least one video track; with zero
                // tracks the throw is caught below and reported as "Error when starting capture
                // engine:" followed by this message.
                if (videoTracks > 0)
                    mediaParser.Start();
                else
                    throw new Exception("Current configuration or device does not provide metadata support.");

                if (connectionWorker.CancellationPending)
                {
                    e.Cancel = true;
                    throw new Exception("Connection aborted");
                }
            }
            catch (COMException ex)
            {
                // Once cancelled, any COM failure is ignored. Otherwise the first listed code is
                // turned into a cancellation, and the second into an "Invalid Capture URI" error.
                // Exceptions thrown here skip the sibling catch below and reach RunWorkerCompleted
                // unchanged.
                if (!e.Cancel)
                {
                    if (ex.ErrorCode == -2147220477)
                        e.Cancel = true;
                    else if (ex.ErrorCode == -2147220972)
                        throw new Exception("Invalid Capture URI");
                    else
                        throw;
                }
            }
            catch (Exception ex)
            {
                // Only exceptions from a live attempt are wrapped; the "Connection aborted" ones
                // thrown with e.Cancel set end here silently.
                if (!e.Cancel)
                    throw new Exception("Error when starting capture engine:\r\n" + ex.Message);
            }
            finally
            {
                Monitor.Exit(workerLock);
            }
        }

        void connectionWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // If mediaParser_OnError already moved the state to Error, its more specific message
            // is kept and no second event is raised.
            if (e.Error != null)
            {
                if (state != ParserState.Error)
                {
                    state = ParserState.Error;
                    error = e.Error.Message;
                    if (OnStateChanged != null) OnStateChanged();
                }
            }
            else if (e.Cancelled)
            {
                // Reached when DoWork set e.Cancel, either through an abort or through the COM
                // code treated as a cancellation.
                state = ParserState.Idle;
                if (OnStateChanged != null) OnStateChanged();
            }
            else
            {
                // DoWork returned without cancelling or throwing, so the parser has been started.
                state = ParserState.Running;
                if (OnStateChanged != null) OnStateChanged();
            }
        }

        void connectionWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // Every report from DoWork passes a ParserState, so this cast holds for all of them.
            state = (ParserState)e.UserState;
            if (OnStateChanged != null) OnStateChanged();
        }

        void mediaParser_OnError(int ErrorCode)
        {
            // This code is ignored completely: state, error and events are left unchanged.
            if (ErrorCode == unchecked((int)0x80040901))
                return;

            string s = "Capture error:\r\n";

            switch (ErrorCode)
            {
                case unchecked((int)0x80040200): s += "A connection has already been established for this object."; break;
                case unchecked((int)0x80040201): s += "Unable to create the DirectX 9 class object."; break;
                case unchecked((int)0x80040500): s += "An unspecified error occurred."; break;
                case unchecked((int)0x80040211): s += "Object has already been started."; break;
                case unchecked((int)0x80040207): s += "Access denied by server."; break;
                case unchecked((int)0x80040214): s += "One or more properties are invalid."; break;
                case unchecked((int)0x80040215): s += "One or several sources failed to connect, but not all."; break;
                case unchecked((int)0x80040209): s += "A parameter did not contain a valid safearray."; break;
                case unchecked((int)0x80040202): s += "A network error occurred."; break;
                case unchecked((int)0x80040203): s += "The stream ended while expecting more data."; break;
                case unchecked((int)0x80040302): s += "No AXIS MJPEG source filter has been installed."; break;
                case unchecked((int)0x80040303): s += "A newer version of the AXIS MJPEG source filter is required."; break;
                case unchecked((int)0x80040300): s += "A newer version of the AXIS RTP source filter is required."; break;
                case unchecked((int)0x80040301): s += "No AXIS RTP source filter has been installed."; break;
                case unchecked((int)0x80040212): s += "No video stream available."; break;
                case unchecked((int)0x80040900): s += "Reconnection required."; break;
                case unchecked((int)0x80040213): s += "No audio stream available."; break;
                case unchecked((int)0x80040205): s += "The configuration header has changed."; break;
                case unchecked((int)0x80040210): s += "Object has not been started."; break;
                case unchecked((int)0x80040206): s += "A connection has not been established for this object."; break;
                case unchecked((int)0x80040400): s += "Failed to add internal callback."; break;
                case unchecked((int)0x80040401): s += "Failed to build DirectShow graph."; break;
                case unchecked((int)0x80040402): s += "Error reading Content-Type in stream."; break;
                case unchecked((int)0x80040208): s += "The requested stream could not be started due to service not available in server."; break;

                // Unlisted codes are shown as eight hex digits, for example -2147220477 becomes
                // 0x80040403.
                default: s += string.Format("Unknown error code: 0x{0:X8}", ErrorCode); break;
            }

            // Every other code, listed or not, moves the parser to Error whatever its current
            // state.
            state = ParserState.Error;
            error = s;

            if (OnStateChanged != null) OnStateChanged();
        }

        void mediaParser_OnMetaDataSample(int CookieID, int SampleType, int SampleFlags, ulong StartTime, ulong StopTime, string MetaData)
        {
            // Samples are dropped from the moment AbortConnection starts until the state changes
            // again.
            if (state == ParserState.Aborting)
                return;

            // Only the start time and the metadata text are passed on; the cookie, type, flags and
            // stop time are discarded.
            if (OnMetaSample != null) OnMetaSample(StartTime, MetaData);
        }

        public void Dispose()
        {
            // Interrupt capture engine, or the connection attempt that the worker is still making
            if (state == ParserState.Running || connectionWorker.IsBusy)
                AbortConnection();

            if (mediaParser != null)
            {
                // Every runtime reference to a COM object is released at once, once the worker has
                // stopped calling it, and the field is cleared so later calls skip the parser.
                lock (workerLock)
                {
                    // FinalReleaseComObject accepts only runtime-callable wrappers, so a non-COM
                    // instance is left alone.
                    if (Marshal.IsComObject(mediaParser))
                        Marshal.FinalReleaseComObject(mediaParser);
                }
                mediaParser = null;
            }
        }
    }
}
