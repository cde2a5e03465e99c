// The viewer's type library is not at hand: the GUIDs and DispIds in this file are invented, fixed
// values that stand in for those of the installed control.
namespace LansaLio
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// The viewer's own interface, with the members that the Windows Forms wrapper forwards.
    /// </summary>
    [ComImport, Guid("5D8A3C0E-7B41-4F2A-9E63-1C0B7A2D4E02")]
    public interface IRenvoLix
    {
        /// <summary>
        /// Without an InterfaceType attribute this ComImport interface is dual, so .NET calls it
        /// through the vtable in declaration order. Slots 0–6 are IUnknown and IDispatch, the
        /// sixteen properties' 32 accessors follow, then Play at 39 and Stop at 40. Moving, adding
        /// or removing a member sends calls to a different slot of the viewer.
        /// </summary>
        [DispId(1)] int BackgroundColor { get; set; }
        [DispId(2)] string ToolbarConfiguration { get; set; }
        [DispId(3)] int Popups { get; set; }
        [DispId(4)] bool AutoStart { get; set; }
        [DispId(5)] bool StretchToFit { get; set; }
        [DispId(6)] bool EnableContextMenu { get; set; }
        [DispId(7)] bool MaintainAspectRatio { get; set; }
        [DispId(8)] bool EnableReconnect { get; set; }
        /// <summary>
        /// These modes, like the colour, popup and delay values, are plain ints, so nothing here
        /// limits them to the codes the viewer accepts.
        /// </summary>
        [DispId(9)] int VideoRenderer { get; set; }
        [DispId(10)] int H264VideoDecodingMode { get; set; }
        [DispId(11)] int MPEG4VideoDecodingMode { get; set; }
        [DispId(12)] bool SynchronizeUsingRTCP { get; set; }
        [DispId(13)] int H264RTPDelay { get; set; }
        [DispId(14)] int H265RTPDelay { get; set; }
        /// <summary>
        /// Like ToolbarConfiguration, this string is marshalled as a BSTR, the default for strings
        /// on COM interfaces.
        /// </summary>
        [DispId(15)] string MediaURL { get; set; }
        [DispId(16)] bool FullScreen { get; set; }
        [DispId(17)] void Play();
        [DispId(18)] void Stop();
    }

    /// <summary>
    /// The viewer's event (dispatch) interface: the viewer calls these methods on every sink that
    /// is advised on its connection point.
    /// </summary>
    [ComImport, Guid("5D8A3C0E-7B41-4F2A-9E63-1C0B7A2D4E01"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface _IRenvoLixEvents
    {
        /// <summary>
        /// Declared IDispatch-only, so the viewer reaches a sink through IDispatch::Invoke and the
        /// DispId alone picks the method. Member order does not matter here, but each DispId and
        /// parameter type must match what the viewer sends.
        /// </summary>
        [DispId(1)] void OnError(int theErrorCode, string theErrorInfo);
        [DispId(2)] void OnNewImage();
        [DispId(3)] void OnClick(int x, int y);
        [DispId(4)] void OnDoubleClick(int nButton, int nShiftState, int fX, int fY);
        [DispId(5)] void OnMouseDown(int nButton, int nShiftState, int fX, int fY);
        [DispId(6)] void OnMouseUp(int nButton, int nShiftState, int fX, int fY);
        [DispId(7)] void OnMouseMove(int nButton, int nShiftState, int fX, int fY);
        [DispId(8)] void OnStatusChange(int theNewStatus, int theOldStatus);
        [DispId(9)] void OnJoyDown(int nButton);
        [DispId(10)] void OnJoyUp(int nButton);
        [DispId(11)] void OnMouseWheel(int nShiftState, int delta, int fX, int fY);
        /// <summary>
        /// theID is a 16-bit short here, while OnUserObjectChanged's theID is an int.
        /// </summary>
        [DispId(12)] void OnUserWindowChanged(short theID, int theXPos, int theYPos, int theWidth, int theHeight, int theState, bool isForced);
        [DispId(13)] void OnUserObjectChanged(int theID, int theType, string theData, string theName, int theColor1, int theColor2, int theFlags, int theState, bool isForced);
        /// <summary>
        /// handled is passed by reference, so a sink that sets it to true hands the value back to
        /// the viewer within the same call; OnKeyUp works alike.
        /// </summary>
        [DispId(14)] void OnKeyDown(uint keyCode, int flags, ref bool handled);
        [DispId(15)] void OnKeyUp(uint keyCode, int flags, ref bool handled);
        [DispId(16)] void OnNewVideoSize(int theWidth, int theHeight);
        [DispId(17)] void OnEndOfStream(int theFlags);
        [DispId(18)] void OnStreamInfo(long theTimestamp, long theHoldTime, long theRenderMargin);
    }

    /// <summary>
    /// The viewer's events as .NET events; the runtime serves them through the event provider,
    /// which joins one sink helper to the viewer for each handler.
    /// </summary>
    [ComEventInterface(typeof(_IRenvoLixEvents), typeof(_IRenvoLixEvents_EventProvider)), ComVisible(false)]
    public interface _IRenvoLixEvents_Event
    {
        /// <summary>
        /// Each event mirrors the dispatch method of the same name and is typed by the matching
        /// delegate below; ComVisible(false) keeps this interface out of what is exported to COM.
        /// </summary>
        event _IRenvoLixEvents_OnErrorEventHandler OnError;
        event _IRenvoLixEvents_OnNewImageEventHandler OnNewImage;
        event _IRenvoLixEvents_OnClickEventHandler OnClick;
        event _IRenvoLixEvents_OnDoubleClickEventHandler OnDoubleClick;
        event _IRenvoLixEvents_OnMouseDownEventHandler OnMouseDown;
        event _IRenvoLixEvents_OnMouseUpEventHandler OnMouseUp;
        event _IRenvoLixEvents_OnMouseMoveEventHandler OnMouseMove;
        event _IRenvoLixEvents_OnStatusChangeEventHandler OnStatusChange;
        event _IRenvoLixEvents_OnJoyDownEventHandler OnJoyDown;
        event _IRenvoLixEvents_OnJoyUpEventHandler OnJoyUp;
        event _IRenvoLixEvents_OnMouseWheelEventHandler OnMouseWheel;
        event _IRenvoLixEvents_OnUserWindowChangedEventHandler OnUserWindowChanged;
        event _IRenvoLixEvents_OnUserObjectChangedEventHandler OnUserObjectChanged;
        event _IRenvoLixEvents_OnKeyDownEventHandler OnKeyDown;
        event _IRenvoLixEvents_OnKeyUpEventHandler OnKeyUp;
        event _IRenvoLixEvents_OnNewVideoSizeEventHandler OnNewVideoSize;
        event _IRenvoLixEvents_OnEndOfStreamEventHandler OnEndOfStream;
        event _IRenvoLixEvents_OnStreamInfoEventHandler OnStreamInfo;
    }

    /// <summary>
    /// Handler types for the sink helper's delegate fields. They take no sender; the key handlers
    /// report through their out parameter whether the key was handled.
    /// </summary>
    public delegate void _IRenvoLixEvents_OnErrorEventHandler(int theErrorCode, string theErrorInfo);

    public delegate void _IRenvoLixEvents_OnNewImageEventHandler();

    /// <summary>
    /// OnClick carries only the position, unlike the mouse handlers, which also take the button and
    /// shift state.
    /// </summary>
    public delegate void _IRenvoLixEvents_OnClickEventHandler(int x, int y);

    public delegate void _IRenvoLixEvents_OnDoubleClickEventHandler(int nButton, int nShiftState, int fX, int fY);

    public delegate void _IRenvoLixEvents_OnMouseDownEventHandler(int nButton, int nShiftState, int fX, int fY);

    public delegate void _IRenvoLixEvents_OnMouseUpEventHandler(int nButton, int nShiftState, int fX, int fY);

    public delegate void _IRenvoLixEvents_OnMouseMoveEventHandler(int nButton, int nShiftState, int fX, int fY);

    public delegate void _IRenvoLixEvents_OnStatusChangeEventHandler(int theNewStatus, int theOldStatus);

    public delegate void _IRenvoLixEvents_OnJoyDownEventHandler(int nButton);

    public delegate void _IRenvoLixEvents_OnJoyUpEventHandler(int nButton);

    public delegate void _IRenvoLixEvents_OnMouseWheelEventHandler(int nShiftState, int delta, int fX, int fY);

    public delegate void _IRenvoLixEvents_OnUserWindowChangedEventHandler(short theID, int theXPos, int theYPos, int theWidth, int theHeight, int theState, bool isForced);

    public delegate void _IRenvoLixEvents_OnUserObjectChangedEventHandler(int theID, int theType, string theData, string theName, int theColor1, int theColor2, int theFlags, int theState, bool isForced);

    /// <summary>
    /// handled is out here rather than ref, so every handler must assign it before returning, even
    /// one that leaves the key to the viewer, and cannot read the incoming value.
    /// </summary>
    public delegate void _IRenvoLixEvents_OnKeyDownEventHandler(uint keyCode, int flags, out bool handled);

    public delegate void _IRenvoLixEvents_OnKeyUpEventHandler(uint keyCode, int flags, out bool handled);

    public delegate void _IRenvoLixEvents_OnNewVideoSizeEventHandler(int theWidth, int theHeight);

    public delegate void _IRenvoLixEvents_OnEndOfStreamEventHandler(int theFlags);

    public delegate void _IRenvoLixEvents_OnStreamInfoEventHandler(long theTimestamp, long theHoldTime, long theRenderMargin);
}
