/*
 * Runs the unit settings page: it shows the current unit chosen for fiber fineness, fiber length,
 * sliver, roving and yarn, and saves a new choice the user makes on a separate list page. On a
 * fresh navigation, LoadDataAsync fetches the unit lists for each material group and the stored
 * settings, then wraps each stored unit in a UnitViewModel. NavigateToUnitSettingSelector builds
 * the list items for one setting and opens "GenericListSelectorPage". When that page navigates
 * back, HandleSelection reads the picked item, replaces the matching property and writes all five
 * units back through the settings service. The setting key string ties these steps together.
 */
using Prism.Navigation;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Brirefen.Statistics.Chart.Contract;
using Brirefen.Statistics.Core.Contract.Extensions;
using Brirefen.Statistics.Core.Contract.Providers;
using Brirefen.Statistics.Core.Contract.Required;
using Brirefen.Statistics.Core.Contract.Services;
using Brirefen.Statistics.Helpers;
using Brirefen.Statistics.Logging.Contract;
using Brirefen.Statistics.Mobile.NavigationParameter;
using Brirefen.Statistics.Mobile.Services;
using Brirefen.Statistics.Units;
using Xamarin.Forms;
using Brirefen.Statistics.Mobile.Extensions;

namespace Brirefen.Statistics.Mobile.ViewModels
{
    /// <summary>
    /// Pairs a unit with the translation provider. Name is translated again on every read and is
    /// never cached, so it always reflects what the provider returns at that moment.
    /// </summary>
    public class UnitViewModel<TUnit> where TUnit : Unit
    {
        private readonly ITranslationProvider translationProvider;

        public UnitViewModel(ITranslationProvider translationProvider, TUnit unit)
        {
            this.translationProvider = translationProvider;
            Unit = unit;
        }

        public TUnit Unit { get; }
        public string Name => translationProvider.GetUnitTranslation(Unit.Name);
    }

    public class UnitSettingsPageViewModel : ViewModelBase
    {
        /// <summary>
        /// These keys are used both as the request argument to the unit provider and as dictionary
        /// keys, so LoadUnitsByMaterialStateGroup and NavigateToUnitSettingSelector must use the
        /// same constants.
        /// </summary>
        private const string MaterialStateGroupFiber = "Fiber";
        private const string MaterialStateGroupSliver = "Sliver";
        private const string MaterialStateGroupRoving = "Roving";
        private const string MaterialStateGroupYarn = "Yarn";

        /// <summary>
        /// Fiber fineness choices come from this fixed pair and not from the unit provider.
        /// </summary>
        private static readonly IEnumerable<TexUnit> FiberFinenessUnits = new[] {TexUnit.Dtex, TexUnit.Den};

        private readonly IUserSettingsService userSettingsService;
        private readonly ITranslationProvider translationProvider;
        private readonly IUnitProvider unitProvider;
        /// <summary>
        /// Read once in the constructor. It is used only to decide which list entry gets the
        /// default label and the IsDefault flag.
        /// </summary>
        private readonly UnitSettings defaultUnitSettings;
        private readonly string unitSettingsDefaultLabelText;
        /// <summary>
        /// Holds one unit list per material group key. It is filled only by
        /// LoadUnitsByMaterialStateGroup and read only when a selector page is opened.
        /// </summary>
        private readonly IDictionary<string, IList<Unit>> unitsByMaterialStateGroup;

        private string unitSettingFiberFinenessLabelText;
        private string unitSettingFiberLengthLabelText;
        private string unitSettingSliverLabelText;
        private string unitSettingRovingLabelText;
        private string unitSettingYarnLabelText;
        private UnitViewModel<TexUnit> unitSettingFiberFineness;
        private UnitViewModel<LengthUnit> unitSettingFiberLength;
        private UnitViewModel<TexUnit> unitSettingSliver;
        private UnitViewModel<TexUnit> unitSettingRoving;
        private UnitViewModel<TexUnit> unitSettingYarn;

        public string UnitSettingFiberFinenessLabelText
        {
            get => unitSettingFiberFinenessLabelText;
            private set => SetProperty(ref unitSettingFiberFinenessLabelText, value);
        }

        public UnitViewModel<TexUnit> UnitSettingFiberFineness
        {
            get => unitSettingFiberFineness;
            private set => SetProperty(ref unitSettingFiberFineness, value);
        }

