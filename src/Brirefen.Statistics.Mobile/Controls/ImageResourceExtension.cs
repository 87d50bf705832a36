/*
 * Turns an embedded-resource name into an ImageSource for XAML, caching each result by name in a
 * static concurrent dictionary shared by all instances so repeated references reuse one source; a
 * null name gives null.
 */
using System;
using System.Reflection;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Collections.Concurrent;
using Xamarin.Essentials;
using Brirefen.Statistics.Mobile.Extensions;
using FFImageLoading.Svg.Forms;

namespace Brirefen.Statistics.Mobile.Controls
{
    [ContentProperty("Source")]
    public class ImageResourceExtension : IMarkupExtension
    {
        public String Source { get; set; }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            String key = Source;
            if (key == null)
            {
                return null;
            }

            ImageSource result;

            if (ImageSourceCache.TryGetValue(key, out result))
            {
                return result;
            }

            try
            {
                // Names containing this namespace are resolved against this type's assembly, and
                // other names use the single-argument overload.
                if (key.Contains("Brirefen.Statistics.Mobile.Resources"))
                {
                    Type currentType = typeof(ImageResourceExtension);
                    result = ImageSource.FromResource(key, currentType);
                }
                else
                {
                    result = ImageSource.FromResource(key);
                }

                // TryAdd keeps the existing entry if another thread cached the same key first, but
                // this call still returns its own result.
                _ = ImageSourceCache.TryAdd(key, result);

                return result;
            }
            catch (Exception e)
            {
                // Only a TargetException, matched by its full type name, is turned into a null
                // result, and any other exception propagates.
                if (String.Equals(e.GetType().FullName, "System.Reflection.TargetException", StringComparison.Ordinal))
                {
                    return null;
                }

                throw;
            }
        }

        static readonly ConcurrentDictionary<string, ImageSource> ImageSourceCache = new ConcurrentDictionary<string, ImageSource>();
    }
}
