using System.IO;
using FFImageLoading.Svg.Forms;
using Brirefen.Statistics.Core.Contract.Domain;
using Xamarin.Forms;

namespace Brirefen.Statistics.Mobile.Extensions
{
    /// <summary>
    /// Provides extensional methods for IconData {<see cref="IconData"/>} to convert an icon to Xamarin.Forms.ImageSource or SvgImageSource.
    /// </summary>
    public static class IconDataExtensions
    {
        /// <summary>
        /// Converts an icon to Xamarin.Forms.ImageSource or SvgImageSource.
        /// </summary>
        /// <param name="iconData">The icon.</param>
        /// <returns>ImageSource.</returns>
        public static ImageSource ToImageSource(this IconData iconData)
        {
            // Non-SVG data goes through the standard stream loader. Both factories open a new
            // stream over Binary on each call, so the image can be loaded more than once.
            if (iconData.IsSvg == false)
            {
                return ImageSource.FromStream(() => new MemoryStream(iconData.Binary));
            }

            return SvgImageSource.FromStream(() => new MemoryStream(iconData.Binary), 0, 0, true, null);
        }
    }
}
