/*
 * Hosts an ActiveX control in Windows Forms through AxHost, forwarding typed properties and the
 * Play and Stop calls to its IRenvoLix interface and turning its COM callbacks into .NET events.
 * AxRenvoLix keeps that interface in ocx, which AttachInterfaces fills, and every forwarded member
 * reaches it through Ocx, which throws while ocx is null. CreateSink connects an
 * AxRenvoLixEventMulticaster to the control's _IRenvoLixEvents connection point, and DetachSink
 * disconnects it. Each multicaster callback packs its arguments into a new payload object and
 * calls the matching internal Raise method on the host, which invokes subscribers with the host as
 * sender. The two key callbacks also copy the payload's handled flag back to the control after the
 * handlers return.
 */
namespace AxLansaLio
{
    using System;
    using System.Drawing.Design;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;
    using LansaLio;
    
    
    /// <summary>
    /// Windows Forms host of the viewer control. The CLSID is an invented, fixed value that stands in
    /// for the installed control's, whose type library is not at hand. Every forwarded member
    /// throws AxHost.InvalidActiveXStateException while the control is not created.
    /// </summary>
    [System.Windows.Forms.AxHost.ClsidAttribute("{5d8a3c0e-7b41-4f2a-9e63-1c0b7a2d4e03}")]
    [System.ComponentModel.DesignTimeVisibleAttribute(true)]
    public class AxRenvoLix : System.Windows.Forms.AxHost {
        
        /// <summary>
        /// Typed interface of the hosted control. It stays null until AttachInterfaces succeeds,
        /// and every property and method below depends on it through Ocx.
        /// </summary>
        private LansaLio.IRenvoLix ocx;
        
        /// <summary>
        /// Held in a field so the sink object given to the connection point stays referenced by the
        /// host for as long as the connection lasts.
        /// </summary>
        private AxRenvoLixEventMulticaster eventMulticaster;
        
        /// <summary>
        /// The connection made in CreateSink; DetachSink calls Disconnect on it. It remains null if
        /// CreateSink failed before assigning it.
        /// </summary>
        private System.Windows.Forms.AxHost.ConnectionPointCookie cookie;
        
        /// <summary>
        /// The GUID string passed here is the same value as the ClsidAttribute on the class,
        /// written without braces; the two must stay identical, since AxHost uses this one to
        /// create the control.
        /// </summary>
        public AxRenvoLix() : 
                base("5d8a3c0e-7b41-4f2a-9e63-1c0b7a2d4e03") {
        }
        
        /// <summary>
        /// All properties follow this pattern: Ocx checks that the interface is present, then the
        /// value is read or written straight on the control. The name and kind arguments feed only
        /// the exception message, so a mismatched name would mislead the message but change nothing
        /// else.
        /// </summary>
        public virtual int BackgroundColor {
            get {
                return this.Ocx("BackgroundColor", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet).BackgroundColor;
            }
            set {
                this.Ocx("BackgroundColor", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet).BackgroundColor = value;
            }
        }
        
        /// <summary>
        /// Passed through as a string in both directions; this wrapper applies no format check, so
        /// any parsing or rejection happens inside the control.
        /// </summary>
        public virtual string ToolbarConfiguration {
            get {
                return this.Ocx("ToolbarConfiguration", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet).ToolbarConfiguration;
            }
            set {
                this.Ocx("ToolbarConfiguration", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet).ToolbarConfiguration = value;
            }
        }
        
        /// <summary>
        /// An int with no range check here; whatever the caller assigns is handed over unchanged.
        /// </summary>
        public virtual int Popups {
            get {
                return this.Ocx("Popups", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet).Popups;
            }
            set {
                this.Ocx("Popups", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet).Popups = value;
            }
        }
        
        /// <summary>
        /// Like every property here, this is not cached: each get asks the control again, so a
        /// value the control changes on its own shows up on the next read.
        /// </summary>
        public virtual bool AutoStart {
            get {
                return this.Ocx("AutoStart", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet).AutoStart;
            }
            set {
                this.Ocx("AutoStart", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet).AutoStart = value;
            }
        }
        
        public virtual bool StretchToFit {
            get {
                return this.Ocx("StretchToFit", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet).StretchToFit;
            }
            set {
                this.Ocx("StretchToFit", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet).StretchToFit = value;
            }
        }
        
        public virtual bool EnableContextMenu {
            get {
                return this.Ocx("EnableContextMenu", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet).EnableContextMenu;
            }
            set {
                this.Ocx("EnableContextMenu", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet).EnableContextMenu = value;
            }
        }
        
        public virtual bool MaintainAspectRatio {
            get {
                return this.Ocx("MaintainAspectRatio", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet).MaintainAspectRatio;
            }
            set {
                this.Ocx("MaintainAspectRatio", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet).MaintainAspectRatio = value;
            }
        }
        
        public virtual bool EnableReconnect {
            get {
                return this.Ocx("EnableReconnect", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet).EnableReconnect;
            }
            set {
                this.Ocx("EnableReconnect", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet).EnableReconnect = value;
            }
        }
        