        public UnitViewModel<TexUnit> UnitSettingSliver
        {
            get => unitSettingSliver;
            private set => SetProperty(ref unitSettingSliver, value);
        }

        public UnitViewModel<TexUnit> UnitSettingRoving
        {
            get => unitSettingRoving;
            private set => SetProperty(ref unitSettingRoving, value);
        }

        public UnitViewModel<TexUnit> UnitSettingYarn
        {
            get => unitSettingYarn;
            private set => SetProperty(ref unitSettingYarn, value);
        }

        public string UnitSettingFiberLengthLabelText
        {
            get => unitSettingFiberLengthLabelText;
            private set => SetProperty(ref unitSettingFiberLengthLabelText, value);
        }

        public UnitViewModel<LengthUnit> UnitSettingFiberLength
        {
            get => unitSettingFiberLength;
            private set => SetProperty(ref unitSettingFiberLength, value);
        }

        public string UnitSettingSliverLabelText
        {
            get => unitSettingSliverLabelText;
            private set => SetProperty(ref unitSettingSliverLabelText, value);
        }

        public string UnitSettingRovingLabelText
        {
            get => unitSettingRovingLabelText;
            private set => SetProperty(ref unitSettingRovingLabelText, value);
        }

        public string UnitSettingYarnLabelText
        {
            get => unitSettingYarnLabelText;
            private set => SetProperty(ref unitSettingYarnLabelText, value);
        }

        public UnitSettingsPageViewModel(ILoggerFactory loggerFactory, INavigationService navigationService,
            IUserDialogService userDialogService, IUserSettingsService userSettingsService,
            ITranslationProvider translationProvider, IIconService iconService, IMetrics metrics,
            IUnitProvider unitProvider, IViewModeService viewModeService)
            : base(navigationService, userDialogService, iconService, metrics, loggerFactory, viewModeService)
        {
            Guard.ArgumentNotNull(userSettingsService, nameof(userSettingsService));
            Guard.ArgumentNotNull(translationProvider, nameof(translationProvider));
            Guard.ArgumentNotNull(unitProvider, nameof(unitProvider));
            this.userSettingsService = userSettingsService;
            this.translationProvider = translationProvider;
            this.unitProvider = unitProvider;
            defaultUnitSettings = this.userSettingsService.DefaultUnitSettings;

            unitSettingsDefaultLabelText = this.translationProvider.GetApplicationTranslation("UnitSettingDefaultLabelText");
            unitsByMaterialStateGroup = new Dictionary<string, IList<Unit>>();

            // The page reports busy from construction until the first LoadDataAsync finishes.
            IsBusy = true;
        }

        public override async Task LoadDataAsync(bool isFirstTimeInitialization, INavigationParameters parameters)
        {
            IsBusy = true;
            // The labels and title are refreshed on every navigation, including Back, before any
            // branch below runs.
            LoadLocalizedTexts();

            if (parameters.GetNavigationMode() == NavigationMode.New)
            {
                // The groups must be loaded before any selector can open, because
                // NavigateToUnitSettingSelector indexes the dictionary directly.
                await LoadUnitsByMaterialStateGroup().ConfigureAwait(false);
                var unitSettings = await userSettingsService.GetUnitSettingsAsync().ConfigureAwait(false);
                UnitSettingFiberFineness = new UnitViewModel<TexUnit>(translationProvider, unitSettings.UnitSettingFiberFineness);
                UnitSettingFiberLength = new UnitViewModel<LengthUnit>(translationProvider, unitSettings.UnitSettingFiberLength);
                UnitSettingSliver = new UnitViewModel<TexUnit>(translationProvider, unitSettings.UnitSettingSliver);
                UnitSettingRoving = new UnitViewModel<TexUnit>(translationProvider, unitSettings.UnitSettingRoving);
                UnitSettingYarn = new UnitViewModel<TexUnit>(translationProvider, unitSettings.UnitSettingYarn);
            }
            else if (parameters.GetNavigationMode() == NavigationMode.Back)
            {
                // This runs when returning from the selector page. A null item, meaning nothing
                // was chosen, makes HandleSelection return without saving.
                var viewModel = GenericListSelectorNavigationParameter.GetSelectedGenericListItemViewModel(parameters);
                await HandleSelection(viewModel).ConfigureAwait(false);
            }

            // For any navigation mode other than New or Back, only the texts are reloaded before
            // busy is cleared.
            IsBusy = false;
        }

