/*
 * Serves the viewer's COM events as .NET events through the connection-point protocol. Each add
 * accessor gives Add a lambda that writes the handler into one delegate field of a fresh sink
 * helper; Add then advises that sink on the connection point, which it looks up on first use. Each
 * remove accessor gives Remove a lambda that reads the same field back, so a handler is matched
 * only among sinks of its own event. Add, Remove and Dispose share the sink list and connection
 * point, and each runs under a lock on this object.
 */
namespace LansaLio
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.InteropServices.ComTypes;

    /// <summary>
    /// Serves _IRenvoLixEvents_Event on a viewer object. Every handler added gets a sink helper of
    /// its own, advised on the viewer's connection point for _IRenvoLixEvents; removing the handler
    /// unadvises that sink, and Dispose unadvises them all.
    /// </summary>
    internal sealed class _IRenvoLixEvents_EventProvider : _IRenvoLixEvents_Event, IDisposable
    {
        /// <summary>
        /// The viewer object as cast in the constructor; it is asked for the connection point only
        /// once.
        /// </summary>
        private readonly IConnectionPointContainer m_ConnectionPointContainer;

        /// <summary>
        /// Looked up when the first handler is added.
        /// </summary>
        private IConnectionPoint m_ConnectionPoint;

        /// <summary>
        /// Holds one entry per handler added and not yet removed. The same handler added twice gets
        /// two sinks, and the viewer then calls it twice per event until a removal takes one sink
        /// away.
        /// </summary>
        private readonly List<_IRenvoLixEvents_SinkHelper> m_aEventSinkHelpers = new List<_IRenvoLixEvents_SinkHelper>();

        public _IRenvoLixEvents_EventProvider(object A_1)
        {
            // An object without IConnectionPointContainer fails this cast with
            // InvalidCastException. A null A_1 passes it, and the first Add then fails on the null
            // container.
            this.m_ConnectionPointContainer = (IConnectionPointContainer)A_1;
        }

        /// <summary>
        /// All eighteen events follow this pair of accessors and differ only in the sink field they
        /// touch.
        /// </summary>
        public event _IRenvoLixEvents_OnErrorEventHandler OnError
        {
            add { this.Add(sink => sink.m_OnErrorDelegate = value); }
            remove { this.Remove(sink => sink.m_OnErrorDelegate, value); }
        }

        public event _IRenvoLixEvents_OnNewImageEventHandler OnNewImage
        {
            add { this.Add(sink => sink.m_OnNewImageDelegate = value); }
            remove { this.Remove(sink => sink.m_OnNewImageDelegate, value); }
        }

        public event _IRenvoLixEvents_OnClickEventHandler OnClick
        {
            add { this.Add(sink => sink.m_OnClickDelegate = value); }
            remove { this.Remove(sink => sink.m_OnClickDelegate, value); }
        }

        public event _IRenvoLixEvents_OnDoubleClickEventHandler OnDoubleClick
        {
            add { this.Add(sink => sink.m_OnDoubleClickDelegate = value); }
            remove { this.Remove(sink => sink.m_OnDoubleClickDelegate, value); }
        }

        public event _IRenvoLixEvents_OnMouseDownEventHandler OnMouseDown
        {
            add { this.Add(sink => sink.m_OnMouseDownDelegate = value); }
            remove { this.Remove(sink => sink.m_OnMouseDownDelegate, value); }
        }

        public event _IRenvoLixEvents_OnMouseUpEventHandler OnMouseUp
        {
            add { this.Add(sink => sink.m_OnMouseUpDelegate = value); }
            remove { this.Remove(sink => sink.m_OnMouseUpDelegate, value); }
        }

        public event _IRenvoLixEvents_OnMouseMoveEventHandler OnMouseMove
        {
            add { this.Add(sink => sink.m_OnMouseMoveDelegate = value); }
            remove { this.Remove(sink => sink.m_OnMouseMoveDelegate, value); }
        }

        public event _IRenvoLixEvents_OnStatusChangeEventHandler OnStatusChange
        {
            add { this.Add(sink => sink.m_OnStatusChangeDelegate = value); }
            remove { this.Remove(sink => sink.m_OnStatusChangeDelegate, value); }
        }

        public event _IRenvoLixEvents_OnJoyDownEventHandler OnJoyDown
        {
            add { this.Add(sink => sink.m_OnJoyDownDelegate = value); }
            remove { this.Remove(sink => sink.m_OnJoyDownDelegate, value); }
        }

        public event _IRenvoLixEvents_OnJoyUpEventHandler OnJoyUp
        {
            add { this.Add(sink => sink.m_OnJoyUpDelegate = value); }
            remove { this.Remove(sink => sink.m_OnJoyUpDelegate, value); }
        }

        public event _IRenvoLixEvents_OnMouseWheelEventHandler OnMouseWheel
        {
            add { this.Add(sink => sink.m_OnMouseWheelDelegate = value); }
            remove { this.Remove(sink => sink.m_OnMouseWheelDelegate, value); }
        }

        public event _IRenvoLixEvents_OnUserWindowChangedEventHandler OnUserWindowChanged
        {
            add { this.Add(sink => sink.m_OnUserWindowChangedDelegate = value); }
            remove { this.Remove(sink => sink.m_OnUserWindowChangedDelegate, value); }
        }

        public event _IRenvoLixEvents_OnUserObjectChangedEventHandler OnUserObjectChanged
        {
            add { this.Add(sink => sink.m_OnUserObjectChangedDelegate = value); }
            remove { this.Remove(sink => sink.m_OnUserObjectChangedDelegate, value); }
        }

        public event _IRenvoLixEvents_OnKeyDownEventHandler OnKeyDown
        {
            add { this.Add(sink => sink.m_OnKeyDownDelegate = value); }
            remove { this.Remove(sink => sink.m_OnKeyDownDelegate, value); }
        }

        public event _IRenvoLixEvents_OnKeyUpEventHandler OnKeyUp
        {
            add { this.Add(sink => sink.m_OnKeyUpDelegate = value); }
            remove { this.Remove(sink => sink.m_OnKeyUpDelegate, value); }
        }

        public event _IRenvoLixEvents_OnNewVideoSizeEventHandler OnNewVideoSize
        {
            add { this.Add(sink => sink.m_OnNewVideoSizeDelegate = value); }
            remove { this.Remove(sink => sink.m_OnNewVideoSizeDelegate, value); }
        }

        public event _IRenvoLixEvents_OnEndOfStreamEventHandler OnEndOfStream
        {
            add { this.Add(sink => sink.m_OnEndOfStreamDelegate = value); }
            remove { this.Remove(sink => sink.m_OnEndOfStreamDelegate, value); }
        }

        public event _IRenvoLixEvents_OnStreamInfoEventHandler OnStreamInfo
        {
            add { this.Add(sink => sink.m_OnStreamInfoDelegate = value); }
            remove { this.Remove(sink => sink.m_OnStreamInfoDelegate, value); }
        }

        /// <summary>
        /// Creates a sink, lets setDelegate put the handler into its field, and advises it.
        /// </summary>
        private void Add(Action<_IRenvoLixEvents_SinkHelper> setDelegate)
        {
            lock (this)
            {
                // The lookup runs once. If the viewer has no connection point for the IID, the
                // call throws before any sink is made, and the list stays unchanged.
                if (this.m_ConnectionPoint == null)
                {
                    // The IID comes from the Guid attribute on _IRenvoLixEvents, so it must equal
                    // the IID of the viewer's outgoing interface.
                    Guid iid = typeof(_IRenvoLixEvents).GUID;
                    this.m_ConnectionPointContainer.FindConnectionPoint(ref iid, out this.m_ConnectionPoint);
                }

                _IRenvoLixEvents_SinkHelper sink = new _IRenvoLixEvents_SinkHelper();
                // The handler is in place before Advise, since the viewer may call the sink as
                // soon as it is advised.
                setDelegate(sink);
                // Advise writes the cookie into the sink, and Remove and Dispose need it to
                // unadvise. A failing Advise throws before the sink joins the list.
                this.m_ConnectionPoint.Advise(sink, out sink.m_dwCookie);
                this.m_aEventSinkHelpers.Add(sink);
            }
        }

        /// <summary>
        /// Unadvises the first sink whose field, as getDelegate reads it, holds value.
        /// </summary>
        private void Remove(Func<_IRenvoLixEvents_SinkHelper, Delegate> getDelegate, Delegate value)
        {
            lock (this)
            {
                // Find returns the earliest matching sink. Delegate.Equals compares target and
                // method, so a new delegate to the same method of the same object matches. A null
                // value, or a handler never added, finds nothing, and nothing happens.
                _IRenvoLixEvents_SinkHelper sink = this.m_aEventSinkHelpers.Find(s => getDelegate(s) != null && getDelegate(s).Equals(value));

                if (sink != null)
                {
                    // A sink in the list shows that Add has set m_ConnectionPoint, so it is not
                    // null here.
                    this.m_ConnectionPoint.Unadvise(sink.m_dwCookie);
                    this.m_aEventSinkHelpers.Remove(sink);
                }
            }
        }

        public void Dispose()
        {
            lock (this)
            {
                // With no sinks the loop does not run, so Dispose before any Add never touches the
                // still-null connection point.
                foreach (_IRenvoLixEvents_SinkHelper sink in this.m_aEventSinkHelpers)
                {
                    this.m_ConnectionPoint.Unadvise(sink.m_dwCookie);
                }

                // The list is cleared after the loop, because removing entries inside the foreach
                // would throw. The connection point is kept, so a later Add advises on it again.
                this.m_aEventSinkHelpers.Clear();
            }
        }
    }
}
