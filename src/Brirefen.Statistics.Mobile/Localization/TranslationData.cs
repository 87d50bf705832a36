using System;
using System.ComponentModel;
using System.Linq;
using Brirefen.Statistics.Core.Contract.Required;


namespace Brirefen.Statistics.Mobile.Localization
{
    /// <summary>
    /// Data container object to enable dynamic localization.
    /// </summary>
    public class TranslationData : INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// The translation key
        /// </summary>
        private readonly string key;

        /// <summary>
        /// The localizer instance.
        /// </summary>
        private readonly ILocalizer localizer;

        /// <summary>
        /// The translation action.
        /// </summary>
        private readonly Func<string, string> translateAction;

        /// <summary>
        /// Initializes a new instance of the <see cref="TranslationData" /> class.
        /// </summary>
        /// <param name="key">The translation key.</param>
        /// <param name="localizer">The localizer.</param>
        /// <param name="translateAction">The translate action.</param>
        public TranslationData(string key, ILocalizer localizer, Func<string, string> translateAction)
        {
            this.key = key;
            this.localizer = localizer;
            this.translateAction = translateAction;

            // This subscription keeps the instance reachable from the localizer until Dispose
            // removes it; undisposed instances keep receiving culture change notifications.
            this.localizer.CultureInfoChangedEvent += this.OnLocaleChanged;
        }

        /// <summary>
        /// Called when [locale changed].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs" /> instance containing the event data.</param>
        private void OnLocaleChanged(object sender, EventArgs e)
        {
            // Only announces that Value changed; the new text is produced on the next Value read,
            // when translateAction runs again.
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Value"));
        }

        ~TranslationData()
        {
            // Passes false, so the subscription is left alone; while subscribed, the localizer's
            // event keeps this object alive, so the finalizer runs only once the localizer is
            // unreachable too.
            Dispose(false);
        }
        /// <summary>
        /// Performs application defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // The subscription is already removed, so the finalizer has nothing left to do.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing">
        /// True, when called from Dispose and unmanaged and managed resources can be 
        /// disposed. False, when called from Finalizer and only unmanaged resources can be disposed.
        /// </param>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.localizer.CultureInfoChangedEvent -= this.OnLocaleChanged;
            }
        }

        /// <summary>
        /// Gets the value.
        /// </summary>
        public object Value
        {
            get
            {
                // Nothing is cached; every read, including each binding refresh, calls
                // translateAction with the key.
                return this.translateAction.Invoke(this.key);
            }
        }

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
    }
}
