/*
 * Resolves a XAML markup value by handing its Source string to an icon service held in a static
 * field, so one service set once serves every use.
 */
using System;
using Brirefen.Statistics.Mobile.Extensions;
using Brirefen.Statistics.Mobile.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brirefen.Statistics.Mobile.Controls
{
    [ContentProperty("Source")]
    public class IconServiceImageExtension : IMarkupExtension
    {
        private static IIconService iconService;

        public static void Init(IIconService service)
        {
            iconService = service;
        }

        public string Source { get; set; }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            // Init must run before any XAML using this extension is loaded, or loading fails here.
            if (iconService == null)
            {
                throw new ArgumentException(nameof(iconService));
            }

            return Source == null ? null : iconService.GetIcon(Source);
        }
    }
}
