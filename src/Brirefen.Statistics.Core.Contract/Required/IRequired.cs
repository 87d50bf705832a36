using System;
using System.Globalization;
using System.Threading.Tasks;

namespace Brirefen.Statistics.Core.Contract.Required
{
    /// <summary>Dialogs, given by the platform side.</summary>
    public interface IUserDialogService
    {
        Task AlertAsync(string message, string title = null, string okText = null);

        Task<bool> ConfirmAsync(string message, string title = null, string okText = null, string cancelText = null);

        /// <summary>
        /// The validation is optional; with none given, any text is taken.
        /// </summary>
        Task<PromptResult> PromptAsync(string message, string title = null, string okText = null, string cancelText = null, string placeholder = null, string text = null, Func<string, bool> inputValidation = null);
    }

    /// <summary>
    /// Ok tells confirmation from cancel; Text holds the entered text.
    /// </summary>
    public class PromptResult
    {
        public PromptResult(bool ok, string text)
        {
            Ok = ok;
            Text = text;
        }

        public bool Ok { get; }

        public string Text { get; }
    }

    /// <summary>The culture of the device, given by the platform side.</summary>
    public interface ILocalizer
    {
        /// <summary>
        /// Raised with the new culture in the arguments.
        /// </summary>
        event EventHandler<CultureInfoChangedEventArgs> CultureInfoChangedEvent;

        CultureInfo GetCurrentCulture();
    }

    public class CultureInfoChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Settable, so the raiser fills it after creating the arguments.
        /// </summary>
        public CultureInfo CultureInfo { get; set; }
    }

    /// <summary>The display density (pixels per density-independent pixel), given by the platform side.</summary>
    public interface IDisplayDensityProvider
    {
        /// <summary>
        /// With a density of 2.0, 100 density-independent pixels are 200 pixels.
        /// </summary>
        double GetDisplayDensity();
    }

    /// <summary>A service the platform registers for the user settings page; the app calls none of its members.</summary>
    public interface IPlatformService
    {
    }
}
