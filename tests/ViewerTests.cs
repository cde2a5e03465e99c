/*
 * Checks the event bridge between the viewer control and .NET handlers: the sink helper with and
 * without handlers, the event provider joining handlers to StandInViewer, and the multicaster
 * raising the Ax control's events.
 */
using System.Collections.Generic;
using AxLansaLio;
using LansaLio;
using RenvoLixViewer;
using Xunit;

public class ViewerTests
{
    [Fact]
    public void SinkHelperReturnsTheHandlersValueThroughRefAndDropsEventsWithoutHandler()
    {
        var sink = new _IRenvoLixEvents_SinkHelper();
        bool block = true;
        // With no handler set, OnKeyDown leaves the ref value as it was.
        sink.OnKeyDown(65, 0, ref block);
        Assert.True(block);

        // The handler's out value ends up in the ref argument: key 65 sets it true, 66 sets it
        // false.
        sink.m_OnKeyUpDelegate = (uint keyCode, int flags, out bool handled) => handled = keyCode == 65;
        block = false;
        sink.OnKeyUp(65, 0, ref block);
        Assert.True(block);
        sink.OnKeyUp(66, 0, ref block);
        Assert.False(block);

        // Events with no handler return without throwing.
        sink.OnStatusChange(2, 16);
        sink.OnNewImage();
    }

    [Fact]
    public void ProviderJoinsHandlersToTheViewerUntilTheyAreRemoved()
    {
        var viewer = new StandInViewer { MediaURL = "axrtsphttp://cam/axis-media/media.amp?video=1&resolution=640x360&fps=0" };
        var provider = new _IRenvoLixEvents_EventProvider(viewer);
        var seen = new List<string>();
        LansaLio._IRenvoLixEvents_OnStatusChangeEventHandler status = (newStatus, oldStatus) => seen.Add("status " + newStatus + " from " + oldStatus);
        LansaLio._IRenvoLixEvents_OnNewVideoSizeEventHandler size = (width, height) => seen.Add("size " + width + "x" + height);
        provider.OnStatusChange += status;
        provider.OnNewVideoSize += size;

        viewer.Play();
        Assert.Equal(new[] { "status 16 from 0", "size 640x360", "status 2 from 16" }, seen);

        provider.OnStatusChange -= status;
        provider.OnNewVideoSize -= size;
        seen.Clear();
        // Once removed, the handlers get nothing from a second Play.
        viewer.Play();
        Assert.Empty(seen);
    }

    [Fact]
    public void MulticasterRaisesTheControlsEventsWithTheControlAsSender()
    {
        var control = new AxRenvoLix();
        var multicaster = new AxRenvoLixEventMulticaster(control);
        object sender = null;
        _IRenvoLixEvents_OnStatusChangeEvent status = null;
        control.OnStatusChange += (s, e) => { sender = s; status = e; };
        control.OnKeyDown += (s, e) => e.handled = e.keyCode == 13;

        multicaster.OnStatusChange(2, 16);
        Assert.Same(control, sender);
        Assert.Equal(2, status.theNewStatus);
        Assert.Equal(16, status.theOldStatus);

        bool handled = false;
        // The handler sets handled in the event arguments, and the multicaster brings it back into
        // the ref value.
        multicaster.OnKeyDown(13, 0, ref handled);
        Assert.True(handled);
    }
}
