/*
 * Builds in code the cells for the group Usp column and the characteristic title column, each a
 * ContentView whose bindings resolve against the row object given as its binding context. The Usp
 * cell holds a numeric entry bound two-way to Usp. The characteristic cell shows the translated
 * name, a marker visible only while IsProvisional is true, and a tap that runs the row's
 * NavigateToChartCommand. Both read styles, colors and converters through FindStaticResource.
 */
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
            var cell = new ContentView
            {
                BackgroundColor = (Color)FindStaticResource("InteractiveTableGroupColor"),
                Padding = new Thickness(5.0),
            };
            var uspEntry = new Entry();
            // Two-way so that edits in the entry are written back to the row's Usp property.
            uspEntry.SetBinding(Entry.TextProperty, new Binding("Usp", BindingMode.TwoWay, (IValueConverter)FindStaticResource("NullableConverter")));
            uspEntry.Keyboard = Keyboard.Numeric;
            uspEntry.BackgroundColor = (Color)FindStaticResource("WindowBackground");
            uspEntry.HorizontalTextAlignment = TextAlignment.End;
            var numericBehavior = new IsNumericBehavior();
            // Restricts accepted input to the range 0 through 99, with an empty field also
            // allowed.
            numericBehavior.SetValue(IsNumericBehavior.MinValueProperty, 0);
            numericBehavior.SetValue(IsNumericBehavior.MaxValueProperty, 99);
            numericBehavior.SetValue(IsNumericBehavior.EmptyAllowedProperty, true);
            uspEntry.Behaviors.Add(numericBehavior);
            cell.Content = uspEntry;
            return cell;
        }

        private object LoadCharacteristicCellTemplate()
        {
            var cell = new ContentView
            {
                Style = (Style)FindStaticResource("CharacteristicCellStyle"),
            };
            var grid = new Grid();
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            // The name takes only the width it needs, and the star column gives the marker the
            // remaining space right after it.
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

            // The gesture sits on the whole grid, so a tap on either the name or the marker runs
            // the command.
            var tapGesture = new TapGestureRecognizer();
            tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("NavigateToChartCommand", BindingMode.OneWay));
            grid.GestureRecognizers.Add(tapGesture);

            var nameLabel = new Label();
            Grid.SetColumn(nameLabel, 0);
            nameLabel.SetBinding(Label.TextProperty, new Binding("Name.TranslatedText"));
            grid.Children.Add(nameLabel);

            var provisionalInfo = new ProvisionalInfo();
            Grid.SetColumn(provisionalInfo, 1);
            provisionalInfo.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsProvisional"));
            provisionalInfo.SetValue(ProvisionalInfo.IsRightSideTextProperty, true);
            provisionalInfo.VerticalOptions = LayoutOptions.Center;
            provisionalInfo.HorizontalOptions = LayoutOptions.Start;
            grid.Children.Add(provisionalInfo);

            cell.Content = grid;
            return cell;
        }

        private object FindStaticResource(string key)
        {
            // Walks from this table up through its parents, nearest first, so a key defined closer
            // to the table overrides the same key defined further up or in the application. Before
            // the table is attached to a parent, only its own resources and the application's are
            // searched.
            for (Element element = this; element != null; element = element.Parent)
            {
                if (element is VisualElement visual && visual.Resources != null && visual.Resources.TryGetValue(key, out var value))
                    return value;
            }
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out var appValue))
                return appValue;
            // Callers cast the result directly, so a resource of the wrong type still fails there
            // with an invalid cast.
            throw new KeyNotFoundException($"StaticResource not found for key {key}");
        }
    }
}
