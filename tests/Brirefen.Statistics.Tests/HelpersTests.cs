/*
 * Unit tests for three helpers: argument guards that throw naming the bad parameter, an async lock
 * that admits one holder until it is released, and the logging module wired into a Unity
 * container. In the logging test, a warning written through a logger is read back from the log
 * file and then cleared.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Brirefen.Statistics.Helpers;
using Brirefen.Statistics.Logging;
using Brirefen.Statistics.Logging.Contract;
using Brirefen.Statistics.Logging.Contract.Required;
using Prism.Unity;
using Unity;
using Xunit;

namespace Brirefen.Statistics.Tests
{
    public class HelpersTests
    {
        [Fact]
        public void GuardRefusesNullAndEmpty()
        {
            // Assert.Throws returns the thrown exception, so its ParamName can be compared with
            // the name given to the guard.
            Assert.Equal("a", Assert.Throws<ArgumentNullException>(() => Guard.ArgumentNotNull(null, "a")).ParamName);
            Assert.Equal("b", Assert.Throws<ArgumentException>(() => Guard.ArgumentNotNullOrEmpty(string.Empty, "b")).ParamName);
            // A non-empty string must pass, because xUnit fails the test on any exception.
            Guard.ArgumentNotNullOrEmpty("x", "c");
        }

        [Fact]
        public async Task AsyncLockLetsOneHolderInAtATime()
        {
            var asyncLock = new AsyncLock();
            await asyncLock.WaitAsync();
            var second = asyncLock.WaitAsync();
            // The 50 ms pause gives the second waiter time to finish if it could. Finding it still
            // pending shows the first holder blocks it until Release.
            await Task.Delay(50);
            Assert.False(second.IsCompleted);
            asyncLock.Release();
            await second;
        }

        [Fact]
        public async Task LoggedMessageIsReadAndCleared()
        {
            var registry = new UnityContainerExtension();
            registry.RegisterInstance<ILogDirectoryProvider>(new LogDirectory());
            new LoggingModule().RegisterServices(registry);

            registry.Resolve<ILoggerFactory>().CreateLogger(GetType()).Warning("disk almost full");
            var reader = registry.Resolve<ILogFileReader>();

            Assert.Contains("disk almost full", await reader.ReadLogFileAsync());
            await reader.ClearLogFileAsync();
            Assert.DoesNotContain("disk almost full", await reader.ReadLogFileAsync());
        }

        private class LogDirectory : ILogDirectoryProvider
        {
            /// <summary>
            /// Each instance points at a folder under the temp path named by a new GUID, so every
            /// test run logs into its own directory.
            /// </summary>
            private readonly string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));

            public string GetLogDirectoryPath() => path;
        }
    }
}
