using System;
using System.Runtime.CompilerServices;
using System.Threading;
using Brirefen.Statistics.Core.Contract.Required;
using Brirefen.Statistics.Core.Contract.Providers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brirefen.Statistics.Mobile.Localization
{
    /// <inheritdoc />
    /// <summary>
    /// Dynamic translation extension, which uses ILocalizer with Text as key parameter to provide the translated text.
    /// </summary>
    [ContentProperty(nameof(Text))]
    public partial class DynamicTranslateExtension : BindableObject, IMarkupExtension<BindingBase>
    {
        /// <summary>
        /// The localizer lazy instance
        /// </summary>
        private static Lazy<ILocalizer> localizer;

        /// <summary>
        /// The translation provider lazy instance
        /// </summary>
        private static Lazy<ITranslationProvider> translationProvider;

        /// <summary>
        /// Initialize lazy loading localizer instance by function which returns an instance of ILocalizer and translationProvider instance by
        /// function which returns ITranslationProvider.
        /// </summary>
        /// <param name="localizerFunction">The resolve function for localizer instance.</param>
        /// <param name="translationProviderFunction">The resolve function for translation provider instance.</param>
        public static void Init(Func<ILocalizer> localizerFunction, Func<ITranslationProvider> translationProviderFunction)
        {
            // PublicationOnly lets several threads run a resolve function at once and keeps the
            // first result, so the functions must tolerate being called more than once. Calling
            // Init again replaces both instances.
            localizer = new Lazy<ILocalizer>(localizerFunction, LazyThreadSafetyMode.PublicationOnly);
            translationProvider = new Lazy<ITranslationProvider>(translationProviderFunction, LazyThreadSafetyMode.PublicationOnly);
        }

        /// <summary>
        /// Gets or sets the key text.
        /// </summary>
        public string Text { get; set; }

        /// <summary>
        /// When implemented by a class, returns an object set as the source of the binding.
        /// </summary>
        /// <param name="serviceProvider">An object that can provide services for the markup extension.</param>
        /// <returns>
        /// The object to assign as the value of the XAML attribute or element that contains this markup extension.
        /// </returns>
        object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider)
        {
            // The non-generic interface member forwards to the typed ProvideValue, so XAML
            // receives the same binding either way.
            return this.ProvideValue(serviceProvider);
        }
    }
}
