/*
 * Exercises the monitor against RTSP addresses on localhost: the media parser's connect, abort,
 * dispose and failure paths, the helper control that builds, parses and remembers capture
 * addresses, the timing fields of a metadata element, and the main window end to end. Asynchronous
 * results are awaited with WaitFor, which pumps the forms message queue so that posted reports
 * reach the code under test.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using AxisMetadataMonitor;
using AxisMetadataMonitor.Metadata;
using AxisMetadataMonitor.Properties;
using AxisMetadataMonitor.UI;
using Xunit;

// The tests share the user settings and Windows Forms, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class MonitorTests
{
    /// <summary>
    /// Event-only stream; it is also the address the helper must build for host localhost with only
    /// events ticked.
    /// </summary>
    const string eventAddress = "rtsp://localhost/axis-media/media.amp?video=0&audio=0&event=on";

    /// <summary>
    /// Checks every 10 ms for up to 10 s, running Application.DoEvents between checks so work
    /// posted to the forms queue runs on this thread; it returns one last evaluation, so a
    /// condition met at the deadline still passes.
    /// </summary>
    static bool WaitFor(Func<bool> condition)
    {
        Stopwatch watch = Stopwatch.StartNew();
        while (!condition() && watch.ElapsedMilliseconds < 10000)
        {
            Application.DoEvents();
            Thread.Sleep(10);
        }
        return condition();
    }

    /// <summary>
    /// Searches nested controls by name and casts the first match; a name with no match throws
    /// rather than returning null.
    /// </summary>
    static T Find<T>(Control parent, string name) where T : Control
    {
        return (T)parent.Controls.Find(name, true)[0];
    }

    [Fact]
    public void ParserRunsAndDeliversSamplesUntilAborted()
    {
        // The worker's reports reach the parser in order on a forms thread, as in the program.
        SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
        using (var parser = new MediaParser())
        {
            var samples = new List<string>();
            parser.OnMetaSample += (startTime, metaData) => { lock (samples) samples.Add(metaData); };

            parser.BeginConnection(eventAddress);
            // Waiting for both conditions at once makes sure samples[0] exists before it is read.
            Assert.True(WaitFor(() => parser.State == ParserState.Running && samples.Count > 0));
            Assert.Contains("<tt:Event>", samples[0]);

            parser.AbortConnection();
            // Idle is checked with no wait, so AbortConnection must change the state before it
            // returns; the 1.5 s pause then shows the sample count stays put.
            Assert.Equal(ParserState.Idle, parser.State);
            int count = samples.Count;
            Thread.Sleep(1500);
            Assert.Equal(count, samples.Count);
        }

        // Disposed while it still connects, the parser aborts the attempt, so no sample follows.
        int late = 0;
        var disposed = new MediaParser();
        disposed.OnMetaSample += (startTime, metaData) => Interlocked.Increment(ref late);
        disposed.BeginConnection(eventAddress);
        disposed.Dispose();
        Thread.Sleep(1500);
        Assert.Equal(0, late);
    }

    /// <summary>
    /// Cases: an RTSP address with video, audio and events all off, so there is no metadata; an
    /// http scheme; and a host in the reserved .invalid domain, which never resolves.
    /// </summary>
    [Theory]
    [InlineData("rtsp://localhost/axis-media/media.amp?video=0&audio=0", "Error when starting capture engine:\r\nCurrent configuration or device does not provide metadata support.")]
    [InlineData("http://localhost/axis-media/media.amp?event=on", "Invalid Capture URI")]
    [InlineData("rtsp://no-such-host.invalid/axis-media/media.amp?event=on", "Capture error:\r\nA network error occurred.")]
    public void FailedConnectionEndsInErrorWithItsMessage(string address, string message)
    {
        SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
        using (var parser = new MediaParser())
        {
            parser.BeginConnection(address);
            Assert.True(WaitFor(() => parser.State == ParserState.Error));
            Assert.Equal(message, parser.LastError);
        }
    }

    [Fact]
    public void HelperBuildsTheAddressFromTheHostAndCheckBoxes()
    {
        using (var helper = new CaptureUriHelper())
        {
            TextBox host = Find<TextBox>(helper, "hostTextBox");
            host.Text = " cam";
            Find<CheckBox>(helper, "eventsCheckBox").Checked = true;
            Assert.Equal(Color.MistyRose, host.BackColor);
            Assert.Equal("rtsp://0.0.0.0/axis-media/media.amp?video=0&audio=0&event=on", helper.CurrentUri);

            host.Text = "localhost";
            Assert.Equal(eventAddress, helper.CurrentUri);

            // An invalid host leaves CurrentHost at the last valid one.
            host.Text = "no host";
            Assert.Equal(Color.MistyRose, host.BackColor);
            Assert.Equal("localhost", helper.CurrentHost);

            Find<CheckBox>(helper, "ptzCheckBox").Checked = true;
            Find<CheckBox>(helper, "analyticsCheckBox").Checked = true;
            Assert.Equal(eventAddress + "&ptz=all&analytics=polygon", helper.CurrentUri);

            // An address that fails to parse leaves the boxes ticked; a host typed then keeps their kinds.
            helper.CurrentUri = "not an address";
            host.Text = "camera";
            Assert.Equal("rtsp://camera/axis-media/media.amp?video=0&audio=0&event=on&ptz=all&analytics=polygon", helper.CurrentUri);
        }
    }

    [Fact]
    public void HelperSetsTheBoxesFromAParsedAddress()
    {
        using (var helper = new CaptureUriHelper())
        {
            // eventtopic alone ticks events, ptz=move ticks PTZ though its value is not all, and
            // with no analytics parameter that box stays clear.
            helper.CurrentUri = "rtsp://camera.example/axis-media/media.amp?eventtopic=tns1:Device&ptz=move";

            Assert.True(helper.IsUriValid);
            Assert.Equal("camera.example", Find<TextBox>(helper, "hostTextBox").Text);
            Assert.True(Find<CheckBox>(helper, "eventsCheckBox").Checked);
            Assert.True(Find<CheckBox>(helper, "ptzCheckBox").Checked);
            Assert.False(Find<CheckBox>(helper, "analyticsCheckBox").Checked);
        }
    }

    [Fact]
    public void SaveMovesAKnownAddressUpAddsANewOneAndKeepsTen()
    {
        using (var helper = new CaptureUriHelper())
        {
            // Refills the shared saved history with camera0 to camera9 in order, so it starts
            // full.
            Settings.Default.CaptureUriHistory.Clear();
            for (int i = 0; i < 10; i++)
            {
                Settings.Default.CaptureUriHistory.Add("rtsp://camera" + i + "/axis-media/media.amp");
            }

            // camera5 sits at index 5: Save returns false, moves it to the front and shifts
            // camera0 to camera4 down one, so camera4 lands at index 5.
            helper.CurrentUri = "rtsp://camera5/axis-media/media.amp";
            Assert.False(helper.Save());
            Assert.Equal(10, helper.History.Length);
            Assert.Equal("rtsp://camera5/axis-media/media.amp", helper.History[0]);
            Assert.Equal("rtsp://camera4/axis-media/media.amp", helper.History[5]);

            // A new address goes first and Save returns true; the list was camera5, camera0 to
            // camera4, camera6 to camera9, so camera9 drops off and camera8 is tenth.
            helper.CurrentUri = "rtsp://new/axis-media/media.amp";
            Assert.True(helper.Save());
            Assert.Equal(10, helper.History.Length);
            Assert.Equal("rtsp://new/axis-media/media.amp", helper.History[0]);
            Assert.Equal("rtsp://camera8/axis-media/media.amp", helper.History[9]);
        }
    }

    [Fact]
    public void InitializedElementHasNoOffsetNorLatencyOthersHaveThemInSeconds()
    {
        // Timestamp is 2.5 s and CaptureTime 3 s past the reference: Initialized gives neither
        // value, Changed gives 2.5 as Timestamp minus reference and 0.5 as CaptureTime minus
        // Timestamp.
        DateTime reference = new DateTime(2026, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        var element = new MetadataStreamElement { Timestamp = reference.AddSeconds(2.5), CaptureTime = reference.AddSeconds(3), PropertyOperation = PropertyOperation.Initialized };
        element.SetReferenceTimestamp(reference);
        Assert.Null(element.TimeOffset);
        Assert.Null(element.CaptureLatency);

        element.PropertyOperation = PropertyOperation.Changed;
        Assert.Equal(2.5, element.TimeOffset);
        Assert.Equal(0.5, element.CaptureLatency);
    }

    [Fact]
    public void MainWindowListsTheSamplesAsElementsUntilStopped()
    {
        var window = new MainWindow();
        window.Show();
        Label status = Find<Label>(window, "statusLabel");
        // With the address box still empty, the video button reports the invalid URI in the status
        // label.
        Find<Button>(window, "videoButton").PerformClick();
        Assert.Equal("Error: Invalid Capture URI", status.Text);

        Find<ComboBox>(window, "uriComboBox").Text = "rtsp://localhost/axis-media/media.amp?video=0&audio=0&eventtopic=tns1:VideoSource/MotionAlarm";
        Find<Button>(window, "startButton").PerformClick();

        ListBox elements = Find<ListBox>(window, "elementsListBox");
        Assert.True(WaitFor(() => elements.Items.Count >= 2 && status.Text == "Running"));
        var first = (MetadataStreamElement)elements.Items[0];
        var second = (MetadataStreamElement)elements.Items[1];
        Assert.Equal(MetadataStreamCategory.Event, first.Category);
        Assert.Equal("tns1:VideoSource/MotionAlarm", first.Topic);
        Assert.Equal(PropertyOperation.Initialized, first.PropertyOperation);
        Assert.Equal(PropertyOperation.Changed, second.PropertyOperation);
        Assert.Equal(1, second.SequenceNumber);
        // CaptureTime is at most 1 ms after Timestamp, and the second element's offset equals the
        // seconds since the first one's Timestamp, so the first element serves as the reference.
        Assert.InRange(first.CaptureTime - first.Timestamp, TimeSpan.Zero, TimeSpan.FromMilliseconds(1));
        Assert.Equal((second.Timestamp - first.Timestamp).TotalSeconds, second.TimeOffset);

        Find<Button>(window, "stopButton").PerformClick();
        Assert.True(WaitFor(() => status.Text == "Idle"));

        PropertyGrid grid = Find<PropertyGrid>(window, "propertyGrid");
        // A selected element shows as the grid's object, and starting again clears that selection.
        elements.SelectedIndex = 0;
        Assert.Same(first, grid.SelectedObject);
        Find<Button>(window, "startButton").PerformClick();
        Assert.Null(grid.SelectedObject);
        Assert.True(WaitFor(() => status.Text == "Running"));
        Find<Button>(window, "stopButton").PerformClick();
        Assert.True(WaitFor(() => status.Text == "Idle"));
        window.Close();
    }
}
