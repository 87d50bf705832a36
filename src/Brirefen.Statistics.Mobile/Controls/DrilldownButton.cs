/*
 * Builds a four-column row in its constructor: a left image, a label that takes the remaining
 * width, a slot for caller-supplied content, and a right cell shared by an image and a busy
 * indicator. Each inner view binds to this control's own properties with the control as source.
 * Setting those properties from XAML or a view model therefore updates the row at once.
 * ContainerContent is moved into the third column by a property-changed callback. One tap
 * recognizer on the whole grid runs Command.
 */
using System.Windows.Input;
using Brirefen.Statistics.Mobile.Converters;
using FFImageLoading.Forms;
using Xamarin.Forms;

namespace Brirefen.Statistics.Mobile.Controls
{
    /// <summary>
    /// A row that leads on: ImageSourceLeft, Text, ContainerContent (e.g. the current value) and ImageSource at the right,
    /// where an activity indicator stands while IsBusy. A tap runs Command with CommandParameter.
    /// </summary>
    public class DrilldownButton : Grid
    {
        public static readonly BindableProperty TextProperty = BindableProperty.Create(
            nameof(Text), typeof(string), typeof(DrilldownButton));

        public static readonly BindableProperty CommandProperty = BindableProperty.Create(
            nameof(Command), typeof(ICommand), typeof(DrilldownButton));

        public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create(
            nameof(CommandParameter), typeof(object), typeof(DrilldownButton));

        public static readonly BindableProperty ImageSourceProperty = BindableProperty.Create(
            nameof(ImageSource), typeof(ImageSource), typeof(DrilldownButton));

        public static readonly BindableProperty ImageSourceLeftProperty = BindableProperty.Create(
            nameof(ImageSourceLeft), typeof(ImageSource), typeof(DrilldownButton));

        public static readonly BindableProperty IsBusyProperty = BindableProperty.Create(
            nameof(IsBusy), typeof(bool), typeof(DrilldownButton), false);

        public static readonly BindableProperty ContainerContentProperty = BindableProperty.Create(
            nameof(ContainerContent), typeof(View), typeof(DrilldownButton), propertyChanged: OnContainerContentChanged);

        public DrilldownButton()
        {
            // Column 1 is star-sized so the label absorbs leftover width. Columns 0, 2 and 3 size
            // to their content, so an empty content slot takes no room.
            ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            // InputTransparent on the images and the label lets touches fall through to the grid's
            // own tap recognizer instead of stopping at a child.
            var leftImage = new CachedImage { HeightRequest = 36, WidthRequest = 36, InputTransparent = true };
            leftImage.SetBinding(CachedImage.SourceProperty, new Binding(nameof(ImageSourceLeft), source: this));
            // Visibility is derived from ImageSourceLeft through a converter rather than set
            // directly, so it updates whenever a left image is set or cleared.
            leftImage.SetBinding(IsVisibleProperty, new Binding(nameof(ImageSourceLeft), converter: new NullToBoolConverter(), source: this));
            Children.Add(leftImage, 0, 0);

            var label = new Label { VerticalTextAlignment = TextAlignment.Center, InputTransparent = true };
            label.SetBinding(Label.TextProperty, new Binding(nameof(Text), source: this));
            Children.Add(label, 1, 0);

            var rightImage = new CachedImage { HeightRequest = 36, WidthRequest = 36, InputTransparent = true };
            rightImage.SetBinding(CachedImage.SourceProperty, new Binding(nameof(ImageSource), source: this));
            // The right image and the busy indicator share column 3. The image's visibility comes
            // from IsBusy through BoolInverter, the indicator's from IsBusy directly. This pairing
            // lets the indicator take the image's place while busy.
            rightImage.SetBinding(IsVisibleProperty, new Binding(nameof(IsBusy), converter: new BoolInverter(), source: this));
            Children.Add(rightImage, 3, 0);

            var busyIndicator = new ActivityIndicator();
            // IsRunning and IsVisible both follow IsBusy, so the indicator never animates while
            // hidden.
            busyIndicator.SetBinding(ActivityIndicator.IsRunningProperty, new Binding(nameof(IsBusy), source: this));
            busyIndicator.SetBinding(IsVisibleProperty, new Binding(nameof(IsBusy), source: this));
            Children.Add(busyIndicator, 3, 0);

            // The parameter is bound as well as the command, so a CommandParameter assigned after
            // construction still reaches the command.
            GestureRecognizers.Add(CommandTap.For(this, nameof(Command), nameof(CommandParameter)));
        }

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        public object CommandParameter
        {
            get => GetValue(CommandParameterProperty);
            set => SetValue(CommandParameterProperty, value);
        }

        public ImageSource ImageSource
        {
            get => (ImageSource)GetValue(ImageSourceProperty);
            set => SetValue(ImageSourceProperty, value);
        }

        public ImageSource ImageSourceLeft
        {
            get => (ImageSource)GetValue(ImageSourceLeftProperty);
            set => SetValue(ImageSourceLeftProperty, value);
        }

        public bool IsBusy
        {
            get => (bool)GetValue(IsBusyProperty);
            set => SetValue(IsBusyProperty, value);
        }

        public View ContainerContent
        {
            get => (View)GetValue(ContainerContentProperty);
            set => SetValue(ContainerContentProperty, value);
        }

        /// <summary>
        /// The old content is removed before the new is added, so replacing it never leaves two
        /// views in column 2. A null new value just empties the slot.
        /// </summary>
        private static void OnContainerContentChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var button = (DrilldownButton)bindable;
            if (oldValue is View oldContent)
            {
                button.Children.Remove(oldContent);
            }

            if (newValue is View newContent)
            {
                // Column 2 is the auto-width column between the label and the right cell.
                button.Children.Add(newContent, 2, 0);
            }
        }
    }
}
