/*
 * Exposes a one-slot SemaphoreSlim as an awaitable lock, so only one holder runs at a time; each
 * awaited WaitAsync needs exactly one Release.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Brirefen.Statistics.Helpers
{
    public sealed class AsyncLock : IDisposable
    {
        private readonly SemaphoreSlim semaphore = new SemaphoreSlim(1, 1);

        public Task WaitAsync()
        {
            return semaphore.WaitAsync();
        }

        public void Release()
        {
            semaphore.Release();
        }

        public void Dispose()
        {
            semaphore.Dispose();
        }
    }
}