        private void LoadLocalizedTexts()
        {
            Title = translationProvider.GetApplicationTranslation("UnitSettings_Title");
            UnitSettingFiberFinenessLabelText = translationProvider.GetApplicationTranslation("UnitSettingFiberFinenessLabelText");
            UnitSettingFiberLengthLabelText = translationProvider.GetApplicationTranslation("UnitSettingFiberLengthLabelText");
            UnitSettingSliverLabelText = translationProvider.GetApplicationTranslation("UnitSettingSliverLabelText");
            UnitSettingRovingLabelText = translationProvider.GetApplicationTranslation("UnitSettingRovingLabelText");
            UnitSettingYarnLabelText = translationProvider.GetApplicationTranslation("UnitSettingYarnLabelText");
        }

        /// <summary>
        /// The Id on the item is the command parameter that FillGenericListItemViewModels stamped
        /// on every entry, so it names the setting to update. Dto holds the chosen unit and is cast
        /// to that setting's unit type.
        /// </summary>
        private async Task HandleSelection(GenericListItemViewModel selectedListItemViewModel)
        {
            if (selectedListItemViewModel == null)
            {
                return;
            }

            switch (selectedListItemViewModel.Id)
            {
                case "UnitSettingFiberFineness":
                    UnitSettingFiberFineness = new UnitViewModel<TexUnit>(translationProvider, (TexUnit) selectedListItemViewModel.Dto);
                    break;

                case "UnitSettingFiberLength":
                    UnitSettingFiberLength = new UnitViewModel<LengthUnit>(translationProvider, (LengthUnit) selectedListItemViewModel.Dto);
                    break;

                case "UnitSettingSliver":
                    UnitSettingSliver = new UnitViewModel<TexUnit>(translationProvider, (TexUnit) selectedListItemViewModel.Dto);
                    break;

                case "UnitSettingRoving":
                    UnitSettingRoving = new UnitViewModel<TexUnit>(translationProvider, (TexUnit) selectedListItemViewModel.Dto);
                    break;

                case "UnitSettingYarn":
                    UnitSettingYarn = new UnitViewModel<TexUnit>(translationProvider, (TexUnit) selectedListItemViewModel.Dto);
                    break;

                default:
                    // An unknown Id throws here, before anything is saved.
                    throw new NotSupportedException($"selectedListItemViewModel.Id={selectedListItemViewModel.Id ?? "<null>"} is not mappable");
            }

            // All five units are saved, even when only one of them changed.
            await SaveUnitSettings().ConfigureAwait(false);
        }

        /// <summary>
        /// Builds a full settings snapshot from the five current properties. Those properties are
        /// set only after a New load, so this assumes that load has already run.
        /// </summary>
        private async Task SaveUnitSettings()
        {
            var unitSettings = new UnitSettings
            {
                UnitSettingFiberFineness = UnitSettingFiberFineness.Unit,
                UnitSettingFiberLength = UnitSettingFiberLength.Unit,
                UnitSettingSliver = UnitSettingSliver.Unit,
                UnitSettingRoving = UnitSettingRoving.Unit,
                UnitSettingYarn = UnitSettingYarn.Unit
            };

            await userSettingsService.SetUnitSettingsAsync(unitSettings).ConfigureAwait(false);
        }

        /// <summary>
        /// A new Command is created each time this property is read. The command parameter must be
        /// one of the five setting keys handled below.
        /// </summary>
        public ICommand NavigateToUnitSettingSelectorCommand => new Command<string>(NavigateToUnitSettingSelector);

