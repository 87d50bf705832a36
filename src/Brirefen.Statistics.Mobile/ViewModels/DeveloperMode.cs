using System;
using Prism.Mvvm;

namespace Brirefen.Statistics.Mobile.ViewModels
{
    /// <summary>
    /// The hidden switch of the settings page: tapping the app version a few times unlocks the developer entry.
    /// </summary>
    public class DeveloperMode : BindableBase
    {
        private const int TapsToUnlock = 3;

        private int taps;
        private bool unlocked;

        public DeveloperMode()
        {
            UnlockCommand = new AsyncCommand(() => OnTapped());
        }

        public event EventHandler UnlockedEvent;

        public IAsyncCommand UnlockCommand { get; }

        public bool Unlocked
        {
            get => unlocked;
            private set => SetProperty(ref unlocked, value);
        }

        private void OnTapped()
        {
            // Taps are only counted while locked. With TapsToUnlock = 3, taps 1 and 2 return, and
            // the third unlocks and raises UnlockedEvent. Later taps do nothing, so the event
            // fires at most once.
            if (Unlocked || ++taps < TapsToUnlock)
            {
                return;
            }

            Unlocked = true;
            UnlockedEvent?.Invoke(this, EventArgs.Empty);
        }
    }
}