        /// <summary>
        /// The int is forwarded unchanged; the meaning of each value is defined by the control, not
        /// by this class.
        /// </summary>
        public virtual int VideoRenderer {
            get {
                return this.Ocx("VideoRenderer", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet).VideoRenderer;
            }
            set {
                this.Ocx("VideoRenderer", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet).VideoRenderer = value;
            }
        }
        
        public virtual int H264VideoDecodingMode {
            get {
                return this.Ocx("H264VideoDecodingMode", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet).H264VideoDecodingMode;
            }
            set {
                this.Ocx("H264VideoDecodingMode", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet).H264VideoDecodingMode = value;
            }
        }
        
        public virtual int MPEG4VideoDecodingMode {
            get {
                return this.Ocx("MPEG4VideoDecodingMode", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet).MPEG4VideoDecodingMode;
            }
            set {
                this.Ocx("MPEG4VideoDecodingMode", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet).MPEG4VideoDecodingMode = value;
            }
        }
        
        public virtual bool SynchronizeUsingRTCP {
            get {
                return this.Ocx("SynchronizeUsingRTCP", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet).SynchronizeUsingRTCP;
            }
            set {
                this.Ocx("SynchronizeUsingRTCP", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet).SynchronizeUsingRTCP = value;
            }
        }
        
        /// <summary>
        /// The two delay properties are independent ints, each forwarded without conversion or
        /// limits.
        /// </summary>
        public virtual int H264RTPDelay {
            get {
                return this.Ocx("H264RTPDelay", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet).H264RTPDelay;
            }
            set {
                this.Ocx("H264RTPDelay", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet).H264RTPDelay = value;
            }
        }
        
        public virtual int H265RTPDelay {
            get {
                return this.Ocx("H265RTPDelay", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet).H265RTPDelay;
            }
            set {
                this.Ocx("H265RTPDelay", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet).H265RTPDelay = value;
            }
        }
        
        /// <summary>
        /// The wrapper neither validates nor normalizes the string; a null or empty value reaches
        /// the control exactly as given.
        /// </summary>
        public virtual string MediaURL {
            get {
                return this.Ocx("MediaURL", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet).MediaURL;
            }
            set {
                this.Ocx("MediaURL", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet).MediaURL = value;
            }
        }
        
        /// <summary>
        /// Like the others, this throws InvalidActiveXStateException from Ocx when read or written
        /// before the interface is attached.
        /// </summary>
        public virtual bool FullScreen {
            get {
                return this.Ocx("FullScreen", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet).FullScreen;
            }
            set {
                this.Ocx("FullScreen", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet).FullScreen = value;
            }
        }
        
        /// <summary>
        /// Raised only by RaiseOnOnError, which the multicaster calls when the control reports an
        /// error through its callback.
        /// </summary>
        public event _IRenvoLixEvents_OnErrorEventHandler OnError;
        
        /// <summary>
        /// Uses plain System.EventHandler because the matching callback carries no data.
        /// </summary>
        public event System.EventHandler OnNewImage;
        
        /// <summary>
        /// The new modifier hides the inherited Control member of the same name. Only the
        /// multicaster's callback raises this event, so subscribing to Control's own Click does not
        /// receive these callbacks.
        /// </summary>
        public new event _IRenvoLixEvents_OnClickEventHandler OnClick;
        
        public new event _IRenvoLixEvents_OnDoubleClickEventHandler OnDoubleClick;
        
        public new event _IRenvoLixEvents_OnMouseDownEventHandler OnMouseDown;
        
        public new event _IRenvoLixEvents_OnMouseUpEventHandler OnMouseUp;
        
        public new event _IRenvoLixEvents_OnMouseMoveEventHandler OnMouseMove;
        
        /// <summary>
        /// Raised with both the new and the old value, so a handler can react to a particular
        /// transition without tracking state itself.
        /// </summary>
        public event _IRenvoLixEvents_OnStatusChangeEventHandler OnStatusChange;
        
        public event _IRenvoLixEvents_OnJoyDownEventHandler OnJoyDown;
        
        public event _IRenvoLixEvents_OnJoyUpEventHandler OnJoyUp;
        
        public new event _IRenvoLixEvents_OnMouseWheelEventHandler OnMouseWheel;
        
        public event _IRenvoLixEvents_OnUserWindowChangedEventHandler OnUserWindowChanged;
        
        public event _IRenvoLixEvents_OnUserObjectChangedEventHandler OnUserObjectChanged;
        
        /// <summary>
        /// Handlers may set e.handled to true; after they all return, the multicaster hands that
        /// value back to the control.
        /// </summary>
        public new event _IRenvoLixEvents_OnKeyDownEventHandler OnKeyDown;
        
        public new event _IRenvoLixEvents_OnKeyUpEventHandler OnKeyUp;
        
        public event _IRenvoLixEvents_OnNewVideoSizeEventHandler OnNewVideoSize;
        
        public event _IRenvoLixEvents_OnEndOfStreamEventHandler OnEndOfStream;
        
        public event _IRenvoLixEvents_OnStreamInfoEventHandler OnStreamInfo;
        
        /// <summary>
        /// Forwarded as a MethodInvoke through Ocx, so calling it before the control is attached
        /// throws instead of doing nothing.
        /// </summary>
        public virtual void Play() {
            this.Ocx("Play", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke).Play();
        }
        
