/*
 * Implements IDevice by reading device details from Xamarin.Forms Device and from the
 * Xamarin.Essentials DeviceInfo and DeviceDisplay classes. Values are read fresh on each property
 * access.
 */
using System;

using Brirefen.Statistics.Mobile.Helpers;

using Xamarin.Forms;

namespace Brirefen.Statistics.Mobile.Wrappers
{
    public class DeviceWrapper : IDevice
    {
        public string Idiom => Device.Idiom.ToString();

        public string RuntimePlatform
        {
            get
            {
                try
                {
                    // Returns null only when Forms has not been initialized, which is detected by
                    // an exact ordinal match on the exception message; any other
                    // InvalidOperationException is rethrown.
                    return Device.RuntimePlatform;
                }
                catch (InvalidOperationException e)
                {
                    if (string.Equals(
                        e.Message,
                        "You MUST call Xamarin.Forms.Init(); prior to using it.",
                        StringComparison.Ordinal))
                    {
                        return null;
                    }

                    throw;
                }
            }
        }

        public string Manufacturer => Xamarin.Essentials.DeviceInfo.Manufacturer;

        public string Model => Xamarin.Essentials.DeviceInfo.Model;

        public string OperatingSystem => Xamarin.Essentials.DeviceInfo.Platform.ToString();

        public string OperatingSystemVersion => Xamarin.Essentials.DeviceInfo.VersionString;

        /// <summary>
        /// Every device type other than Physical counts as a simulator, including an unknown type.
        /// </summary>
        public bool IsSimulator => Xamarin.Essentials.DeviceInfo.DeviceType != Xamarin.Essentials.DeviceType.Physical;

        public bool IsTablet => Xamarin.Essentials.DeviceInfo.Idiom.Equals(Xamarin.Essentials.DeviceIdiom.Tablet);

        /// <summary>
        /// The display height is a double and the cast truncates it, so 1079.6 becomes 1079.
        /// </summary>
        public int ScreenHeight => (int)Xamarin.Essentials.DeviceDisplay.MainDisplayInfo.Height;

        public int ScreenWidth => (int)Xamarin.Essentials.DeviceDisplay.MainDisplayInfo.Width;

        public void OpenUri(Uri uri)
        {
            // Opening the URI is wrapped in a delegate and handed to ThreadHelper.InvokeOnUiThread
            // instead of being called directly.
            ThreadHelper.InvokeOnUiThread(() => Xamarin.Forms.Device.OpenUri(uri));
        }
    }
}
