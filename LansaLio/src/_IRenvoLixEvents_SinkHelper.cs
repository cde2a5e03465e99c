namespace LansaLio
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// COM sink whose methods the viewer calls for each event; every method forwards to its
    /// delegate field, and while that field is null the event is dropped with no effect.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FHidden)]
    public sealed class _IRenvoLixEvents_SinkHelper : _IRenvoLixEvents
    {
        /// <summary>
        /// The delegate fields are public so the owning event wrapper can attach and detach
        /// handlers directly. Each field holds at most one delegate value, which may be a multicast
        /// chain.
        /// </summary>
        public _IRenvoLixEvents_OnErrorEventHandler m_OnErrorDelegate;

        public _IRenvoLixEvents_OnNewImageEventHandler m_OnNewImageDelegate;

        public _IRenvoLixEvents_OnClickEventHandler m_OnClickDelegate;

        public _IRenvoLixEvents_OnDoubleClickEventHandler m_OnDoubleClickDelegate;

        public _IRenvoLixEvents_OnMouseDownEventHandler m_OnMouseDownDelegate;

        public _IRenvoLixEvents_OnMouseUpEventHandler m_OnMouseUpDelegate;

        public _IRenvoLixEvents_OnMouseMoveEventHandler m_OnMouseMoveDelegate;

        public _IRenvoLixEvents_OnStatusChangeEventHandler m_OnStatusChangeDelegate;

        public _IRenvoLixEvents_OnJoyDownEventHandler m_OnJoyDownDelegate;

        public _IRenvoLixEvents_OnJoyUpEventHandler m_OnJoyUpDelegate;

        public _IRenvoLixEvents_OnMouseWheelEventHandler m_OnMouseWheelDelegate;

        public _IRenvoLixEvents_OnUserWindowChangedEventHandler m_OnUserWindowChangedDelegate;

        public _IRenvoLixEvents_OnUserObjectChangedEventHandler m_OnUserObjectChangedDelegate;

        public _IRenvoLixEvents_OnKeyDownEventHandler m_OnKeyDownDelegate;

        public _IRenvoLixEvents_OnKeyUpEventHandler m_OnKeyUpDelegate;

        public _IRenvoLixEvents_OnNewVideoSizeEventHandler m_OnNewVideoSizeDelegate;

        public _IRenvoLixEvents_OnEndOfStreamEventHandler m_OnEndOfStreamDelegate;

        public _IRenvoLixEvents_OnStreamInfoEventHandler m_OnStreamInfoDelegate;

        /// <summary>
        /// Starts at 0 and is never set in this class; code outside it stores the connection cookie
        /// here so that it can later detach the sink.
        /// </summary>
        public int m_dwCookie;

        /// <summary>
        /// Internal, so only code in this assembly creates sinks; each one starts with no handlers
        /// and cookie 0.
        /// </summary>
        internal _IRenvoLixEvents_SinkHelper()
        {
            this.m_dwCookie = 0;
            this.m_OnErrorDelegate = null;
            this.m_OnNewImageDelegate = null;
            this.m_OnClickDelegate = null;
            this.m_OnDoubleClickDelegate = null;
            this.m_OnMouseDownDelegate = null;
            this.m_OnMouseUpDelegate = null;
            this.m_OnMouseMoveDelegate = null;
            this.m_OnStatusChangeDelegate = null;
            this.m_OnJoyDownDelegate = null;
            this.m_OnJoyUpDelegate = null;
            this.m_OnMouseWheelDelegate = null;
            this.m_OnUserWindowChangedDelegate = null;
            this.m_OnUserObjectChangedDelegate = null;
            this.m_OnKeyDownDelegate = null;
            this.m_OnKeyUpDelegate = null;
            this.m_OnNewVideoSizeDelegate = null;
            this.m_OnEndOfStreamDelegate = null;
            this.m_OnStreamInfoDelegate = null;
        }

        public void OnError(int eventCode, string eventMessage)
        {
            // Each handler call runs in full on the thread that raised the event, and an exception
            // thrown by a handler passes back out of this method to that caller.
            if (this.m_OnErrorDelegate != null)
            {
                this.m_OnErrorDelegate(eventCode, eventMessage);
            }
        }

        public void OnNewImage()
        {
            if (this.m_OnNewImageDelegate != null)
            {
                this.m_OnNewImageDelegate();
            }
        }

        public void OnClick(int WindowNumber, int windowlessObject)
        {
            if (this.m_OnClickDelegate != null)
            {
                this.m_OnClickDelegate(WindowNumber, windowlessObject);
            }
        }

        public void OnDoubleClick(int WindowNumber, int xPos, int yPos, int windowlessObject)
        {
            if (this.m_OnDoubleClickDelegate != null)
            {
                this.m_OnDoubleClickDelegate(WindowNumber, xPos, yPos, windowlessObject);
            }
        }

        public void OnMouseDown(int WindowNumber, int xPos, int yPos, int buttonpressed)
        {
            if (this.m_OnMouseDownDelegate != null)
            {
                this.m_OnMouseDownDelegate(WindowNumber, xPos, yPos, buttonpressed);
            }
        }

        public void OnMouseUp(int WindowNumber, int xPos, int yPos, int button)
        {
            if (this.m_OnMouseUpDelegate != null)
            {
                this.m_OnMouseUpDelegate(WindowNumber, xPos, yPos, button);
            }
        }

        public void OnMouseMove(int WindowNumber, int xPos, int yPos, int button)
        {
            if (this.m_OnMouseMoveDelegate != null)
            {
                this.m_OnMouseMoveDelegate(WindowNumber, xPos, yPos, button);
            }
        }

        public void OnStatusChange(int oldStatus, int newStatus)
        {
            if (this.m_OnStatusChangeDelegate != null)
            {
                this.m_OnStatusChangeDelegate(oldStatus, newStatus);
            }
        }

        public void OnJoyDown(int buttonpressed)
        {
            if (this.m_OnJoyDownDelegate != null)
            {
                this.m_OnJoyDownDelegate(buttonpressed);
            }
        }

        public void OnJoyUp(int buttonpressed)
        {
            if (this.m_OnJoyUpDelegate != null)
            {
                this.m_OnJoyUpDelegate(buttonpressed);
            }
        }

        public void OnMouseWheel(int wheelDelta, int xPos, int yPos, int buttonpressed)
        {
            if (this.m_OnMouseWheelDelegate != null)
            {
                this.m_OnMouseWheelDelegate(wheelDelta, xPos, yPos, buttonpressed);
            }
        }

        /// <summary>
        /// The arguments, including increasing as a short, pass to the handler unchanged.
        /// </summary>
        public void OnUserWindowChanged(short increasing, int windowNo, int x, int y, int width, int height, bool videoEnabled)
        {
            if (this.m_OnUserWindowChangedDelegate != null)
            {
                this.m_OnUserWindowChangedDelegate(increasing, windowNo, x, y, width, height, videoEnabled);
            }
        }

        public void OnUserObjectChanged(int type, int id, string desc, string address, int x, int y, int width, int height, bool visible)
        {
            if (this.m_OnUserObjectChangedDelegate != null)
            {
                this.m_OnUserObjectChangedDelegate(type, id, desc, address, x, y, width, height, visible);
            }
        }

        public void OnKeyDown(uint keycode, int modifiers, ref bool block)
        {
            if (this.m_OnKeyDownDelegate != null)
            {
                // The handler's out value is written back through ref, so a handler that sets
                // block to true reports the key press as blocked to the caller. With no handler
                // attached, block keeps whatever value the caller passed in.
                this.m_OnKeyDownDelegate(keycode, modifiers, out block);
            }
        }

        public void OnKeyUp(uint keycode, int modifiers, ref bool block)
        {
            if (this.m_OnKeyUpDelegate != null)
            {
                // As in OnKeyDown, block returns to the caller the handler's out value, and stays
                // unchanged if no handler is attached.
                this.m_OnKeyUpDelegate(keycode, modifiers, out block);
            }
        }

        public void OnNewVideoSize(int width, int height)
        {
            if (this.m_OnNewVideoSizeDelegate != null)
            {
                this.m_OnNewVideoSizeDelegate(width, height);
            }
        }

        public void OnEndOfStream(int ContainerNumber)
        {
            if (this.m_OnEndOfStreamDelegate != null)
            {
                this.m_OnEndOfStreamDelegate(ContainerNumber);
            }
        }

        /// <summary>
        /// The three long values pass to the handler unchanged, with no conversion or range check.
        /// </summary>
        public void OnStreamInfo(long ChannelMask, long PhysicalBytesPerSec, long LogicalBytesPerSec)
        {
            if (this.m_OnStreamInfoDelegate != null)
            {
                this.m_OnStreamInfoDelegate(ChannelMask, PhysicalBytesPerSec, LogicalBytesPerSec);
            }
        }
    }
}
