/*
 * Builds, in code, the views for two kinds of InteractiveTable cells: an editable Usp cell and a
 * plain separator. Every style, color and converter is fetched by key through GetStaticResource,
 * so those keys must resolve when a template is loaded. The Usp cell's bindings are relative
 * paths, so its binding context must expose a Usp member with Range and Value.
 */
using System;

using Brirefen.Statistics.Core.Extensions;
using Brirefen.Statistics.Mobile.Behaviors;
using Brirefen.Statistics.Mobile.Extensions;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brirefen.Statistics.Mobile.Controls
{
    public partial class InteractiveTable : Grid
    {
        private object LoadUspCellTemplate()
        {
            var uspCell = new ContentView
            {
                Style = (Style)GetStaticResource("CharacteristicCellStyle")
            };

            var cellLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal
            };

            var rangeLabel = new Label();
            // One-way, so the label only shows the sign the converter derives from Usp.Range and
            // never writes back.
            rangeLabel.SetBinding(
                Label.TextProperty,
                new Binding("Usp.Range", BindingMode.OneWay, (IValueConverter)GetStaticResource("UspRangeToSignConverter")));
            rangeLabel.HorizontalOptions = LayoutOptions.Start;
            rangeLabel.VerticalOptions = LayoutOptions.Center;
            rangeLabel.HorizontalTextAlignment = TextAlignment.Center;
            rangeLabel.VerticalTextAlignment = TextAlignment.Center;
            rangeLabel.WidthRequest = 15d;
            cellLayout.Children.Add(rangeLabel);

            var valueEntry = new Entry();
            // Two-way, so edits in the entry flow back into Usp.Value through NullableConverter;
            // the behavior below also accepts an empty field.
            valueEntry.SetBinding(
                Entry.TextProperty,
                new Binding("Usp.Value", BindingMode.TwoWay, (IValueConverter)GetStaticResource("NullableConverter")));
            valueEntry.Keyboard = Keyboard.Numeric;
            // Binds to the whole Usp object rather than one member, so the color converter
            // receives the entire Usp.
            valueEntry.SetBinding(
                VisualElement.BackgroundColorProperty,
                new Binding("Usp", converter: (IValueConverter)GetStaticResource("UspToColorConverter")));
            valueEntry.TextColor = (Color)GetStaticResource("WindowBackground");
            valueEntry.HorizontalTextAlignment = TextAlignment.End;

            // Restricts input to numbers from 0 to 99; for example, 100 falls outside the range.
            var numericBehavior = new IsNumericBehavior();
            numericBehavior.SetValue(IsNumericBehavior.MinValueProperty, 0);
            numericBehavior.SetValue(IsNumericBehavior.MaxValueProperty, 99);
            numericBehavior.SetValue(IsNumericBehavior.EmptyAllowedProperty, true);
            valueEntry.Behaviors.Add(numericBehavior);
            cellLayout.Children.Add(valueEntry);

            uspCell.Content = cellLayout;
            return uspCell;
        }

        /// <summary>
        /// Has no binding, so every separator built here looks the same whatever row it sits in.
        /// </summary>
        private object LoadSeparatorTemplate()
        {
            var separator = new BoxView
            {
                BackgroundColor = (Color)GetStaticResource("InteractiveTableSeparatorColor")
            };
            return separator;
        }
    }
}
