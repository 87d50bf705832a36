/*
 * Declares read-only device details: maker, model, operating system and version, simulator and
 * tablet flags, screen height and width as ints, idiom and runtime platform. It also declares a
 * call that opens a Uri.
 */
using System;

namespace Brirefen.Statistics.Mobile.Wrappers
{
    public interface IDevice
    {
        string Manufacturer { get; }

        string Model { get; }

        string OperatingSystem { get; }

        string OperatingSystemVersion { get; }

        bool IsSimulator { get; }

        bool IsTablet { get; }

        int ScreenHeight { get; }

        int ScreenWidth { get; }

        string Idiom { get; }

        string RuntimePlatform { get; }

        void OpenUri(Uri uri);
    }
}
