/*
 * Shows checkable rows passed in through navigation parameters, lets the user toggle them, and
 * returns the checked ones when going back. LoadDataAsync builds Items and can prepend a synthetic
 * select-all row. SelectedItemChangedCommand routes each tap to SelectItem, which flips one row
 * or, for the select-all row, sets every row, and keeps the select-all row's tri-state value in
 * sync. ApplyAsync returns the checked real rows; CancelAsync returns nothing.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Prism.Navigation;
using Brirefen.Statistics.Core.Contract.Providers;
using Brirefen.Statistics.Core.Contract.Required;
using Brirefen.Statistics.Helpers;
using Brirefen.Statistics.Logging.Contract;
using Brirefen.Statistics.Mobile.Extensions;
using Brirefen.Statistics.Mobile.NavigationParameter;
using Brirefen.Statistics.Mobile.Services;

namespace Brirefen.Statistics.Mobile.ViewModels
{
	public class GenericListMultiSelectorPageViewModel : ViewModelBase
	{
		private readonly ITranslationProvider translationProvider;

		private IList<GenericListCheckableItemViewModel>? items;

		private GenericListCheckableItemViewModel? selectedItem;

		/// <summary>
		/// Set only when the select-all option is requested; it is left out of every check and out
		/// of the returned selection.
		/// </summary>
		private GenericListCheckableItemViewModel? allSelectionItem;

		public IList<GenericListCheckableItemViewModel>? Items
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

		public GenericListCheckableItemViewModel? SelectedItem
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

		public IAsyncCommand ApplyCommand
		{
			get;
		}

		public IAsyncCommand CancelCommand
		{
			get;
		}

		public IAsyncCommand SelectedItemChangedCommand
		{
			get;
		}

		public GenericListMultiSelectorPageViewModel(
			ILoggerFactory loggerFactory,
			INavigationService navigationService,
			IUserDialogService userDialogService,
			IIconService iconService,
			IMetrics metrics,
			ITranslationProvider translationProvider,
			IViewModeService viewModeService)
			: base(navigationService, userDialogService, iconService, metrics, loggerFactory, viewModeService)
		{
			Guard.ArgumentNotNull(translationProvider, nameof(translationProvider));
			this.translationProvider = translationProvider;

			CanGoBack = false;
			IsBusy = true;

			ApplyCommand = new AsyncCommand(ApplyAsync);
			CancelCommand = new AsyncCommand(CancelAsync);
			// The command can execute only while a row is selected.
			SelectedItemChangedCommand = new AsyncCommand(() => SelectItem(SelectedItem), () => SelectedItem != null);
		}

		public override async Task LoadDataAsync(bool isFirstTimeInitialization, INavigationParameters parameters)
		{
			IsBusy = true;

			Title = parameters.GetGenericListMultiSelectorTitle();

			var selectAllOption = parameters.GetGenericListMultiSelectorWithAllSelectionOption();

			var items = parameters.GetGenericListCheckableItemViewModels().ToObservableCollection();

			if (selectAllOption)
			{
				allSelectionItem = new GenericListCheckableItemViewModel
				{
					Name = translationProvider.GetApplicationTranslation("GenericListMultiSelectorPage_AllSelector"),
				};

				// Index 0 keeps the select-all row above the passed-in rows.
				items.Insert(0, allSelectionItem);
			}

			Items = items;

			// Computed only after Items is assigned, because AreAllItemsSelected reads Items.
			if (allSelectionItem != null)
			{
				allSelectionItem.IsSelected = AreAllItemsSelected();
			}

			IsBusy = false;
		}

		private void SelectItem(GenericListCheckableItemViewModel? selectedViewModel)
		{
			if (selectedViewModel == allSelectionItem)
			{
				var allSelected = AreAllItemsSelected();
				// Yields false only when every row is already checked and true otherwise; e.g. a
				// mixed state gives !null = null, and null != false is true, so all rows become
				// checked.
				var newSelectionState = !allSelected != false;
				selectedViewModel!.IsSelected = newSelectionState;
				foreach (var item in this.Items!)
				{
					item.IsSelected = newSelectionState;
				}
			}
			else
			{
				// Toggles the row, then recomputes the select-all row so it shows true, false or
				// mixed.
				selectedViewModel!.IsSelected = !selectedViewModel.IsSelected;
				if (allSelectionItem != null)
				{
					allSelectionItem.IsSelected = AreAllItemsSelected();
				}
			}
		}

		/// <summary>
		/// Returns true when all real rows are checked, false when none are, and null when mixed;
		/// with no real rows the first check holds trivially and true is returned.
		/// </summary>
		private bool? AreAllItemsSelected()
		{
			if (this.Items!.Where(c => c != allSelectionItem).All(c => c.IsSelected!.Value == true))
			{
				return true;
			}

			if (this.Items!.Where(c => c != allSelectionItem).All(c => c.IsSelected!.Value == false))
			{
				return false;
			}

			return null;
		}

		private async Task ApplyAsync()
		{
			var parameter = this.Items!
				.Where(c => c != allSelectionItem)
				.Where(c => c.IsSelected!.Value == true)
				.ToList()
				.ToNavigationParameter();

			await NavigationService.GoBackWithoutAnimationAsync(parameter).ConfigureAwait(false);
		}

		private async Task CancelAsync()
		{
			await NavigationService.GoBackWithoutAnimationAsync(null).ConfigureAwait(false);
		}
	}
}
