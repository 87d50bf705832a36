/*
 * Drives the interactive table screen. It loads the table data and any saved filter, exposes the
 * count, count range, unit, USP and group selection to bindings, and turns each edit into changes
 * on Data followed by saving the filter and recalculating. Group and characteristic view models
 * report their edits through the internal methods. Every change handler does nothing while
 * isMerging is set or the service is calculating, so results written back during loading or
 * recalculation do not start another round. LoadDataAsync must run first, because the handlers
 * dereference Data.
 */
using Prism.Mvvm;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Brirefen.Statistics.Core.Contract.Domain;
using Brirefen.Statistics.Core.Contract.InteractiveTable;
using Brirefen.Statistics.Core.Contract.Providers;
using Brirefen.Statistics.Core.Contract.Services;
using Brirefen.Statistics.Helpers;
using Brirefen.Statistics.Logging.Contract;
using Brirefen.Statistics.Mobile.Extensions;
using Brirefen.Statistics.Mobile.NavigationParameter;

namespace Brirefen.Statistics.Mobile.ViewModels.InteractiveTable
{
    /// <summary>
    /// Interactive Table View model.
    /// </summary>
    /// <seealso cref="Prism.Mvvm.BindableBase" />
    public class InteractiveTableViewModel : BindableBase, ILoadable
    {
        #region private fields

        //shell
        private readonly INavigationService navigationService;

        //providers
        private readonly ITranslationProvider translationProvider;

        //services
        private readonly IInteractiveTableService interactiveTableService;
        /// <summary>
        /// Loads and stores the table filter, which is saved before each calculation and merged
        /// into the data on load.
        /// </summary>
        private readonly IFilterService filterService;
        private readonly ILogger logger;

        /// <summary>
        /// The count
        /// </summary>
        private double? count;

        /// <summary>
        /// The precise count
        /// </summary>
        private double? preciseCount;

        /// <summary>
        /// The count range start
        /// </summary>
        private double countRangeStart;

        /// <summary>
        /// The count range end
        /// </summary>
        private double countRangeEnd;

        /// <summary>
        /// The count range
        /// </summary>
        private string countRange;

        /// <summary>
        /// The is count range valid
        /// </summary>
        private bool isCountRangeValid;

        /// <summary>
        /// The unit
        /// </summary>
        private TranslatedItem unit;

        /// <summary>
        /// The units
        /// </summary>
        private IList<TranslatedItem> units;

        /// <summary>
        /// The selected filter criterias
        /// </summary>
        private string selectedFilterCriterias;

        /// <summary>
        /// The usp
        /// </summary>
        private int? usp;

        /// <summary>
        /// The is usp range valid
        /// </summary>
        private bool isUspRangeValid;

        /// <summary>
        /// The all selected
        /// </summary>
        private bool? allSelected;

        /// <summary>
        /// The is merging
        /// </summary>
        private bool isMerging;

        /// <summary>
        /// The is selecting
        /// </summary>
        private bool isSelecting;

        #endregion private fields

        #region constructor

        public InteractiveTableViewModel(
            INavigationService navigationService,
            ITranslationProvider translationProvider,
            IInteractiveTableService interactiveTableService,
            IFilterService filterService,
            ILoggerFactory loggerFactory)
        {
            Guard.ArgumentNotNull(navigationService, nameof(navigationService));
            Guard.ArgumentNotNull(translationProvider, nameof(translationProvider));
            Guard.ArgumentNotNull(interactiveTableService, nameof(interactiveTableService));
            Guard.ArgumentNotNull(filterService, nameof(filterService));
            Guard.ArgumentNotNull(loggerFactory, nameof(loggerFactory));

            this.navigationService = navigationService;
            this.translationProvider = translationProvider;
            this.interactiveTableService = interactiveTableService;
            this.filterService = filterService;
            this.logger = loggerFactory.CreateLogger(GetType());

            // Both commands run async methods; ChangeUnitAsync opens the unit picker and
            // SelectAllAsync toggles every group.
            this.SelectAllCommand = new AsyncCommand(this.SelectAllAsync);
            this.ChangeUnitCommand = new AsyncCommand(this.ChangeUnitAsync);
        }

