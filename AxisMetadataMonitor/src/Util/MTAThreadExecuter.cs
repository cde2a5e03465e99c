using System;
using System.Runtime.ExceptionServices;
using System.Threading;

namespace AxisMetadataMonitor.Util
{
    /// <summary>
    /// Runs calls to the media parser, a COM object of the multithreaded apartment, on an MTA thread.
    /// </summary>
    static class MTAThreadExecuter
    {
        /// <summary>
        /// Runs function with argument on a new MTA thread and waits for it. Its result is returned,
        /// and an exception that it throws is thrown again here with its own type.
        /// </summary>
        public static object Execute(Func<object, object> function, object argument)
        {
            object result = null;
            ExceptionDispatchInfo error = null;

            Thread thread = new Thread(() =>
            {
                try
                {
                    result = function(argument);
                }
                catch (Exception ex)
                {
                    error = ExceptionDispatchInfo.Capture(ex);
                }
            });
            thread.SetApartmentState(ApartmentState.MTA);
            thread.Start();
            thread.Join();

            if (error != null)
                error.Throw();

            return result;
        }
    }
}
