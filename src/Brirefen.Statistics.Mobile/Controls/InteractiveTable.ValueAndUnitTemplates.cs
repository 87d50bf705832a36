/*
 * Builds the two cell templates the table uses for a characteristic's editable value and its unit,
 * and looks up the styles and converters they need by key. Each template's factory runs once per
 * cell, giving that cell a fresh name scope, the shared cell style and bindings to the row's item.
 * Resource lookup happens when a cell is created. It walks from the table up through its parents,
 * then falls back to the application.
 */
namespace Brirefen.Statistics.Mobile.Controls
{
    using Brirefen.Statistics.Mobile.Behaviors;

    using Xamarin.Forms;

    public partial class InteractiveTable : Grid
    {
        private DataTemplate CreateCharacteristicValueTemplate()
        {
            return new DataTemplate(() =>
            {
                var cell = new ContentView();
                var entry = new Entry();
                // Each cell gets its own scope, so the same name can be registered in every row
                // without clashing.
                NameScopeFor(cell).RegisterName("CharacteristicValueEntry", entry);
                // StyleId is filled in only when it is null, so an id already on the entry is
                // kept.
                if (entry.StyleId == null)
                {
                    entry.StyleId = "CharacteristicValueEntry";
                }

                cell.Style = (Style)GetStaticResource("CharacteristicCellStyle");

                entry.SetBinding(
                    Entry.TextProperty,
                    new Binding(
                        "Value",
                        BindingMode.TwoWay,
                        (IValueConverter)GetStaticResource("NullableConverter")));
                entry.Keyboard = Keyboard.Numeric;
                entry.HorizontalTextAlignment = TextAlignment.End;

                var numericBehavior = new IsNumericBehavior();
                // Input must be a non-negative decimal, and an empty field is accepted as well.
                numericBehavior.SetValue(IsNumericBehavior.MinValueProperty, 0);
                numericBehavior.SetValue(IsNumericBehavior.EmptyAllowedProperty, true);
                numericBehavior.SetValue(IsNumericBehavior.IsDecimalProperty, true);
                // Behaviors do not inherit the entry's binding context, so this binding names the
                // entry as its source and reads the row item's ActiveMaxDecimal through it.
                numericBehavior.SetBinding(
                    IsNumericBehavior.MaxDecimalsProperty,
                    new Binding("BindingContext.ActiveMaxDecimal", source: entry));
                entry.Behaviors.Add(numericBehavior);

                cell.Content = entry;
                return cell;
            });
        }

        private DataTemplate CreateUnitTemplate()
        {
            return new DataTemplate(() =>
            {
                var cell = new ContentView();
                var unitLabel = new Label();
                // The unit cell registers no names but still gets its own empty scope.
                NameScopeFor(cell);

                cell.Style = (Style)GetStaticResource("CharacteristicCellStyle");

                unitLabel.SetBinding(Label.TextProperty, new Binding("Unit.TranslatedText"));
                unitLabel.SetBinding(
                    Label.TextColorProperty,
                    new Binding(
                        "HasUnits",
                        converter: (IValueConverter)GetStaticResource("BoolToLinkColorConverter")));

                // Tapping the label runs the row item's ToggleUnitCommand, while HasUnits picks
                // the label's color through the converter.
                var toggleUnitTap = new TapGestureRecognizer();
                toggleUnitTap.SetBinding(
                    TapGestureRecognizer.CommandProperty,
                    new Binding("ToggleUnitCommand", BindingMode.OneWay));
                unitLabel.GestureRecognizers.Add(toggleUnitTap);

                cell.Content = unitLabel;
                return cell;
            });
        }

        private static Xamarin.Forms.Internals.INameScope NameScopeFor(BindableObject templateRoot)
        {
            var nameScope = new Xamarin.Forms.Internals.NameScope();
            Xamarin.Forms.Internals.NameScope.SetNameScope(templateRoot, nameScope);
            return nameScope;
        }

        /// <summary>
        /// Returns the first value found, nearest element first, or null; callers cast it, so a
        /// missing key yields a null style or converter rather than an error.
        /// </summary>
        private object GetStaticResource(string key)
        {
            for (Element element = this; element != null; element = element.Parent)
            {
                // Ancestors that are not visual elements are skipped.
                if (element is VisualElement visual && visual.Resources != null
                    && visual.Resources.TryGetValue(key, out var value))
                {
                    return value;
                }
            }

            var application = Application.Current;
            if (application?.Resources != null && application.Resources.TryGetValue(key, out var appValue))
            {
                return appValue;
            }

            return null;
        }
    }
}
