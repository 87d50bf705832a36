/*
 * A StackLayout that toggles between expanded and collapsed each time its ExpandCommand runs,
 * switching its background between two app-level colors and notifying bindings of IsExpanded.
 */
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brirefen.Statistics.Mobile.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProvisionalInfo : StackLayout
    {
        bool isExpanded;

        /// <summary>
        /// Defaults to false and binds two-way, so the control can push changes back to its binding
        /// source.
        /// </summary>
        public static readonly BindableProperty IsRightSideTextProperty =
            BindableProperty.Create("IsRightSideText", typeof(bool), typeof(ProvisionalInfo), false, BindingMode.TwoWay);

        public bool IsRightSideText
        {
            get => (bool)GetValue(IsRightSideTextProperty);
            set => SetValue(IsRightSideTextProperty, value);
        }

        public bool IsExpanded
        {
            get => isExpanded;
            // Only Expand changes the state, and each change raises PropertyChanged so XAML
            // bindings update.
            private set
            {
                isExpanded = value;
                OnPropertyChanged(nameof(IsExpanded));
            }
        }

        public ICommand ExpandCommand => new Command(Expand);

        void Expand()
        {
            bool newState = !IsExpanded;
            
            // Expanded uses FilterTextBackgroundColor and collapsed uses WindowBackground, so both
            // keys must exist in the application's resources.
            this.BackgroundColor = (Color)(newState
                ? App.Current.Resources["FilterTextBackgroundColor"]
                : App.Current.Resources["WindowBackground"]);

            // Set after the color, so listeners notified of IsExpanded already see the matching
            // background.
            this.IsExpanded = newState;
        }
        
        public ProvisionalInfo()
        {
            InitializeComponent();
        }        
    }
}
