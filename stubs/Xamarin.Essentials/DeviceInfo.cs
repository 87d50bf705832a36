// Stand-in for Xamarin.Essentials' DeviceInfo and DeviceDisplay (no registry serves Xamarin.Essentials):
// describes this machine, a physical phone-sized device with no real display.
using System;
using System.Runtime.InteropServices;

namespace Xamarin.Essentials
{
    public enum DeviceType
    {
        Unknown,
        Physical,
        Virtual
    }

    public readonly struct DeviceIdiom : IEquatable<DeviceIdiom>
    {
        private readonly string name;

        private DeviceIdiom(string name)
        {
            this.name = name;
        }

        public static DeviceIdiom Phone { get; } = new DeviceIdiom(nameof(Phone));

        public static DeviceIdiom Tablet { get; } = new DeviceIdiom(nameof(Tablet));

        public bool Equals(DeviceIdiom other) => string.Equals(name, other.name, StringComparison.Ordinal);

        public override bool Equals(object obj) => obj is DeviceIdiom other && Equals(other);

        public override int GetHashCode() => name?.GetHashCode() ?? 0;

        public override string ToString() => name;
    }

    public readonly struct DevicePlatform
    {
        private readonly string name;

        public DevicePlatform(string name)
        {
            this.name = name;
        }

        public override string ToString() => name;
    }

    public static class DeviceInfo
    {
        /// <summary>
        /// Fixed here; Xamarin.Essentials reads the device's manufacturer.
        /// </summary>
        public static string Manufacturer => "Unknown";

        public static string Model => Environment.MachineName;

        public static string VersionString => Environment.OSVersion.VersionString;

        public static DevicePlatform Platform => new DevicePlatform(RuntimeInformation.OSDescription);

        /// <summary>
        /// Always Physical, whereas Xamarin.Essentials reports Virtual on an emulator.
        /// </summary>
        public static DeviceType DeviceType => DeviceType.Physical;

        public static DeviceIdiom Idiom => DeviceIdiom.Phone;
    }

    public readonly struct DisplayInfo
    {
        public DisplayInfo(double width, double height)
        {
            Width = width;
            Height = height;
        }

        public double Width { get; }

        public double Height { get; }
    }

    public static class DeviceDisplay
    {
        /// <summary>
        /// A fixed 1080 by 1920 with no density, orientation or rotation; Xamarin.Essentials
        /// measures the real screen.
        /// </summary>
        public static DisplayInfo MainDisplayInfo => new DisplayInfo(1080, 1920);
    }
}