        /// <summary>
        /// Same path as Play: checked by Ocx, then called directly on the control's interface.
        /// </summary>
        public virtual void Stop() {
            this.Ocx("Stop", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke).Stop();
        }
        
        /// <summary>
        /// Single gate for all forwarded members. Returning the field rather than calling GetOcx
        /// each time means a failed AttachInterfaces keeps every member throwing until the
        /// interface is set.
        /// </summary>
        private LansaLio.IRenvoLix Ocx(string memberName, System.Windows.Forms.AxHost.ActiveXInvokeKind kind) {
            // The kind and member name go into the exception so the caller can see which property
            // get, property set or method was attempted while the control was not ready.
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException(memberName, kind);
            }
            return this.ocx;
        }
        
        /// <summary>
        /// Connects the event sink. It reads ocx, so it can only succeed once AttachInterfaces has
        /// stored the interface.
        /// </summary>
        protected override void CreateSink() {
            try {
                // The multicaster must exist before the cookie is built, because it is the sink
                // object the connection point receives.
                this.eventMulticaster = new AxRenvoLixEventMulticaster(this);
                // Typing the cookie to _IRenvoLixEvents picks that connection point on the
                // control. Any exception is discarded by the catch below, leaving cookie as it was
                // and no events reaching handlers.
                this.cookie = new System.Windows.Forms.AxHost.ConnectionPointCookie(this.ocx, this.eventMulticaster, typeof(LansaLio._IRenvoLixEvents));
            }
            catch (System.Exception ) {
            }
        }
        
        /// <summary>
        /// Undoes CreateSink. If cookie was never assigned, the call fails and the exception is
        /// discarded, so detaching without a prior connection has no visible effect.
        /// </summary>
        protected override void DetachSink() {
            try {
                this.cookie.Disconnect();
            }
            catch (System.Exception ) {
            }
        }
        
        /// <summary>
        /// Obtains the control's interface from AxHost. If the object does not implement IRenvoLix,
        /// the cast throws, the exception is discarded and ocx stays null, so later members throw
        /// from Ocx.
        /// </summary>
        protected override void AttachInterfaces() {
            try {
                this.ocx = ((LansaLio.IRenvoLix)(this.GetOcx()));
            }
            catch (System.Exception ) {
            }
        }
        
        /// <summary>
        /// Every Raise method follows this pattern: with no subscribers the callback is dropped;
        /// otherwise handlers run in subscription order on the calling thread. An exception from
        /// one handler stops the rest and propagates out of the multicaster method.
        /// </summary>
        internal void RaiseOnOnError(object sender, _IRenvoLixEvents_OnErrorEvent e) {
            if ((this.OnError != null)) {
                this.OnError(sender, e);
            }
        }
        
        /// <summary>
        /// Called by the multicaster's argument-free callback; e is a fresh EventArgs with no data.
        /// </summary>
        internal void RaiseOnOnNewImage(object sender, System.EventArgs e) {
            if ((this.OnNewImage != null)) {
                this.OnNewImage(sender, e);
            }
        }
        
        /// <summary>
        /// The payload is passed by reference, so changes one handler makes to its fields are seen
        /// by handlers subscribed after it.
        /// </summary>
        internal void RaiseOnOnClick(object sender, _IRenvoLixEvents_OnClickEvent e) {
            if ((this.OnClick != null)) {
                this.OnClick(sender, e);
            }
        }
        
        internal void RaiseOnOnDoubleClick(object sender, _IRenvoLixEvents_OnDoubleClickEvent e) {
            if ((this.OnDoubleClick != null)) {
                this.OnDoubleClick(sender, e);
            }
        }
        
        internal void RaiseOnOnMouseDown(object sender, _IRenvoLixEvents_OnMouseDownEvent e) {
            if ((this.OnMouseDown != null)) {
                this.OnMouseDown(sender, e);
            }
        }
        
        internal void RaiseOnOnMouseUp(object sender, _IRenvoLixEvents_OnMouseUpEvent e) {
            if ((this.OnMouseUp != null)) {
                this.OnMouseUp(sender, e);
            }
        }
        
        internal void RaiseOnOnMouseMove(object sender, _IRenvoLixEvents_OnMouseMoveEvent e) {
            if ((this.OnMouseMove != null)) {
                this.OnMouseMove(sender, e);
            }
        }
        
        /// <summary>
        /// Both status values come straight from the callback; this method does not compare them or
        /// filter repeats.
        /// </summary>
        internal void RaiseOnOnStatusChange(object sender, _IRenvoLixEvents_OnStatusChangeEvent e) {
            if ((this.OnStatusChange != null)) {
                this.OnStatusChange(sender, e);
            }
        }
        
        internal void RaiseOnOnJoyDown(object sender, _IRenvoLixEvents_OnJoyDownEvent e) {
            if ((this.OnJoyDown != null)) {
                this.OnJoyDown(sender, e);
            }
        }
        
        internal void RaiseOnOnJoyUp(object sender, _IRenvoLixEvents_OnJoyUpEvent e) {
            if ((this.OnJoyUp != null)) {
                this.OnJoyUp(sender, e);
            }
        }
        
