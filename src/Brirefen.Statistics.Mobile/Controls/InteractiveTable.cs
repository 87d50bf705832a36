/*
 * Builds a table header in code on a Grid: it registers converters, cell styles and row templates
 * as resources, splits width 40:20:20:20 over four columns, and fills row 0 with a tappable
 * select-all checkbox plus translated column titles, with a one-unit separator line in row 1.
 */
namespace Brirefen.Statistics.Mobile.Controls
{
    using Brirefen.Statistics.Mobile.Controls;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    using FFImageLoading.Forms;
    using Brirefen.Statistics.Mobile.Converters;
    using Brirefen.Statistics.Mobile.Localization;

    public partial class InteractiveTable : Grid
    {
        private Grid Control;
        private DataTemplate GroupTemplate;
        private DataTemplate GroupUspTemplate;
        private DataTemplate CharacteristicTitleTemplate;
        private DataTemplate CharacteristicValueTemplate;
        private DataTemplate CharacteristicUnitTemplate;
        private DataTemplate CharacteristicUspTemplate;
        private DataTemplate SeparatorTemplate;

        public InteractiveTable()
        {
            InitializeComponent();
            Control = this;
        }

        private void InitializeComponent()
        {
            Control = this;

            var resources = new ResourceDictionary();

            var checkboxIconConverter = new NullableBoolToImageSourceConverter
            {
                TrueValue = CreateIcon("Checkbox_checked"),
                FalseValue = CreateIcon("Checkbox_unchecked"),
                NullValue = CreateIcon("Checkbox_indetermined")
            };
            resources.Add("BoolToCheckboxIconConverter", checkboxIconConverter);
            resources.Add("UspToColorConverter", new UspToColorConverter());
            resources.Add("UspRangeToSignConverter", new UspRangeToSignConverter());
            resources.Add("NullableConverter", new NullableConverter());
            resources.Add("IconServiceImageConverter", new IconServiceImageConverter());

            var linkColorConverter = new BoolToColorConverter
            {
                TrueValue = (Color)GetAppResource("LinkTextColor"),
                FalseValue = (Color)GetAppResource("PrimaryTextColor")
            };
            resources.Add("BoolToLinkColorConverter", linkColorConverter);

            var headerCellStyle = new Style(typeof(ContentView));
            headerCellStyle.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = GetAppResource("TableHeaderBackgroundColor") });
            headerCellStyle.Setters.Add(new Setter { Property = Layout.PaddingProperty, Value = new Thickness(5) });
            resources.Add("HeaderCellStyle", headerCellStyle);

            var characteristicCellStyle = new Style(typeof(ContentView));
            characteristicCellStyle.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(5) });
            characteristicCellStyle.Setters.Add(new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.FillAndExpand });
            characteristicCellStyle.Setters.Add(new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.FillAndExpand });
            resources.Add("CharacteristicCellStyle", characteristicCellStyle);

            GroupTemplate = CreateGroupTemplate();
            resources.Add("GroupTemplate", GroupTemplate);

            GroupUspTemplate = new DataTemplate(LoadGroupUspCellTemplate);
            resources.Add("GroupUspTemplate", GroupUspTemplate);

            CharacteristicTitleTemplate = new DataTemplate(LoadCharacteristicCellTemplate);
            resources.Add("CharacteristicTitleTemplate", CharacteristicTitleTemplate);

            CharacteristicValueTemplate = CreateCharacteristicValueTemplate();
            resources.Add("CharacteristicValueTemplate", CharacteristicValueTemplate);

            CharacteristicUnitTemplate = CreateUnitTemplate();
            resources.Add("CharacteristicUnitTemplate", CharacteristicUnitTemplate);

            CharacteristicUspTemplate = new DataTemplate(LoadUspCellTemplate);
            resources.Add("CharacteristicUspTemplate", CharacteristicUspTemplate);

            SeparatorTemplate = new DataTemplate(LoadSeparatorTemplate);
            resources.Add("SeparatorTemplate", SeparatorTemplate);

            ColumnSpacing = 0;
            RowSpacing = 0;
            Resources = resources;

            ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(40, GridUnitType.Star) });
            ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(20, GridUnitType.Star) });
            ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(20, GridUnitType.Star) });
            ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(20, GridUnitType.Star) });
            RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            RowDefinitions.Add(new RowDefinition { Height = new GridLength(1) });

            var characteristicHeaderCell = new ContentView
            {
                Style = headerCellStyle,
                Margin = new Thickness(0, 0, 1, 0)
            };
            Grid.SetRow(characteristicHeaderCell, 0);
            Grid.SetColumn(characteristicHeaderCell, 0);

            var characteristicHeaderGrid = new Grid();
            characteristicHeaderGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            characteristicHeaderGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var selectAllGesture = new TapGestureRecognizer();
            selectAllGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("ItemSource.SelectAllCommand", BindingMode.OneWay, source: this));
            characteristicHeaderGrid.GestureRecognizers.Add(selectAllGesture);

            var selectAllImage = new CachedImage
            {
                HeightRequest = 36,
                WidthRequest = 36
            };
            Grid.SetColumn(selectAllImage, 0);
            selectAllImage.SetBinding(CachedImage.SourceProperty, new Binding("ItemSource.AllSelected", converter: checkboxIconConverter, source: this));
            characteristicHeaderGrid.Children.Add(selectAllImage);

            var characteristicHeaderLabel = new Label();
            Grid.SetColumn(characteristicHeaderLabel, 1);
            characteristicHeaderLabel.SetBinding(Label.TextProperty, Translate("InteractiveTable_Header_Characteristic"));
            characteristicHeaderGrid.Children.Add(characteristicHeaderLabel);

            characteristicHeaderCell.Content = characteristicHeaderGrid;
            Children.Add(characteristicHeaderCell);

            Children.Add(CreateHeaderCell(headerCellStyle, 1, "InteractiveTable_Header_Value", true));
            Children.Add(CreateHeaderCell(headerCellStyle, 2, "InteractiveTable_Header_Unit", true));
            Children.Add(CreateHeaderCell(headerCellStyle, 3, "InteractiveTable_Header_USP", false));

            var headerSeparator = new BoxView
            {
                BackgroundColor = (Color)GetAppResource("InteractiveTableHeaderSeparatorColor")
            };
            Grid.SetRow(headerSeparator, 1);
            Grid.SetColumn(headerSeparator, 0);
            Grid.SetColumnSpan(headerSeparator, 4);
            Children.Add(headerSeparator);
        }

        private static ContentView CreateHeaderCell(Style style, int column, string textKey, bool withRightMargin)
        {
            var cell = new ContentView { Style = style };
            Grid.SetRow(cell, 0);
            Grid.SetColumn(cell, column);
            // Leaves a one-unit gap on the right; the last column's cell is created without it.
            if (withRightMargin)
            {
                cell.Margin = new Thickness(0, 0, 1, 0);
            }

            var label = new Label
            {
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center
            };
            label.SetBinding(Label.TextProperty, Translate(textKey));
            cell.Content = label;
            return cell;
        }

        private static ImageSource CreateIcon(string source)
        {
            return (ImageSource)new IconServiceImageExtension { Source = source }.ProvideValue(null);
        }

        private static BindingBase Translate(string key)
        {
            // Returns a binding rather than a string, so callers apply it with SetBinding.
            return new DynamicTranslateExtension { Text = key }.ProvideValue(null);
        }

        private static object GetAppResource(string key)
        {
            // Application.Current must exist and hold the key before the table is constructed.
            return Application.Current.Resources[key];
        }
    }
}
