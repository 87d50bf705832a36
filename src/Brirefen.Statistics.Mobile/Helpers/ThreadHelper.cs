using System;
using System.Threading;

using Xamarin.Forms;

namespace Brirefen.Statistics.Mobile.Helpers
{
    /// <summary>
    /// Invokes code to be run on UI thread.
    /// </summary>
    public static class ThreadHelper
    {
        /// <summary>
        /// Upper bound for waiting on the main thread; in the first overload, an attached debugger
        /// stretches it to one day.
        /// </summary>
        private static readonly TimeSpan Timeout = TimeSpan.FromMinutes(1);

        /// <summary>
        /// Invokes an action on the UI thread and if already on the main thread, invokes it directly.
        /// </summary>
        public static void InvokeOnUiThread(Action action)
        {
            // Any SynchronizationContext counts as the UI thread, so a worker thread that has one
            // set also runs the action inline.
            if (SynchronizationContext.Current != null)
            {
                // we are already on the UI thread
                action();
                return;
            }

            try
            {
                using (var resetEvent = new ManualResetEvent(false))
                {

                    // No Sync context, so we are not on the UI thread. Use Xamarin.Forms to update the UI.
                    Device.BeginInvokeOnMainThread(
                        () =>
                        {
                            try
                            {
                                action();
                            }
                            finally
                            {
                                // Set in finally so the waiting thread is released even when the
                                // action throws; that exception surfaces on the main thread, not
                                // to this caller.
                                resetEvent.Set();
                            }
                        });

                    // Breakpoints hit inside the action would otherwise trip the one-minute
                    // timeout while debugging.
                    var t = System.Diagnostics.Debugger.IsAttached ? TimeSpan.FromDays(1) : Timeout;

                    // If the main thread is itself blocked waiting on this thread, the action
                    // never runs and this throws once the wait expires.
                    if (!resetEvent.WaitOne(t))
                    {
                        throw new TimeoutException("Possible deadlock detected.");
                    }
                }
            }
            catch (InvalidOperationException ex)
            {
                // this could happen in tests when Forms.Init() is not called
                // Workaround to make tests work without dependency (to inject uitask runner)
                if (ex.Message.Equals("You must call Xamarin.Forms.Forms.Init(); prior to using this property.", StringComparison.OrdinalIgnoreCase))
                {
                    // When Xamarin.Forms was never initialised, the action runs on the calling
                    // thread instead; any other InvalidOperationException is rethrown.
                    action();
                }
                else
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Invokes code on the UI thread, returning value of type T.
        /// </summary>
        public static T InvokeOnUiThread<T>(Func<T> action)
        {
            // we are already on the UI thread
            if (SynchronizationContext.Current != null)
            {
                return action();
            }

            try
            {
                using (var resetEvent = new ManualResetEvent(false))
                {

                    // Written by the main-thread lambda and read only after WaitOne returns.
                    var result = default(T);

                    // No Sync context, so we are not on the UI thread. Use Xamarin.Forms to update the UI.
                    Device.BeginInvokeOnMainThread(
                        () =>
                        {
                            try
                            {
                                result = action();
                            }
                            finally
                            {
                                resetEvent.Set();
                            }
                        });
                    
                    // wait for the action to finish up to 60 seconds
                    if (!resetEvent.WaitOne(Timeout))
                    {
                        // something is wrong for sure
                        throw new TimeoutException("Possible deadlock detected.");
                    }

                    // If the action threw on the main thread, the event is still set and
                    // default(T) is returned here.
                    return result;
                }
            }
            catch (InvalidOperationException ex)
            {
                // this could happen in tests when Forms.Init() is not called (dependency not injected)
                // workaround to make tests work without dependency static dependency on Xamarin forms
                if (ex.Message.Equals("You must call Xamarin.Forms.Forms.Init(); prior to using this property.", StringComparison.OrdinalIgnoreCase))
                {
                    return action();
                }

                throw;
            }
        }
    }
}