        #endregion constructor

        #region public properties

        /// <summary>
        /// Gets the groups.
        /// </summary>
        /// <value>
        /// The groups.
        /// </value>
        public ObservableCollection<InteractiveTableGroupViewModel> Groups { get; } = new ObservableCollection<InteractiveTableGroupViewModel>();

        /// <summary>
        /// Gets the count.
        /// </summary>
        /// <value>
        /// The count.
        /// </value>
        public double? Count
        {
            get
            {
                return this.count;
            }

            set
            {
                if (SetProperty(ref this.count, value))
                {
                    // The range check runs first, so IsCountRangeValid is already current when the
                    // recalculation starts.
                    this.ValidateCountRange();
                    this.OnCountChanged();
                }
            }
        }

        /// <summary>
        /// Gets the count range.
        /// </summary>
        /// <value>
        /// The count range.
        /// </value>
        public string CountRange
        {
            get
            {
                return this.countRange;
            }

            private set
            {
                SetProperty(ref this.countRange, value);
            }
        }

        /// <summary>
        /// Gets the count range start.
        /// </summary>
        /// <value>
        /// The count range start.
        /// </value>
        public double CountRangeStart
        {
            get { return this.countRangeStart; }
            set
            {
                if (SetProperty(ref this.countRangeStart, value))
                {
                    // Either bound changing rebuilds the display text and rechecks the count. Both
                    // need Unit to be set, because SetCountRange reads Unit.TranslatedText.
                    this.SetCountRange();
                    this.ValidateCountRange();
                }
            }
        }

        /// <summary>
        /// Gets the count range end.
        /// </summary>
        /// <value>
        /// The count range end.
        /// </value>
        public double CountRangeEnd
        {
            get { return this.countRangeEnd; }
            set
            {
                if (SetProperty(ref this.countRangeEnd, value))
                {
                    this.SetCountRange();
                    this.ValidateCountRange();
                }
            }
        }

        /// <summary>
        /// Gets the is count range valid.
        /// </summary>
        /// <value>
        /// The is count range valid.
        /// </value>
        public bool IsCountRangeValid
        {
            get
            {
                return this.isCountRangeValid;
            }

            private set
            {
                SetProperty(ref this.isCountRangeValid, value);
            }
        }

        /// <summary>
        /// Gets the unit.
        /// </summary>
        /// <value>
        /// The unit.
        /// </value>
        public TranslatedItem Unit
        {
            get { return this.unit; }
            set
            {
                if (SetProperty(ref this.unit, value))
                {
                    OnUnitChanged();
                }
            }
        }

        /// <summary>
        /// Gets the units.
        /// </summary>
        /// <value>
        /// The units.
        /// </value>
        public IList<TranslatedItem> Units
        {
            get { return this.units; }
            set
            {
                if (SetProperty(ref this.units, value))
                {
                    // HasUnits is computed from units, so its binding must be refreshed
                    // explicitly.
                    this.RaisePropertyChanged(nameof(HasUnits));
                }
            }
        }

        /// <summary>
        /// Gets the selected filter criterias.
        /// </summary>
        /// <value>
        /// The selected filter criterias.
        /// </value>
        public string SelectedFilterCriterias
        {
            get { return this.selectedFilterCriterias; }
            set
            {
                SetProperty(ref this.selectedFilterCriterias, value);
            }
        }

