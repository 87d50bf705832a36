/*
 * Counts taps on the login label and, at the third tap, asks the page's view model to open the
 * developer view, then resets the count.
 */
namespace Brirefen.Statistics.Mobile.Views
{
    using System;

    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    using ViewModels;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginPage
    {
        private readonly LoginPageViewModel vm;
        private int clickCount;

        public LoginPage()
        {
            InitializeComponent();

            var registerLabelTapGesture = new TapGestureRecognizer();
            registerLabelTapGesture.Tapped += TapGestureRecognizerOnTapped;
            LoginLabel.GestureRecognizers.Add(registerLabelTapGesture);

            // Read after InitializeComponent so a BindingContext set by the XAML is present; any
            // other type throws on the cast.
            this.vm = (LoginPageViewModel)this.BindingContext;
        }

        private async void TapGestureRecognizerOnTapped(object sender, EventArgs eventArgs)
        {
            this.clickCount++;

            // Taps one and two only add to the count.
            if (this.clickCount != 3)
            {
                return;
            }

            await this.vm.NavigateToDeveloperViewAsync().ConfigureAwait(false);
            // Taps made while navigation is awaited push the count past three and trigger nothing;
            // the count returns to zero only after navigation finishes.
            this.clickCount = 0;
        }
    }
}
