using System;
using Xamarin.Forms;

namespace Brirefen.Statistics.Mobile.Localization
{
    public partial class DynamicTranslateExtension
    {
        /// <summary>
        /// Binds to the application translation of <see cref="Text"/>, which follows culture changes of the localizer.
        /// </summary>
        /// <param name="serviceProvider">An object that can provide services for the markup extension.</param>
        /// <returns>The binding to the translated text.</returns>
        public BindingBase ProvideValue(IServiceProvider serviceProvider)
        {
            // Text is resolved through the provider inside TranslationData, so the lookup happens
            // each time its Value is re-evaluated rather than once here.
            var translationData = new TranslationData(Text, localizer.Value, key => translationProvider.Value.GetApplicationTranslation(key));

            // The source is set explicitly, so the target element's BindingContext does not affect
            // this binding.
            return new Binding(nameof(TranslationData.Value), BindingMode.OneWay, source: translationData);
        }
    }
}