        internal void RaiseOnOnMouseWheel(object sender, _IRenvoLixEvents_OnMouseWheelEvent e) {
            if ((this.OnMouseWheel != null)) {
                this.OnMouseWheel(sender, e);
            }
        }
        
        internal void RaiseOnOnUserWindowChanged(object sender, _IRenvoLixEvents_OnUserWindowChangedEvent e) {
            if ((this.OnUserWindowChanged != null)) {
                this.OnUserWindowChanged(sender, e);
            }
        }
        
        internal void RaiseOnOnUserObjectChanged(object sender, _IRenvoLixEvents_OnUserObjectChangedEvent e) {
            if ((this.OnUserObjectChanged != null)) {
                this.OnUserObjectChanged(sender, e);
            }
        }
        
        /// <summary>
        /// Handlers communicate back by setting e.handled. The multicaster reads that field after
        /// this method returns, so the value left by the last handler to write it wins.
        /// </summary>
        internal void RaiseOnOnKeyDown(object sender, _IRenvoLixEvents_OnKeyDownEvent e) {
            if ((this.OnKeyDown != null)) {
                this.OnKeyDown(sender, e);
            }
        }
        
        /// <summary>
        /// Same contract as key down: e.handled is read back by the caller once this returns.
        /// </summary>
        internal void RaiseOnOnKeyUp(object sender, _IRenvoLixEvents_OnKeyUpEvent e) {
            if ((this.OnKeyUp != null)) {
                this.OnKeyUp(sender, e);
            }
        }
        
        /// <summary>
        /// Width and height are forwarded without checks, so zero or negative values reach handlers
        /// as received.
        /// </summary>
        internal void RaiseOnOnNewVideoSize(object sender, _IRenvoLixEvents_OnNewVideoSizeEvent e) {
            if ((this.OnNewVideoSize != null)) {
                this.OnNewVideoSize(sender, e);
            }
        }
        
        internal void RaiseOnOnEndOfStream(object sender, _IRenvoLixEvents_OnEndOfStreamEvent e) {
            if ((this.OnEndOfStream != null)) {
                this.OnEndOfStream(sender, e);
            }
        }
        
