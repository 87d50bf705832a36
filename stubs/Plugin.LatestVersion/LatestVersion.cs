// Stand-in for Xam.Plugin.LatestVersion (no registry serves it): the installed version is the version of the app
// assembly (Brirefen.Statistics.Mobile), as a store package would report it.
using System;
using System.Linq;
using Plugin.LatestVersion.Abstractions;

namespace Plugin.LatestVersion.Abstractions
{
    public interface ILatestVersion
    {
        string InstalledVersionNumber { get; }
    }
}

namespace Plugin.LatestVersion
{
    public static class CrossLatestVersion
    {
        public static ILatestVersion Current { get; } = new InstalledVersion();

        private class InstalledVersion : ILatestVersion
        {
            public string InstalledVersionNumber => AppDomain.CurrentDomain.GetAssemblies()
                .First(a => a.GetName().Name == "Brirefen.Statistics.Mobile").GetName().Version.ToString();
        }
    }
}
