 /*
  * Picks a data template for each filter view model, mapping each of the two known view model
  * kinds to its own template property.
  */
 using Xamarin.Forms;
using Brirefen.Statistics.Mobile.ViewModels.Level2;

namespace Brirefen.Statistics.Mobile.Views.Level2
{
	public class FilterControlTemplateSelector : DataTemplateSelector
	{
		public DataTemplate BlendFilterControlTemplate { get; set; }

		public DataTemplate TileGridFilterControlTemplate { get; set; }

		protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
		{
			// Any other item type throws, so an unsupported view model fails as soon as a template
			// is requested.
			if (item is FilterSelectionControlViewModel) return TileGridFilterControlTemplate;
			else if (item is BlendFilterControlViewModel) return BlendFilterControlTemplate;
			else throw new System.ArgumentException("Undefined filter data template.");
		}
	}
}