        /// <summary>
        /// Gets the usp.
        /// </summary>
        /// <value>
        /// The usp.
        /// </value>
        public int? Usp
        {
            get { return this.usp; }
            set
            {
                if (SetProperty(ref this.usp, value))
                {
                    this.OnUspChanged();
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is usp range valid.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is usp range valid; otherwise, <c>false</c>.
        /// </value>
        public bool IsUspRangeValid
        {
            get { return this.isUspRangeValid; }

            private set { SetProperty(ref this.isUspRangeValid, value); }
        }

        /// <summary>
        /// Gets whether all groups are selected.
        /// </summary>
        /// <value>
        /// <c>true</c> if all groups are selected, <c>false</c> if none is selected; otherwise, <c>null</c>.
        /// </value>
        public bool? AllSelected
        {
            get { return this.allSelected; }
            private set { SetProperty(ref this.allSelected, value); }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is selecting.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is selecting; otherwise, <c>false</c>.
        /// </value>
        public bool IsSelecting
        {
            get => this.isSelecting;
            private set { SetProperty(ref this.isSelecting, value); }
        }

        /// <summary>
        /// Gets a value indicating whether this instance has units.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance has units; otherwise, <c>false</c>.
        /// </value>
        public bool HasUnits => this.units != null && this.units.Count > 1;

        /// <summary>
        /// Gets the data.
        /// </summary>
        /// <value>
        /// The data.
        /// </value>
        public InteractiveTableData Data { get; private set; }

        #endregion public properties

        #region public command properties

        /// <summary>
        /// Gets the select all command.
        /// </summary>
        /// <value>
        /// The select all command.
        /// </value>
        public IAsyncCommand SelectAllCommand { get; }

        public IAsyncCommand ChangeUnitCommand { get; }

        #endregion public command properties

        #region public member methods

        public async Task LoadDataAsync(bool isFirstTimeInitialization, INavigationParameters parameters)
        {
            // The fresh data is loaded first, then any saved filter is applied to it, so earlier
            // user choices replace the service defaults.
            this.Data = await this.interactiveTableService.GetInteractiveTableDataAsync().ConfigureAwait(false);
            var filter = await this.filterService.GetInteractiveTableFilterAsync(EFilterType.InteractiveTable).ConfigureAwait(false);
            if (filter != null)
            {
                this.Data.MergeFilter(filter);
            }

            // While the flag is set, any change handler reached during the merge returns early, so
            // loading does not write back into Data or recalculate.
            this.isMerging = true;
            this.MergeData(this.Data);
            this.isMerging = false;

            // Selection, count range and USP range are checked only after the merge, because they
            // read the merged groups and values.
            ReevaluateAllSelected();
            this.ValidateCountRange();
            this.ValidateUspRange();

            // A recalculation is needed only when a saved filter changed the data. It is skipped
            // if a calculation is already running.
            if (filter != null && !this.interactiveTableService.IsCalculating)
            {
                await this.RecalculateAsync().ConfigureAwait(false);
            }

            // When returning from the unit picker, the chosen item's Dto holds the unit's
            // OriginalText, as set in ChangeUnitAsync.
            if (parameters.GetNavigationMode() == NavigationMode.Back)
            {
                var selectedUnit = GenericListSelectorNavigationParameter.GetSelectedGenericListItemViewModel(parameters);
                if (selectedUnit != null)
                {
                    // Single throws unless exactly one unit matches by ordinal comparison. Setting
                    // Unit here runs OnUnitChanged, which converts the count and recalculates.
                    this.Unit = this.Units.Single(c => string.Equals(c.OriginalText, (string)selectedUnit.Dto, StringComparison.Ordinal));
                }
            }
        }

        private async Task ChangeUnitAsync()
        {
            var title = this.translationProvider.GetApplicationTranslation("InteractiveTable_UnitSelectionTitle");
            var genericListItems = new List<GenericListItemViewModel>();
            foreach (var unit in this.Units)
            {
                // Needs Unit and Data to be set. Matching is by OriginalText, not translated text,
                // so each item can be matched back after navigation.
                var isSelected = string.Equals(unit.OriginalText, this.Unit.OriginalText, StringComparison.Ordinal);
                var isDefault = string.Equals(unit.OriginalText, this.Data.DefaultUnit, StringComparison.Ordinal);
                var genericListItem = new GenericListItemViewModel
                {
                    Name = unit.TranslatedText,
                    IsSelected = isSelected,
                    Dto = unit.OriginalText,
                    IsDefault = isDefault
                };
                genericListItems.Add(genericListItem);
            }

            var parameter = GenericListSelectorNavigationParameter.ToNavigationParameter(title, genericListItems);
            await this.navigationService.NavigateWithoutAnimationAsync("GenericListSelectorPage", parameter).ConfigureAwait(false);
        }

        private async Task SelectAllAsync()
        {
            this.IsSelecting = true;

            // null or false selects every group and true deselects them all. For example, a
            // partial selection (null) becomes all selected.
            var value = !this.AllSelected.HasValue || !this.AllSelected.Value;
            foreach (var group in this.Groups)
            {
                // Each assignment goes back through GroupSelectionChanged, which updates
                // visibility in Data and reevaluates AllSelected for every group.
                group.IsSelected = value;
            }

            // Setting the result directly ensures the final state is exactly value, even with no
            // groups.
            AllSelected = value;

            this.IsSelecting = false;
        }

        #endregion public member methods

        #region internal methods

        internal void GroupSelectionChanged(InteractiveTableGroupViewModel interactiveTableGroupViewModel)
        {
            // A group's selection is stored in the data as its visibility.
            this.Data.GetGroup(interactiveTableGroupViewModel).IsVisible = interactiveTableGroupViewModel.IsSelected;

            ReevaluateAllSelected();
        }

        private void ReevaluateAllSelected()
        {
            bool? value = null;
            // With no groups, both checks pass and the second one wins, so AllSelected ends as
            // false. With a mix of selected and unselected groups, it stays null.
            if (this.Groups.All(c => c.IsSelected))
            {
                value = true;
            }

            if (this.Groups.All(c => !c.IsSelected))
            {
                value = false;
            }

            this.AllSelected = value;
        }

        internal void GroupUspChanged(InteractiveTableGroupViewModel interactiveTableGroupViewModel)
        {
            if (!this.isMerging && !this.interactiveTableService.IsCalculating)
            {
                this.logger.Info($"Group '{interactiveTableGroupViewModel.GroupName}' USP has changed to '{interactiveTableGroupViewModel.Usp}'. Recalculate...");

                // A group USP that differs from the table-wide USP means the table USP no longer
                // applies, so it is cleared.
                if (interactiveTableGroupViewModel.Usp != this.Usp)
                {
                    this.Data.Usp = null;
                }

                //update group usp from vm model
                var groupDto = this.Data.GetGroup(interactiveTableGroupViewModel);
                groupDto.Usp = interactiveTableGroupViewModel.Usp;

                //reset all values
                foreach (var characteristic in groupDto.Characteristics)
                {
                    characteristic.Usp = new InteractiveTableUspValue(interactiveTableGroupViewModel.Usp, EuspRange.Less);
                    characteristic.Value = null;
                }

                this.ValidateUspRange();
                this.Recalculate();
            }
        }

        internal void CharacteristicValueChanged(InteractiveTableGroupViewModel interactiveTableGroupViewModel, InteractiveTableCharacteristicViewModel interactiveTableCharacteristicViewModel)
        {
            if (!this.isMerging && !this.interactiveTableService.IsCalculating)
            {
                this.logger.Info($"Characteristic '{interactiveTableCharacteristicViewModel.Name}' value has changed to '{interactiveTableCharacteristicViewModel.Value}'. Recalculate...");

                // A typed value replaces this characteristic's USP. The group and table USPs are
                // cleared as well, since they no longer describe every characteristic.
                var characteristicDto = this.Data.GetCharacteristic(interactiveTableGroupViewModel, interactiveTableCharacteristicViewModel);
                characteristicDto.Value = interactiveTableCharacteristicViewModel.Value;
                characteristicDto.Usp = new InteractiveTableUspValue(null);
                this.Data.GetGroup(interactiveTableGroupViewModel).Usp = null;
                this.Data.Usp = null;

                this.Recalculate();
            }
        }

        internal void CharacteristicUspChanged(InteractiveTableGroupViewModel interactiveTableGroupViewModel, InteractiveTableCharacteristicViewModel interactiveTableCharacteristicViewModel)
        {
            if (!this.isMerging && !this.interactiveTableService.IsCalculating)
            {
                this.logger.Info($"Characteristic '{interactiveTableCharacteristicViewModel.Name}' USP has changed to '{interactiveTableCharacteristicViewModel.Usp}'. Recalculate...");

                var characteristicDto = this.Data.GetCharacteristic(interactiveTableGroupViewModel, interactiveTableCharacteristicViewModel);
                // This is the reverse of a value edit: the characteristic keeps its new USP and
                // loses its value, and the group and table USPs are cleared.
                characteristicDto.Usp = new InteractiveTableUspValue(interactiveTableCharacteristicViewModel.Usp.Value);
                characteristicDto.Value = null;
                this.Data.GetGroup(interactiveTableGroupViewModel).Usp = null;
                this.Data.Usp = null;

                // USP edits are range-checked before recalculation so IsUspRangeValid reflects the
                // new value.
                this.ValidateUspRange();
                this.Recalculate();
            }
        }

        internal void CharacteristicUnitChanged(InteractiveTableGroupViewModel interactiveTableGroupViewModel, InteractiveTableCharacteristicViewModel interactiveTableCharacteristicViewModel)
        {
            this.logger.Info($"Characteristic '{interactiveTableCharacteristicViewModel.Name}' unit has changed to '{interactiveTableCharacteristicViewModel.Unit}'. Recalculate...");

            if (!this.isMerging && !this.interactiveTableService.IsCalculating)
            {
                var characteristicDto = this.Data.GetCharacteristic(interactiveTableGroupViewModel, interactiveTableCharacteristicViewModel);
                characteristicDto.Unit = interactiveTableCharacteristicViewModel.Unit;
                // Only the value is cleared; USPs stay, so the recalculation derives a new value
                // in the new unit.
                characteristicDto.Value = null;
                this.Recalculate();
            }
        }

        internal async Task NavigateToChartAsync(string statisticId)
        {
            // Passes the statistic id and true to the chart popup parameters.
            var parameters = ChartPopUpNavigationParameters.GetParameters(statisticId, true, null);
            await this.navigationService.NavigateWithoutAnimationAsync("ChartPopUp", parameters).ConfigureAwait(false);
        }

        #endregion internal methods

        #region private methods

        private void OnUnitChanged()
        {
            if (!this.isMerging && !this.interactiveTableService.IsCalculating)
            {
                this.logger.Info($"Unit has changed to '{this.Unit}'.");

                // The old unit must be read before it is overwritten, because the conversion needs
                // both units.
                var originalUnit = this.Data.Unit;
                this.Data.Unit = this.Unit;

                // preciseCount is preferred so that a chain of unit changes converts the last
                // conversion result rather than Count.
                var lastCount = this.preciseCount ?? this.Count;
                // The converted count is stored in both Data and preciseCount. Count itself is not
                // assigned here, so OnCountChanged is not triggered.
                this.Data.Count = this.preciseCount = this.interactiveTableService.ChangeUnit(originalUnit.OriginalText, this.Data.Unit.OriginalText, lastCount);

                // Every characteristic value in every group is cleared, so all values are
                // recomputed in the new unit.
                foreach (var group in this.Data.Groups)
                {
                    foreach (var characteristic in group.Characteristics)
                    {
                        characteristic.Value = null;
                    }
                }

                this.Recalculate();
            }
        }

        private void OnCountChanged()
        {
            if (!this.isMerging && !this.interactiveTableService.IsCalculating)
            {
                this.logger.Info($"Count has changed to '{this.Count}'. Recalculate...");

                this.Data.Count = this.Count;
                // A typed count discards the previous conversion result, so later unit changes
                // start from this value.
                this.preciseCount = null;
                this.Data.Usp = null;

                // A new count clears the table USP, every group USP and every characteristic USP.
                foreach (var group in this.Data.Groups)
                {
                    //reset all value
                    group.Usp = null;
                    foreach (var characteristic in group.Characteristics)
                    {
                        characteristic.Usp = new InteractiveTableUspValue(null);
                    }
                }

                this.Recalculate();
            }
        }

        private void OnUspChanged()
        {
            if (!this.isMerging && !this.interactiveTableService.IsCalculating)
            {
                this.logger.Info($"USP was changed to '{this.Usp}'. Recalculate...");

                // The table USP is copied to every group and characteristic, and their values are
                // cleared so the calculation derives them.
                this.Data.Usp = this.Usp;

                foreach (var group in this.Data.Groups)
                {
                    group.Usp = this.Data.Usp;
                    foreach (var characteristic in group.Characteristics)
                    {
                        characteristic.Usp = new InteractiveTableUspValue(this.Usp);
                        characteristic.Value = null;
                    }
                }

                this.ValidateUspRange();
                this.Recalculate();
            }
        }

        /// <summary>
        /// Lets the synchronous property-change handlers start a recalculation without awaiting it.
        /// </summary>
        private async void Recalculate()
        {
            await this.RecalculateAsync().ConfigureAwait(false);
        }

        private async Task RecalculateAsync()
        {
            // The flag stays set for the whole save-calculate-merge sequence, so the merge does
            // not trigger further recalculations. The finally block clears it even when saving or
            // calculating throws.
            this.isMerging = true;

            try
            {
                // The current state is saved as the filter before calculating, so LoadDataAsync
                // can restore it later.
                var interactiveTableFilter = this.Data.ToFilter();
                await this.filterService.SetInteractiveTableFilterAsync(EFilterType.InteractiveTable, interactiveTableFilter).ConfigureAwait(false);

                // Data is replaced by the calculated result, and that result is what the handlers
                // edit next time.
                this.Data = await this.interactiveTableService.CalculateAsync(this.Data).ConfigureAwait(false);
                this.MergeData(this.Data);
            }
            finally
            {
                this.isMerging = false;
            }
        }

        private void SetCountRange()
        {
            // The bounds may be entered in either order. For example, start 10 and end 2 with unit
            // text kg gives "(2-10kg)".
            var start = Math.Min(this.CountRangeStart, this.CountRangeEnd);
            var end = Math.Max(this.CountRangeStart, this.CountRangeEnd);
            var unit = this.Unit.TranslatedText;
            this.CountRange = $"({start}-{end}{unit})";
        }

        private void ValidateCountRange()
        {
            // No count counts as valid. Otherwise the count must lie within the bounds, inclusive
            // and in either order. For example, bounds 10 and 2 with count 5 are valid, and count
            // 11 is not.
            this.IsCountRangeValid = !this.Count.HasValue || (Math.Min(this.CountRangeStart, this.CountRangeEnd) <= this.Count
                                                              && this.Count <= Math.Max(this.CountRangeStart, this.CountRangeEnd));
        }

        private void ValidateUspRange()
        {
            try
            {
                // The list collects the table USP, each group's USP and each characteristic's USP
                // value. Example: 50, null and 3 fail because 3 is below 5.
                var uspValues = new List<int?>();
                uspValues.Add(this.Data.Usp);
                uspValues.AddRange(this.Data.Groups.Select(c => c.Usp));
                uspValues.AddRange(this.Data.Groups.SelectMany(g => g.Characteristics.Select(c => c.Usp.Value)));
                this.IsUspRangeValid = uspValues.All(IsUspInRange);
            }
            catch (Exception e)
            {
                this.logger.Debug(e.ToString());
            }
        }

        private static bool IsUspInRange(int? usp)
        {
            // The valid range is 5 to 95 inclusive, and null counts as valid. For example, 4 fails
            // while 5 and 95 pass.
            return usp == null || (5 <= usp && usp <= 95);
        }

        #endregion private methods
    }
}
