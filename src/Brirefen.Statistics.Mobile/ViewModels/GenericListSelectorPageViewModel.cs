/*
 * Shows a single-choice list taken from navigation parameters and, as soon as a row is tapped,
 * navigates back with that row as the result. LoadDataAsync preselects a row so the list opens on
 * the current choice. SelectedItemChangedCommand then hands SelectedItem to NavigateBackAsync.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Prism.Navigation;
using Brirefen.Statistics.Core.Contract.Required;
using Brirefen.Statistics.Logging.Contract;
using Brirefen.Statistics.Mobile.Extensions;
using Brirefen.Statistics.Mobile.NavigationParameter;
using Brirefen.Statistics.Mobile.Services;

namespace Brirefen.Statistics.Mobile.ViewModels
{
	public class GenericListSelectorPageViewModel : ViewModelBase
	{
		public IAsyncCommand SelectedItemChangedCommand
		{
			get;
		}

		private IList<GenericListItemViewModel>? items;

		public IList<GenericListItemViewModel>? Items
		{
			get
			{
				return items;
			}

			private set
			{
				_ = SetProperty(ref items, value);
			}
		}

		private GenericListItemViewModel? selectedItem;

		public GenericListItemViewModel? SelectedItem
		{
			get
			{
				return selectedItem;
			}

			set
			{
				_ = SetProperty(ref selectedItem, value);
			}
		}

		public GenericListSelectorPageViewModel(
			ILoggerFactory loggerFactory,
			INavigationService navigationService,
			IUserDialogService userDialogService,
			IIconService iconService,
			IMetrics metrics,
			IViewModeService viewModeService)
			: base(navigationService, userDialogService, iconService, metrics, loggerFactory, viewModeService)
		{
			IsBusy = true;

			// Can execute only while an item is selected.
			SelectedItemChangedCommand = new AsyncCommand(() => NavigateBackAsync(SelectedItem), () => SelectedItem != null);
		}

		public override Task LoadDataAsync(bool isFirstTimeInitialization, INavigationParameters parameters)
		{
			IsBusy = true;

			Title = parameters.GetGenericListSelectorTitle();

			Items = parameters.GetGenericListItemViewModels().ToObservableCollection();

			// SingleOrDefault throws if more than one row is flagged; a row flagged IsSelected
			// wins over one flagged IsDefault, and with neither flag set SelectedItem stays null.
			var selected = Items.SingleOrDefault(vm => vm.IsSelected);

			if (selected == null)
			{
				selected = Items.SingleOrDefault(vm => vm.IsDefault);
			}

			SelectedItem = selected;

			IsBusy = false;

			// All work here is synchronous, so a completed task is returned instead of marking the
			// method async.
			return Task.CompletedTask;
		}

		/// <summary>
		/// Navigates back and returns the data with the navigation parameters of the selected item.
		/// </summary>
		/// <param name="selectedViewModel">The ViewModel of the selected item.</param>
		private async Task NavigateBackAsync(GenericListItemViewModel? selectedViewModel)
		{
			// The row built into a parameter here is what the previous page receives on going
			// back.
			var parameter = selectedViewModel.ToNavigationParameter();

			await NavigationService.GoBackWithoutAnimationAsync(parameter).ConfigureAwait(false);
		}
	}
}
