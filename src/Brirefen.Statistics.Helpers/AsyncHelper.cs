/*
 * Blocks until an async delegate run on the thread pool finishes, returning its result and
 * rethrowing its exception unwrapped.
 */
using System;
using System.Threading.Tasks;

namespace Brirefen.Statistics
{
    public static class AsyncHelper
    {
        public static void RunSync(Func<Task> func)
        {
            Task.Run(func).GetAwaiter().GetResult();
        }

        public static T RunSync<T>(Func<Task<T>> func)
        {
            return Task.Run(func).GetAwaiter().GetResult();
        }
    }
}