        /// <summary>
        /// The three long values arrive unchanged in the payload; this method does no arithmetic on
        /// them.
        /// </summary>
        internal void RaiseOnOnStreamInfo(object sender, _IRenvoLixEvents_OnStreamInfoEvent e) {
            if ((this.OnStreamInfo != null)) {
                this.OnStreamInfo(sender, e);
            }
        }
    }
    
    /// <summary>
    /// The payload classes below only hold data. Their public fields are set straight from the
    /// callback arguments, with no range, null or consistency checks. Each callback builds a new
    /// instance, so a handler that keeps a reference never sees it changed by a later event. A
    /// handler can, though, change the fields for other handlers of the same event.
    /// </summary>
    public class _IRenvoLixEvents_OnErrorEvent {
        
        /// <summary>
        /// Copied unchanged from the callback; no meaning is attached to particular codes in this
        /// class.
        /// </summary>
        public int theErrorCode;
        
        /// <summary>
        /// Passed through unchanged, so it may be null or empty.
        /// </summary>
        public string theErrorInfo;

        /// <summary>
        /// The argument order matches the callback's, so the multicaster can pass its parameters
        /// straight through.
        /// </summary>
        public _IRenvoLixEvents_OnErrorEvent(int theErrorCode, string theErrorInfo) {
            this.theErrorCode = theErrorCode;
            this.theErrorInfo = theErrorInfo;
        }
    }
    
    /// <summary>
    /// Carries only a position, unlike the double-click payload, which also has button and shift
    /// state.
    /// </summary>
    public class _IRenvoLixEvents_OnClickEvent {
        
        public int x;
        
        public int y;

        public _IRenvoLixEvents_OnClickEvent(int x, int y) {
            this.x = x;
            this.y = y;
        }
    }
    
    /// <summary>
    /// Same four-int shape as the mouse-down, mouse-up and mouse-move payloads, in the same order:
    /// button, shift state, then the two coordinates.
    /// </summary>
    public class _IRenvoLixEvents_OnDoubleClickEvent {
        
        public int nButton;
        
        public int nShiftState;
        
        public int fX;
        
        public int fY;

        /// <summary>
        /// The constructor arguments follow the callback order, so swapping fX and fY here would
        /// silently swap the coordinates handlers see.
        /// </summary>
        public _IRenvoLixEvents_OnDoubleClickEvent(int nButton, int nShiftState, int fX, int fY) {
            this.nButton = nButton;
            this.nShiftState = nShiftState;
            this.fX = fX;
            this.fY = fY;
        }
    }
    
    /// <summary>
    /// Holds exactly the four ints the mouse-down callback passes, copied unchanged.
    /// </summary>
    public class _IRenvoLixEvents_OnMouseDownEvent {
        
        public int nButton;
        
        public int nShiftState;
        
        public int fX;
        
        public int fY;

        public _IRenvoLixEvents_OnMouseDownEvent(int nButton, int nShiftState, int fX, int fY) {
            this.nButton = nButton;
            this.nShiftState = nShiftState;
            this.fX = fX;
            this.fY = fY;
        }
    }
    
    public class _IRenvoLixEvents_OnMouseUpEvent {
        
        public int nButton;
        
        public int nShiftState;
        
        public int fX;
        
        public int fY;

        public _IRenvoLixEvents_OnMouseUpEvent(int nButton, int nShiftState, int fX, int fY) {
            this.nButton = nButton;
            this.nShiftState = nShiftState;
            this.fX = fX;
            this.fY = fY;
        }
    }
    
    /// <summary>
    /// Mouse-move callbacks build a new instance each time, so a handler that keeps earlier
    /// payloads sees a separate object per move.
    /// </summary>
    public class _IRenvoLixEvents_OnMouseMoveEvent {
        
        public int nButton;
        
        public int nShiftState;
        
        public int fX;
        
        public int fY;

        public _IRenvoLixEvents_OnMouseMoveEvent(int nButton, int nShiftState, int fX, int fY) {
            this.nButton = nButton;
            this.nShiftState = nShiftState;
            this.fX = fX;
            this.fY = fY;
        }
    }
    
    /// <summary>
    /// The constructor takes the new status first and the old second, matching the callback;
    /// reversing them would make every transition appear backwards.
    /// </summary>
    public class _IRenvoLixEvents_OnStatusChangeEvent {
        
        public int theNewStatus;
        
        public int theOldStatus;

        /// <summary>
        /// Both parameters are plain ints stored as given, so equal values are passed on too.
        /// </summary>
        public _IRenvoLixEvents_OnStatusChangeEvent(int theNewStatus, int theOldStatus) {
            this.theNewStatus = theNewStatus;
            this.theOldStatus = theOldStatus;
        }
    }
    
    /// <summary>
    /// Holds only the button; the joystick payloads carry no position or shift state.
    /// </summary>
    public class _IRenvoLixEvents_OnJoyDownEvent {
        
        public int nButton;

        public _IRenvoLixEvents_OnJoyDownEvent(int nButton) {
            this.nButton = nButton;
        }
    }
    
    /// <summary>
    /// Mirrors the joy-down payload exactly, with a single button value.
    /// </summary>
    public class _IRenvoLixEvents_OnJoyUpEvent {
        
        public int nButton;

        public _IRenvoLixEvents_OnJoyUpEvent(int nButton) {
            this.nButton = nButton;
        }
    }
    
    /// <summary>
    /// Unlike the other pointer payloads, shift state comes first here and there is no button,
    /// followed by the signed delta and the position.
    /// </summary>
    public class _IRenvoLixEvents_OnMouseWheelEvent {
        
        public int nShiftState;
        
        /// <summary>
        /// Signed and copied as received, so its sign and size are whatever the control sent.
        /// </summary>
        public int delta;
        
        public int fX;
        
        public int fY;

        public _IRenvoLixEvents_OnMouseWheelEvent(int nShiftState, int delta, int fX, int fY) {
            this.nShiftState = nShiftState;
            this.delta = delta;
            this.fX = fX;
            this.fY = fY;
        }
    }
    
    /// <summary>
    /// Seven values describe one window change; all are copied as given by the callback.
    /// </summary>
    public class _IRenvoLixEvents_OnUserWindowChangedEvent {
        
        /// <summary>
        /// short here while theID in the object payload is int. The types follow the callback
        /// signature, so they cannot be widened on this side alone.
        /// </summary>
        public short theID;
        
        public int theXPos;
        
        public int theYPos;
        
        public int theWidth;
        
        public int theHeight;
        
        public int theState;
        
        /// <summary>
        /// Copied from the callback as a plain bool; this class attaches no behaviour to it.
        /// </summary>
        public bool isForced;

        /// <summary>
        /// Takes theID as short, matching the callback parameter, so the multicaster passes it
        /// without any cast.
        /// </summary>
        public _IRenvoLixEvents_OnUserWindowChangedEvent(short theID, int theXPos, int theYPos, int theWidth, int theHeight, int theState, bool isForced) {
            this.theID = theID;
            this.theXPos = theXPos;
            this.theYPos = theYPos;
            this.theWidth = theWidth;
            this.theHeight = theHeight;
            this.theState = theState;
            this.isForced = isForced;
        }
    }
    
    /// <summary>
    /// Nine values describe one object change, including two strings and two colour ints, all
    /// copied unchanged.
    /// </summary>
    public class _IRenvoLixEvents_OnUserObjectChangedEvent {
        
        public int theID;
        
        public int theType;
        
        /// <summary>
        /// Neither string is checked; null passes through to handlers as it came.
        /// </summary>
        public string theData;
        
        public string theName;
        
        /// <summary>
        /// The colour values are plain ints; no conversion to a drawing colour type is done here.
        /// </summary>
        public int theColor1;
        
        public int theColor2;
        
        public int theFlags;
        
        public int theState;
        
        public bool isForced;

        /// <summary>
        /// Nine positional arguments in the callback's order; the two strings and the two colour
        /// ints sit next to each other, so a swap here would compile without error.
        /// </summary>
        public _IRenvoLixEvents_OnUserObjectChangedEvent(int theID, int theType, string theData, string theName, int theColor1, int theColor2, int theFlags, int theState, bool isForced) {
            this.theID = theID;
            this.theType = theType;
            this.theData = theData;
            this.theName = theName;
            this.theColor1 = theColor1;
            this.theColor2 = theColor2;
            this.theFlags = theFlags;
            this.theState = theState;
            this.isForced = isForced;
        }
    }
    
    /// <summary>
    /// Besides the copied key data, this payload carries the handled flag that handlers write and
    /// the multicaster returns.
    /// </summary>
    public class _IRenvoLixEvents_OnKeyDownEvent {
        
        /// <summary>
        /// uint because the key callback delivers it as uint. Casting to int in a handler turns
        /// values above int.MaxValue negative.
        /// </summary>
        public uint keyCode;
        
        /// <summary>
        /// Copied as received; no bits of it are interpreted on this side.
        /// </summary>
        public int flags;
        
        /// <summary>
        /// Left false by the constructor. A handler sets it to true to mark the key as consumed,
        /// and the multicaster passes the final value back to the caller.
        /// </summary>
        public bool handled;

        /// <summary>
        /// handled is not a constructor argument, so every key event starts as not handled.
        /// </summary>
        public _IRenvoLixEvents_OnKeyDownEvent(uint keyCode, int flags) {
            this.keyCode = keyCode;
            this.flags = flags;
        }
    }
    
    /// <summary>
    /// Same layout as the key-down payload: uint key code, int flags, and a handled flag that
    /// starts false.
    /// </summary>
    public class _IRenvoLixEvents_OnKeyUpEvent {
        
        public uint keyCode;
        
        public int flags;
        
        /// <summary>
        /// Same rule as the key-down payload: starts false, and only a handler changes it.
        /// </summary>
        public bool handled;

        /// <summary>
        /// Like the key-down constructor, it sets only the two arguments and leaves handled at its
        /// default.
        /// </summary>
        public _IRenvoLixEvents_OnKeyUpEvent(uint keyCode, int flags) {
            this.keyCode = keyCode;
            this.flags = flags;
        }
    }
    
    /// <summary>
    /// Holds the size reported by the callback, copied without checks.
    /// </summary>
    public class _IRenvoLixEvents_OnNewVideoSizeEvent {
        
        public int theWidth;
        
        public int theHeight;

        public _IRenvoLixEvents_OnNewVideoSizeEvent(int theWidth, int theHeight) {
            this.theWidth = theWidth;
            this.theHeight = theHeight;
        }
    }
    
    /// <summary>
    /// A single int passed through from the callback unchanged.
    /// </summary>
    public class _IRenvoLixEvents_OnEndOfStreamEvent {
        
        public int theFlags;

        public _IRenvoLixEvents_OnEndOfStreamEvent(int theFlags) {
            this.theFlags = theFlags;
        }
    }
    
    /// <summary>
    /// All three fields are long, matching the callback's parameters.
    /// </summary>
    public class _IRenvoLixEvents_OnStreamInfoEvent {
        
        /// <summary>
        /// The three values are copied as received, with no unit conversion.
        /// </summary>
        public long theTimestamp;
        
        public long theHoldTime;
        
        public long theRenderMargin;

        /// <summary>
        /// Stores the three values in the order the callback delivers them.
        /// </summary>
        public _IRenvoLixEvents_OnStreamInfoEvent(long theTimestamp, long theHoldTime, long theRenderMargin) {
            this.theTimestamp = theTimestamp;
            this.theHoldTime = theHoldTime;
            this.theRenderMargin = theRenderMargin;
        }
    }

    /// <summary>
    /// With ClassInterfaceType.None, COM sees only the interfaces this class implements, here the
    /// event sink _IRenvoLixEvents, and no generated class interface. Each method's name
    /// and parameter types must keep matching that interface, or the class stops compiling as its
    /// implementation.
    /// </summary>
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public class AxRenvoLixEventMulticaster : _IRenvoLixEvents {
        
        /// <summary>
        /// Never null-checked. Built with null, the first callback fails with a
        /// NullReferenceException instead of reaching any handler.
        /// </summary>
        private AxRenvoLix parent;
        
        /// <summary>
        /// One multicaster serves one hosting control and forwards every callback to it.
        /// </summary>
        public AxRenvoLixEventMulticaster(AxRenvoLix parent) {
            // Stored once and used by every callback as both the target of the Raise call and the
            // sender handlers see.
            this.parent = parent;
        }
        
        /// <summary>
        /// Each callback here follows the same steps: wrap the arguments in a new payload object,
        /// then raise the matching event on parent with parent as sender. Handlers therefore see
        /// the hosting control, not this sink, as sender. The methods are virtual, so a subclass
        /// can override them to filter or change input before it is raised.
        /// </summary>
        public virtual void OnError(int theErrorCode, string theErrorInfo) {
            // The new payload object is created before raising, so handlers always receive a
            // non-null e even when theErrorInfo is null.
            _IRenvoLixEvents_OnErrorEvent e = new _IRenvoLixEvents_OnErrorEvent(theErrorCode, theErrorInfo);
            parent.RaiseOnOnError(parent, e);
        }
        
        public virtual void OnNewImage() {
            // This callback has no arguments, so handlers get a plain EventArgs with no data.
            System.EventArgs e = new System.EventArgs();
            parent.RaiseOnOnNewImage(parent, e);
        }
        
        /// <summary>
        /// Builds a two-value payload and raises it on the host; with no subscribers the host drops
        /// it.
        /// </summary>
        public virtual void OnClick(int x, int y) {
            _IRenvoLixEvents_OnClickEvent e = new _IRenvoLixEvents_OnClickEvent(x, y);
            parent.RaiseOnOnClick(parent, e);
        }
        
        /// <summary>
        /// The four callback parameters go into the payload in the same order and are raised on the
        /// host.
        /// </summary>
        public virtual void OnDoubleClick(int nButton, int nShiftState, int fX, int fY) {
            _IRenvoLixEvents_OnDoubleClickEvent e = new _IRenvoLixEvents_OnDoubleClickEvent(nButton, nShiftState, fX, fY);
            parent.RaiseOnOnDoubleClick(parent, e);
        }
        
        public virtual void OnMouseDown(int nButton, int nShiftState, int fX, int fY) {
            _IRenvoLixEvents_OnMouseDownEvent e = new _IRenvoLixEvents_OnMouseDownEvent(nButton, nShiftState, fX, fY);
            parent.RaiseOnOnMouseDown(parent, e);
        }
        
        public virtual void OnMouseUp(int nButton, int nShiftState, int fX, int fY) {
            _IRenvoLixEvents_OnMouseUpEvent e = new _IRenvoLixEvents_OnMouseUpEvent(nButton, nShiftState, fX, fY);
            parent.RaiseOnOnMouseUp(parent, e);
        }
        
        public virtual void OnMouseMove(int nButton, int nShiftState, int fX, int fY) {
            _IRenvoLixEvents_OnMouseMoveEvent e = new _IRenvoLixEvents_OnMouseMoveEvent(nButton, nShiftState, fX, fY);
            parent.RaiseOnOnMouseMove(parent, e);
        }
        
        public virtual void OnStatusChange(int theNewStatus, int theOldStatus) {
            _IRenvoLixEvents_OnStatusChangeEvent e = new _IRenvoLixEvents_OnStatusChangeEvent(theNewStatus, theOldStatus);
            parent.RaiseOnOnStatusChange(parent, e);
        }
        
        public virtual void OnJoyDown(int nButton) {
            _IRenvoLixEvents_OnJoyDownEvent e = new _IRenvoLixEvents_OnJoyDownEvent(nButton);
            parent.RaiseOnOnJoyDown(parent, e);
        }
        
        public virtual void OnJoyUp(int nButton) {
            _IRenvoLixEvents_OnJoyUpEvent e = new _IRenvoLixEvents_OnJoyUpEvent(nButton);
            parent.RaiseOnOnJoyUp(parent, e);
        }
        
        public virtual void OnMouseWheel(int nShiftState, int delta, int fX, int fY) {
            _IRenvoLixEvents_OnMouseWheelEvent e = new _IRenvoLixEvents_OnMouseWheelEvent(nShiftState, delta, fX, fY);
            parent.RaiseOnOnMouseWheel(parent, e);
        }
        
        /// <summary>
        /// theID arrives as short and is stored as short, so it needs no conversion on the way to
        /// handlers.
        /// </summary>
        public virtual void OnUserWindowChanged(short theID, int theXPos, int theYPos, int theWidth, int theHeight, int theState, bool isForced) {
            _IRenvoLixEvents_OnUserWindowChangedEvent e = new _IRenvoLixEvents_OnUserWindowChangedEvent(theID, theXPos, theYPos, theWidth, theHeight, theState, isForced);
            parent.RaiseOnOnUserWindowChanged(parent, e);
        }
        
        /// <summary>
        /// All nine callback values go into one payload; the strings are not copied or trimmed.
        /// </summary>
        public virtual void OnUserObjectChanged(int theID, int theType, string theData, string theName, int theColor1, int theColor2, int theFlags, int theState, bool isForced) {
            _IRenvoLixEvents_OnUserObjectChangedEvent e = new _IRenvoLixEvents_OnUserObjectChangedEvent(theID, theType, theData, theName, theColor1, theColor2, theFlags, theState, isForced);
            parent.RaiseOnOnUserObjectChanged(parent, e);
        }
        
        /// <summary>
        /// The only callbacks that send a value back: the ref parameter tells the caller whether
        /// the host consumed the key.
        /// </summary>
        public virtual void OnKeyDown(uint keyCode, int flags, ref bool handled) {
            // With no subscribers the raise does nothing and handled is set to false. If a handler
            // throws, the assignment below is skipped and the ref value stays as the caller passed
            // it.
            _IRenvoLixEvents_OnKeyDownEvent e = new _IRenvoLixEvents_OnKeyDownEvent(keyCode, flags);
            parent.RaiseOnOnKeyDown(parent, e);
            // Read only after every handler has run. Moved above the raise call, it would always
            // return the constructor default of false. If several handlers set the flag, the last
            // write is the one returned.
            handled = e.handled;
        }
        
        /// <summary>
        /// Same steps as OnKeyDown: raise first, then return whatever handled holds.
        /// </summary>
        public virtual void OnKeyUp(uint keyCode, int flags, ref bool handled) {
            // Same outcome as key down: with no subscribers the control gets false back.
            _IRenvoLixEvents_OnKeyUpEvent e = new _IRenvoLixEvents_OnKeyUpEvent(keyCode, flags);
            parent.RaiseOnOnKeyUp(parent, e);
            handled = e.handled;
        }
        
        /// <summary>
        /// Forwarded unchanged; the host does no resizing itself in this path.
        /// </summary>
        public virtual void OnNewVideoSize(int theWidth, int theHeight) {
            _IRenvoLixEvents_OnNewVideoSizeEvent e = new _IRenvoLixEvents_OnNewVideoSizeEvent(theWidth, theHeight);
            parent.RaiseOnOnNewVideoSize(parent, e);
        }
        
        /// <summary>
        /// Wraps the single flags value and raises it on the host.
        /// </summary>
        public virtual void OnEndOfStream(int theFlags) {
            _IRenvoLixEvents_OnEndOfStreamEvent e = new _IRenvoLixEvents_OnEndOfStreamEvent(theFlags);
            parent.RaiseOnOnEndOfStream(parent, e);
        }
        
        /// <summary>
        /// Passes the three long values through one payload to the host's stream info event.
        /// </summary>
        public virtual void OnStreamInfo(long theTimestamp, long theHoldTime, long theRenderMargin) {
            _IRenvoLixEvents_OnStreamInfoEvent e = new _IRenvoLixEvents_OnStreamInfoEvent(theTimestamp, theHoldTime, theRenderMargin);
            parent.RaiseOnOnStreamInfo(parent, e);
        }
    }

    /// <summary>
    /// Handler types for the payloads above. The multicaster always passes the hosting control as
    /// sender and a new payload each time.
    /// </summary>
    public delegate void _IRenvoLixEvents_OnClickEventHandler(object sender, _IRenvoLixEvents_OnClickEvent e);
    
    /// <summary>
    /// Handler type for double clicks; e carries button, shift state and position.
    /// </summary>
    public delegate void _IRenvoLixEvents_OnDoubleClickEventHandler(object sender, _IRenvoLixEvents_OnDoubleClickEvent e);
    
    public delegate void _IRenvoLixEvents_OnEndOfStreamEventHandler(object sender, _IRenvoLixEvents_OnEndOfStreamEvent e);
    
    public delegate void _IRenvoLixEvents_OnErrorEventHandler(object sender, _IRenvoLixEvents_OnErrorEvent e);
    
    public delegate void _IRenvoLixEvents_OnJoyDownEventHandler(object sender, _IRenvoLixEvents_OnJoyDownEvent e);
    
    public delegate void _IRenvoLixEvents_OnJoyUpEventHandler(object sender, _IRenvoLixEvents_OnJoyUpEvent e);
    
    /// <summary>
    /// Handlers of this type may set e.handled, which is the only payload field read back after
    /// raising.
    /// </summary>
    public delegate void _IRenvoLixEvents_OnKeyDownEventHandler(object sender, _IRenvoLixEvents_OnKeyDownEvent e);
    
    public delegate void _IRenvoLixEvents_OnKeyUpEventHandler(object sender, _IRenvoLixEvents_OnKeyUpEvent e);
    
    public delegate void _IRenvoLixEvents_OnMouseDownEventHandler(object sender, _IRenvoLixEvents_OnMouseDownEvent e);
    
    public delegate void _IRenvoLixEvents_OnMouseMoveEventHandler(object sender, _IRenvoLixEvents_OnMouseMoveEvent e);
    
    public delegate void _IRenvoLixEvents_OnMouseUpEventHandler(object sender, _IRenvoLixEvents_OnMouseUpEvent e);
    
    /// <summary>
    /// Handler type for wheel events; e.delta is the signed value the control reported.
    /// </summary>
    public delegate void _IRenvoLixEvents_OnMouseWheelEventHandler(object sender, _IRenvoLixEvents_OnMouseWheelEvent e);
    
    public delegate void _IRenvoLixEvents_OnNewVideoSizeEventHandler(object sender, _IRenvoLixEvents_OnNewVideoSizeEvent e);
    
    public delegate void _IRenvoLixEvents_OnStatusChangeEventHandler(object sender, _IRenvoLixEvents_OnStatusChangeEvent e);
    
    public delegate void _IRenvoLixEvents_OnStreamInfoEventHandler(object sender, _IRenvoLixEvents_OnStreamInfoEvent e);
    
    /// <summary>
    /// Handler type for object changes; e.theData and e.theName may be null.
    /// </summary>
    public delegate void _IRenvoLixEvents_OnUserObjectChangedEventHandler(object sender, _IRenvoLixEvents_OnUserObjectChangedEvent e);
    
    /// <summary>
    /// Handler type for window changes; e.theID is short, unlike the int theID of the object
    /// payload.
    /// </summary>
    public delegate void _IRenvoLixEvents_OnUserWindowChangedEventHandler(object sender, _IRenvoLixEvents_OnUserWindowChangedEvent e);
}
