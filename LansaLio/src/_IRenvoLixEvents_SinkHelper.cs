/*
 * Receives the notifications declared by _IRenvoLixEvents and hands each one to a matching
 * delegate field. The internal constructor limits creation to this assembly and starts every
 * delegate as null and m_dwCookie as 0. Callers then assign delegates to the public m_On fields.
 * When a notification arrives, its method checks only its own field and, if a delegate is set,
 * calls it with the same arguments in the same order, so an unassigned field makes that
 * notification do nothing. The two key methods also send a handled flag back to the caller through
 * ref.
 */
namespace LansaLio
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// ClassInterfaceType.None exposes no generated class interface to COM, so callers reach the
    /// object only through the interfaces it implements, and FHidden marks the type as hidden in
    /// the type library.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FHidden)]
    public sealed class _IRenvoLixEvents_SinkHelper : _IRenvoLixEvents
    {
        /// <summary>
        /// Each m_On field serves exactly one notification method. Null means nothing is attached,
        /// and a combined delegate calls every target it holds, in order.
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
        /// No method in this class reads it, and only the constructor writes it; it is public so
        /// code outside the class can store and read a value here.
        /// </summary>
        public int m_dwCookie;

        /// <summary>
        /// The explicit nulls and zero match the values the runtime would assign anyway, so a new
        /// sink forwards nothing until a delegate is assigned.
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

        public void OnError(int theErrorCode, string theErrorInfo)
        {
            // Invoking a null delegate would throw NullReferenceException, so this check turns an
            // error notification with no handler into a silent no-op; every other method follows
            // the same pattern.
            if (this.m_OnErrorDelegate != null)
            {
                this.m_OnErrorDelegate(theErrorCode, theErrorInfo);
            }
        }

        public void OnNewImage()
        {
            if (this.m_OnNewImageDelegate != null)
            {
                this.m_OnNewImageDelegate();
            }
        }

        public void OnClick(int x, int y)
        {
            if (this.m_OnClickDelegate != null)
            {
                this.m_OnClickDelegate(x, y);
            }
        }

        /// <summary>
        /// The four int arguments are passed straight through with no conversion or scaling, as in
        /// OnMouseDown, OnMouseUp and OnMouseMove.
        /// </summary>
        public void OnDoubleClick(int nButton, int nShiftState, int fX, int fY)
        {
            if (this.m_OnDoubleClickDelegate != null)
            {
                this.m_OnDoubleClickDelegate(nButton, nShiftState, fX, fY);
            }
        }

        public void OnMouseDown(int nButton, int nShiftState, int fX, int fY)
        {
            if (this.m_OnMouseDownDelegate != null)
            {
                this.m_OnMouseDownDelegate(nButton, nShiftState, fX, fY);
            }
        }

        public void OnMouseUp(int nButton, int nShiftState, int fX, int fY)
        {
            if (this.m_OnMouseUpDelegate != null)
            {
                this.m_OnMouseUpDelegate(nButton, nShiftState, fX, fY);
            }
        }

        public void OnMouseMove(int nButton, int nShiftState, int fX, int fY)
        {
            if (this.m_OnMouseMoveDelegate != null)
            {
                this.m_OnMouseMoveDelegate(nButton, nShiftState, fX, fY);
            }
        }

        public void OnStatusChange(int theNewStatus, int theOldStatus)
        {
            if (this.m_OnStatusChangeDelegate != null)
            {
                this.m_OnStatusChangeDelegate(theNewStatus, theOldStatus);
            }
        }

        public void OnJoyDown(int nButton)
        {
            if (this.m_OnJoyDownDelegate != null)
            {
                this.m_OnJoyDownDelegate(nButton);
            }
        }

        public void OnJoyUp(int nButton)
        {
            if (this.m_OnJoyUpDelegate != null)
            {
                this.m_OnJoyUpDelegate(nButton);
            }
        }

        /// <summary>
        /// Unlike the other pointer methods, the first two arguments are nShiftState and delta
        /// rather than nButton and nShiftState. They are forwarded in that order, so a handler must
        /// match it.
        /// </summary>
        public void OnMouseWheel(int nShiftState, int delta, int fX, int fY)
        {
            if (this.m_OnMouseWheelDelegate != null)
            {
                this.m_OnMouseWheelDelegate(nShiftState, delta, fX, fY);
            }
        }

        /// <summary>
        /// The arguments, including theID as a short, pass to the handler unchanged.
        /// </summary>
        public void OnUserWindowChanged(short theID, int theXPos, int theYPos, int theWidth, int theHeight, int theState, bool isForced)
        {
            if (this.m_OnUserWindowChangedDelegate != null)
            {
                this.m_OnUserWindowChangedDelegate(theID, theXPos, theYPos, theWidth, theHeight, theState, isForced);
            }
        }

        /// <summary>
        /// Both string arguments reach the handler exactly as received, without any check for null
        /// or empty text.
        /// </summary>
        public void OnUserObjectChanged(int theID, int theType, string theData, string theName, int theColor1, int theColor2, int theFlags, int theState, bool isForced)
        {
            if (this.m_OnUserObjectChangedDelegate != null)
            {
                this.m_OnUserObjectChangedDelegate(theID, theType, theData, theName, theColor1, theColor2, theFlags, theState, isForced);
            }
        }

        /// <summary>
        /// Because the delegate's parameter is out, every handler must assign handled before
        /// returning. A handler therefore cannot keep the caller's value just by leaving the flag
        /// alone.
        /// </summary>
        public void OnKeyDown(uint keyCode, int flags, ref bool handled)
        {
            if (this.m_OnKeyDownDelegate != null)
            {
                // The handler's out value is written back through ref, so a handler that sets
                // handled to true reports the key press as blocked to the caller. With no handler
                // attached, handled keeps whatever value the caller passed in.
                this.m_OnKeyDownDelegate(keyCode, flags, out handled);
            }
        }

        public void OnKeyUp(uint keyCode, int flags, ref bool handled)
        {
            if (this.m_OnKeyUpDelegate != null)
            {
                // As in OnKeyDown, handled returns to the caller the handler's out value, and stays
                // unchanged if no handler is attached.
                this.m_OnKeyUpDelegate(keyCode, flags, out handled);
            }
        }

        public void OnNewVideoSize(int theWidth, int theHeight)
        {
            if (this.m_OnNewVideoSizeDelegate != null)
            {
                this.m_OnNewVideoSizeDelegate(theWidth, theHeight);
            }
        }

        /// <summary>
        /// theFlags is forwarded as a plain int, and this class gives no meaning to any of its
        /// bits.
        /// </summary>
        public void OnEndOfStream(int theFlags)
        {
            if (this.m_OnEndOfStreamDelegate != null)
            {
                this.m_OnEndOfStreamDelegate(theFlags);
            }
        }

        /// <summary>
        /// The three 64-bit values pass through unchanged, so their units are whatever the caller
        /// used.
        /// </summary>
        public void OnStreamInfo(long theTimestamp, long theHoldTime, long theRenderMargin)
        {
            if (this.m_OnStreamInfoDelegate != null)
            {
                this.m_OnStreamInfoDelegate(theTimestamp, theHoldTime, theRenderMargin);
            }
        }
    }
}
