/*
 * Builds the visual content of an InteractiveTable grid. It loads the control's XAML, picks the
 * named templates out of it, and builds in code the template for a tappable group row. Each row
 * binds to its own item, so a tap runs that item's SelectCommand and the checkbox icon follows
 * IsSelected. Resource lookups check the control's own dictionary before the application's.
 */
using FFImageLoading.Forms;
using Brirefen.Statistics.Core;
using Brirefen.Statistics.Mobile.ViewModels.InteractiveTable;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Xaml.Diagnostics;

namespace Brirefen.Statistics.Mobile.Controls {
	[XamlFilePath("Controls/InteractiveTable.xaml")]
	public partial class InteractiveTable : Grid {
		/// <summary>
		/// Two-way bindable property with a null default; OnItemSourceChanged runs whenever the
		/// value changes.
		/// </summary>
		public static readonly BindableProperty ItemSourceProperty = BindableProperty.Create(
			"ItemSource",
			typeof(InteractiveTableViewModel),
			typeof(InteractiveTable),
			default(InteractiveTableViewModel),
			BindingMode.TwoWay,
			propertyChanged: OnItemSourceChanged);

		/// <summary>
		/// LoadFromXaml has to run before the FindByName calls, because the named elements exist
		/// only once the XAML is loaded.
		/// </summary>
		private void __InitComponentRuntime () {
			global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml (this, typeof(InteractiveTable));
			Control = this.FindByName<Grid>("Control");
			GroupTemplate = this.FindByName<DataTemplate> ("GroupTemplate");
			GroupUspTemplate = this.FindByName<DataTemplate>("GroupUspTemplate");
			CharacteristicTitleTemplate = this.FindByName<DataTemplate> ("CharacteristicTitleTemplate");
			CharacteristicValueTemplate = this.FindByName<DataTemplate> ("CharacteristicValueTemplate");
			CharacteristicUnitTemplate = this.FindByName<DataTemplate> ("CharacteristicUnitTemplate");
			CharacteristicUspTemplate = this.FindByName<DataTemplate>("CharacteristicUspTemplate");
			SeparatorTemplate = this.FindByName<DataTemplate> ("SeparatorTemplate");
		}

		private DataTemplate CreateGroupTemplate () {
			// The factory runs once for each realized row, so no two rows share a grid, image or
			// gesture recognizer.
			return new DataTemplate (() => {
				// The two Auto columns size to the 36x36 icons, and the Star column gives the
				// group name all remaining width.
				var grid = new Grid {
					BackgroundColor = (Color)FindResource ("InteractiveTableGroupColor"),
					Padding = new Thickness (5),
					ColumnDefinitions = {
						new ColumnDefinition { Width = GridLength.Auto },
						new ColumnDefinition { Width = GridLength.Auto },
						new ColumnDefinition { Width = GridLength.Star }
					}
				};

				var tapGesture = new TapGestureRecognizer ();
				// The binding has no Source, so it resolves against each row's binding context.
				tapGesture.SetBinding (TapGestureRecognizer.CommandProperty, new Binding ("SelectCommand", BindingMode.OneWay));
				grid.GestureRecognizers.Add (tapGesture);

				var selectionImage = new CachedImage { HeightRequest = 36, WidthRequest = 36 };
				selectionImage.SetBinding (CachedImage.SourceProperty,
					new Binding ("IsSelected", converter: (IValueConverter)FindResource ("BoolToCheckboxIconConverter")));
				Grid.SetColumn (selectionImage, 0);
				grid.Children.Add (selectionImage);

				var productImage = new CachedImage { HeightRequest = 36, WidthRequest = 36 };
				productImage.SetBinding (CachedImage.SourceProperty,
					new Binding ("BrirefenProductIconKey", converter: (IValueConverter)FindResource ("IconServiceImageConverter")));
				Grid.SetColumn (productImage, 1);
				grid.Children.Add (productImage);

				var groupNameLabel = new Label ();
				groupNameLabel.SetBinding (Label.TextProperty, new Binding ("GroupName.TranslatedText"));
				Grid.SetColumn (groupNameLabel, 2);
				grid.Children.Add (groupNameLabel);

				return grid;
			});
		}

		/// <summary>
		/// A key in the control's own Resources wins; otherwise the application dictionary is
		/// indexed directly, with no fallback for a key missing from both.
		/// </summary>
		private object FindResource (string key) {
			if (Resources != null && Resources.TryGetValue (key, out var value))
				return value;
			return Application.Current.Resources[key];
		}
	}
}