        private async void NavigateToUnitSettingSelector(string commandParameter)
        {
            string title;
            IEnumerable<GenericListItemViewModel> items;

            switch (commandParameter)
            {
                case "UnitSettingFiberFineness":
                    title = UnitSettingFiberFinenessLabelText;
                    // The stored default and the current unit are passed in so the list can flag
                    // which entry is the default and which is selected.
                    items = FillGenericListItemViewModels(FiberFinenessUnits, defaultUnitSettings.UnitSettingFiberFineness, UnitSettingFiberFineness.Unit, commandParameter);
                    break;

                case "UnitSettingFiberLength":
                    title = UnitSettingFiberLengthLabelText;
                    // Fiber length lists the units of the Fiber group. The indexer throws
                    // KeyNotFoundException if the groups have not been loaded.
                    var fibers = unitsByMaterialStateGroup[MaterialStateGroupFiber];
                    items = FillGenericListItemViewModels(fibers, defaultUnitSettings.UnitSettingFiberLength, UnitSettingFiberLength.Unit, commandParameter);
                    break;

                case "UnitSettingSliver":
                    title = UnitSettingSliverLabelText;
                    var slivers = unitsByMaterialStateGroup[MaterialStateGroupSliver];
                    items = FillGenericListItemViewModels(slivers, defaultUnitSettings.UnitSettingSliver, UnitSettingSliver.Unit, commandParameter);
                    break;

                case "UnitSettingRoving":
                    title = UnitSettingRovingLabelText;
                    var rovings = unitsByMaterialStateGroup[MaterialStateGroupRoving];
                    items = FillGenericListItemViewModels(rovings, defaultUnitSettings.UnitSettingRoving, UnitSettingRoving.Unit, commandParameter);
                    break;

                case "UnitSettingYarn":
                    title = UnitSettingYarnLabelText;
                    var yarn = unitsByMaterialStateGroup[MaterialStateGroupYarn];
                    items = FillGenericListItemViewModels(yarn, defaultUnitSettings.UnitSettingYarn, UnitSettingYarn.Unit, commandParameter);
                    break;

                default:
                    throw new NotSupportedException($"Setting property '{commandParameter}' is currently not supported");
            }

            // The title and items are packed into navigation parameters. The chosen item comes
            // back through the same parameter helper in LoadDataAsync's Back branch.
            var parameters = GenericListSelectorNavigationParameter.ToNavigationParameter(title, items);
            await NavigationService.NavigateWithoutAnimationAsync("GenericListSelectorPage", parameters).ConfigureAwait(false);
        }

        /// <summary>
        /// Select is lazy, so translations and item objects are produced only when the sequence is
        /// enumerated, and they are produced afresh on each enumeration. For example, if the
        /// localized name is "X" and the default label text is "Y", the default entry is shown as
        /// "X Y" and the others as "X".
        /// </summary>
        private IEnumerable<GenericListItemViewModel> FillGenericListItemViewModels(IEnumerable<Unit> units, Unit defaultUnit, Unit selectedUnit, string commandParameter)
        {
            return units.Select(unit =>
            {
                // The static object.Equals treats two nulls as equal and one null as unequal.
                // Otherwise it defers to the unit's own Equals.
                var isDefault = Equals(defaultUnit, unit);
                var localizedName = translationProvider.GetUnitTranslation(unit.Name);

                return new GenericListItemViewModel
                {
                    Id = commandParameter,
                    Name = isDefault ? $"{localizedName} {unitSettingsDefaultLabelText}" : localizedName,
                    Dto = unit,
                    IsDefault = isDefault,
                    IsSelected = Equals(selectedUnit, unit)
                };
            });
        }

        private async Task LoadUnitsByMaterialStateGroup()
        {
            // The dictionary is cleared, then the four groups are fetched one after another. If
            // one fetch fails, the groups fetched before it stay in the dictionary and the rest
            // are missing.
            unitsByMaterialStateGroup.Clear();
            unitsByMaterialStateGroup[MaterialStateGroupFiber] = await unitProvider.GetUnitsByMaterialStateGroupAsync(MaterialStateGroupFiber).ConfigureAwait(false);
            unitsByMaterialStateGroup[MaterialStateGroupSliver] = await unitProvider.GetUnitsByMaterialStateGroupAsync(MaterialStateGroupSliver).ConfigureAwait(false);
            unitsByMaterialStateGroup[MaterialStateGroupRoving] = await unitProvider.GetUnitsByMaterialStateGroupAsync(MaterialStateGroupRoving).ConfigureAwait(false);
            unitsByMaterialStateGroup[MaterialStateGroupYarn] = await unitProvider.GetUnitsByMaterialStateGroupAsync(MaterialStateGroupYarn).ConfigureAwait(false);
        }
    }
}
