using System.Collections.Generic;
using Brirefen.Statistics.Mobile.Behaviors;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brirefen.Statistics.Mobile.Controls
{
    public partial class InteractiveTable : Grid
    {
        private object LoadGroupUspCellTemplate()
        {
            var view0 = new ContentView
            {
                BackgroundColor = (Color)FindStaticResource("InteractiveTableGroupColor"),
                Padding = new Thickness(5.0),
            };
            var entry0 = new Entry();
            entry0.SetBinding(Entry.TextProperty, new Binding("Usp", BindingMode.TwoWay, (IValueConverter)FindStaticResource("NullableConverter")));
            entry0.Keyboard = Keyboard.Numeric;
            entry0.BackgroundColor = (Color)FindStaticResource("WindowBackground");
            entry0.HorizontalTextAlignment = TextAlignment.End;
            var isNumericBehavior0 = new IsNumericBehavior();
            isNumericBehavior0.SetValue(IsNumericBehavior.MinValueProperty, 0);
            isNumericBehavior0.SetValue(IsNumericBehavior.MaxValueProperty, 99);
            isNumericBehavior0.SetValue(IsNumericBehavior.EmptyAllowedProperty, true);
            entry0.Behaviors.Add(isNumericBehavior0);
            view0.Content = entry0;
            return view0;
        }

        private object LoadCharacteristicCellTemplate()
        {
            var view0 = new ContentView
            {
                Style = (Style)FindStaticResource("CharacteristicCellStyle"),
            };
            var grid0 = new Grid();
            grid0.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            grid0.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

            var tapGestureRecognizer0 = new TapGestureRecognizer();
            tapGestureRecognizer0.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("NavigateToChartCommand", BindingMode.OneWay));
            grid0.GestureRecognizers.Add(tapGestureRecognizer0);

            var label0 = new Label();
            Grid.SetColumn(label0, 0);
            label0.SetBinding(Label.TextProperty, new Binding("Name.TranslatedText"));
            grid0.Children.Add(label0);

            var provisionalInfo0 = new ProvisionalInfo();
            Grid.SetColumn(provisionalInfo0, 1);
            provisionalInfo0.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsProvisional"));
            provisionalInfo0.SetValue(ProvisionalInfo.IsRightSideTextProperty, true);
            provisionalInfo0.VerticalOptions = LayoutOptions.Center;
            provisionalInfo0.HorizontalOptions = LayoutOptions.Start;
            grid0.Children.Add(provisionalInfo0);

            view0.Content = grid0;
            return view0;
        }

        private object FindStaticResource(string key)
        {
            for (Element element = this; element != null; element = element.Parent)
            {
                if (element is VisualElement visual && visual.Resources != null && visual.Resources.TryGetValue(key, out var value))
                    return value;
            }
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out var appValue))
                return appValue;
            throw new KeyNotFoundException($"StaticResource not found for key {key}");
        }
    }
}
