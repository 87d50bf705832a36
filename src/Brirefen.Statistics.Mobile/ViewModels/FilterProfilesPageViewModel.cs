/*
 * Builds the list on the filter profiles page and turns each choice into navigation. LoadDataAsync
 * puts a new-query entry first, adds a last-query entry only when a current profile has a defined
 * view mode, and then adds one entry per saved profile with shared rename and delete commands.
 * Choosing a saved profile makes it current, sets its view mode and opens its results or its level
 * 2 filters. A successful rename or delete reloads the whole list.
 */
namespace Brirefen.Statistics.Mobile.ViewModels
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Threading.Tasks;
    using Brirefen.Statistics.Core.Contract.Domain;
    using Brirefen.Statistics.Core.Contract.Providers;
    using Brirefen.Statistics.Core.Contract.Required;
    using Brirefen.Statistics.Helpers;
    using Brirefen.Statistics.Logging.Contract;
    using Brirefen.Statistics.Mobile.Extensions;
    using Brirefen.Statistics.Mobile.Services;
    using Prism.Navigation;
    using Xamarin.Forms;

    /// <summary>
    /// The filter profiles: a new query, the last query and the saved profiles, which are loaded, renamed and deleted here.
    /// </summary>
    public class FilterProfilesPageViewModel : ViewModelBase
    {
        private readonly IFilterProfileUiService filterProfileUiService;
        private readonly ITranslationProvider translationProvider;
        private ObservableCollection<FilterProfileViewModel> filterProfiles;

        public FilterProfilesPageViewModel(INavigationService navigationService, IUserDialogService userDialogService, IIconService iconService, IMetrics metrics, ILoggerFactory loggerFactory, IViewModeService viewModeService, IFilterProfileUiService filterProfileUiService, ITranslationProvider translationProvider)
            : base(navigationService, userDialogService, iconService, metrics, loggerFactory, viewModeService)
        {
            Guard.ArgumentNotNull(filterProfileUiService, nameof(filterProfileUiService));
            Guard.ArgumentNotNull(translationProvider, nameof(translationProvider));

            this.filterProfileUiService = filterProfileUiService;
            this.translationProvider = translationProvider;

            // Busy from construction, so the page starts in the busy state until the first load
            // ends.
            this.IsBusy = true;
        }

        public ObservableCollection<FilterProfileViewModel> FilterProfiles
        {
            get => this.filterProfiles;
            private set => this.SetProperty(ref this.filterProfiles, value);
        }

        public override async Task LoadDataAsync(bool isFirstTimeInitialization, INavigationParameters parameters)
        {
            this.IsBusy = true;

            // A fresh collection is built and assigned only at the end, so a reload replaces the
            // whole list with one property change.
            var items = new ObservableCollection<FilterProfileViewModel>
            {
                new FilterProfileViewModel
                {
                    Name = this.translationProvider.GetApplicationTranslation("FilterProfiles_NewQuery"),
                    IconKey = IconKey.FilterProfileNewQuery,
                    SelectedCommand = new AsyncCommand(this.StartNewQueryAsync)
                }
            };

            // Undefined means there is no current profile, so no last-query entry is added.
            var lastViewMode = await this.filterProfileUiService.GetCurrentFilterProfileViewModeAsync().ConfigureAwait(false);
            if (lastViewMode != EViewMode.Undefined)
            {
                // Read once per load and captured by the command below, so the last-query entry
                // keeps this value until the next reload.
                var isFullyDefined = await this.filterProfileUiService.GetCurrentFilterProfileIsFullyDefinedAsync().ConfigureAwait(false);
                items.Add(new FilterProfileViewModel
                {
                    Name = this.translationProvider.GetApplicationTranslation("FilterProfiles_LastQuery"),
                    IconKey = IconKey.FilterProfileLastQuery,
                    SelectedCommand = new AsyncCommand(() => this.ShowCurrentFilterProfileAsync(lastViewMode, isFullyDefined))
                });
            }

            // One command of each kind is shared by all saved entries; the tapped entry arrives as
            // the command parameter.
            var renameCommand = new Command<FilterProfileViewModel>(this.RenameFilterProfile);
            var deleteCommand = new Command<FilterProfileViewModel>(this.DeleteFilterProfile);
            // The foreach variable is fresh on each pass, so each entry's select command loads its
            // own profile.
            foreach (var filterProfile in await this.filterProfileUiService.GetFilterProfilesAsync().ConfigureAwait(false))
            {
                items.Add(new FilterProfileViewModel
                {
                    Id = filterProfile.Id,
                    Name = filterProfile.Name,
                    IconKey = GetIconKey(filterProfile.ViewMode),
                    SelectedCommand = new AsyncCommand(() => this.LoadFilterProfileAsync(filterProfile)),
                    RenameCommand = renameCommand,
                    DeleteCommand = deleteCommand
                });
            }

            // Assigned last, after every entry exists, so the page never binds a half-built list.
            this.FilterProfiles = items;

            this.IsBusy = false;
        }

        private static string GetIconKey(EViewMode viewMode)
        {
            // The dictionary is rebuilt on each call; a view mode outside these three, Undefined
            // included, throws KeyNotFoundException.
            return new Dictionary<EViewMode, string>
            {
                { EViewMode.ChartAndTable, IconKey.FilterProfileUserProfileCharacteristic },
                { EViewMode.Processing, IconKey.FilterProfileUserProfileProcessing },
                { EViewMode.InteractiveTable, IconKey.FilterProfileUserProfileInteractiveTable }
            }[viewMode];
        }

        private async Task StartNewQueryAsync()
        {
            // Clears the current profile, passing an empty list of filter types. The absolute
            // route, with its leading slash, makes Prism restart navigation from the level 1
            // overview.
            await this.filterProfileUiService.ClearCurrentFilterProfileAsync(new List<EFilterType>()).ConfigureAwait(false);

            await this.NavigationService.NavigateWithoutAnimationAsync("/Level1FilterOverview").ConfigureAwait(false);
        }

        private async Task LoadFilterProfileAsync(FilterProfile filterProfile)
        {
            // Makes the saved profile current first, then shows it with the view mode and
            // completeness stored on that profile.
            await this.filterProfileUiService.LoadFilterProfileAsCurrentFilterProfileAsync(filterProfile.Id).ConfigureAwait(false);

            await this.ShowCurrentFilterProfileAsync(filterProfile.ViewMode, filterProfile.IsFullyDefined).ConfigureAwait(false);
        }

        /// <summary>
        /// Shows the current filter profile in its view mode: its results if it is fully defined, else its level 2 filters.
        /// </summary>
        private async Task ShowCurrentFilterProfileAsync(EViewMode viewMode, bool isFullyDefined)
        {
            // The view mode is set before navigating.
            this.ViewModeService.SetCurrentViewMode(viewMode);

            // A fully defined profile gets a route that ends in its view mode's page, for example
            // /Level1FilterOverview/Level2FilterOverview/ followed by viewMode.GetPage().
            // Otherwise the route stops at Level2FilterOverview.
            var page = "/Level1FilterOverview/Level2FilterOverview" + (isFullyDefined ? "/" + viewMode.GetPage() : string.Empty);
            await this.NavigationService.NavigateWithoutAnimationAsync(page).ConfigureAwait(false);
        }

        /// <summary>
        /// async void because it is a Command handler; the list is reloaded, with null parameters,
        /// only when the service reports that the rename happened.
        /// </summary>
        private async void RenameFilterProfile(FilterProfileViewModel filterProfile)
        {
            if (await this.filterProfileUiService.RenameFilterProfileAsync(filterProfile.Id).ConfigureAwait(false))
            {
                await this.LoadDataAsync(false, null).ConfigureAwait(false);
            }
        }

        private async void DeleteFilterProfile(FilterProfileViewModel filterProfile)
        {
            // Same pattern as rename: the list is reloaded only when the service reports that the
            // profile was deleted.
            if (await this.filterProfileUiService.DeleteFilterProfileAsyc(filterProfile.Id).ConfigureAwait(false))
            {
                await this.LoadDataAsync(false, null).ConfigureAwait(false);
            }
        }
    }
}
