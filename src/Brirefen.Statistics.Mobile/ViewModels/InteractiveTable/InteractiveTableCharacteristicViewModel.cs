/*
 * Holds one characteristic row of the interactive table as a bindable view model: its names,
 * value, provisional flag, statistic id, unit choices, per-unit decimal limits and USP value.
 * Changes that matter to the table are reported upward to the owning group view model, with value
 * changes, USP changes and unit toggles each calling a matching method on the parent. Two async
 * commands carry the user actions: one opens the chart for the statistic id, and the other cycles
 * through the available units and refreshes the active decimal limit from the per-unit dictionary.
 */
namespace Brirefen.Statistics.Mobile.ViewModels.InteractiveTable
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using System.Threading.Tasks;
    using JetBrains.Annotations;
    using Prism.Mvvm;
    using Brirefen.Statistics.Core.Contract.Domain;
    using Brirefen.Statistics.Helpers;
    using Brirefen.Statistics.Mobile.Domain;

    [DebuggerDisplay("InteractiveTableCharacteristicViewModel: Characteristic={this.Name}, StatisticId={this.StatisticId}")]
    public class InteractiveTableCharacteristicViewModel : BindableBase
    {
        /// <summary>
        /// The owning group receives the value, USP and unit change notifications and performs
        /// chart navigation, so it is required and set once in the constructor.
        /// </summary>
        [NotNull]
        private readonly InteractiveTableGroupViewModel parentViewModel;

        private TranslatedItem name;
        private TranslatedItem nameLong;
        private bool isProvisional;
        private string statisticId;
        private double? value;
        /// <summary>
        /// Maximum decimal places keyed by a unit's OriginalText; ToggleUnitAsync looks up the
        /// newly chosen unit here, so every unit in Units needs an entry.
        /// </summary>
        private IDictionary<string, int> maxDecimals;
        /// <summary>
        /// Decimal limit for the unit currently shown, replaced from MaxDecimals each time the unit
        /// is toggled.
        /// </summary>
        private int activeMaxDecimal;
        private TranslatedItem unit;
        private IList<TranslatedItem> units;
        private InteractiveTableUspValueViewModel usp;

        public InteractiveTableCharacteristicViewModel([NotNull] InteractiveTableGroupViewModel parentViewModel)
        {
            Guard.ArgumentNotNull(parentViewModel, nameof(parentViewModel));

            this.parentViewModel = parentViewModel;

            // Both commands are created once and run private methods that rely on the parent
            // stored just above.
            this.NavigateToChartCommand = new AsyncCommand(this.NavigateToChartAsync);
            this.ToggleUnitCommand = new AsyncCommand(this.ToggleUnitAsync);
        }

        [NotNull]
        public IAsyncCommand NavigateToChartCommand { get; }
        
        public IAsyncCommand ToggleUnitCommand { get; }

        public TranslatedItem Name
        {
            get
            {
                return this.name;
            }

            set
            {
                this.SetProperty(ref this.name, value);
            }
        }

        public TranslatedItem NameLong
        {
            get
            {
                return this.nameLong;
            }

            set
            {
                this.SetProperty(ref this.nameLong, value);
            }
        }

        public bool IsProvisional
        {
            get
            {
                return this.isProvisional;
            }

            set
            {
                this.SetProperty(ref this.isProvisional, value);
            }
        }

        public string StatisticId
        {
            get
            {
                return this.statisticId;
            }

            set
            {
                this.SetProperty(ref this.statisticId, value);
            }
        }

        public double? Value
        {
            get
            {
                return this.value;
            }

            set
            {
                // SetProperty returns true only when the new value differs, so the parent hears
                // about real changes only, not about assigning the same value again.
                if (this.SetProperty(ref this.value, value))
                {
                    this.OnValueChanged();
                }
            }
        }

        public IDictionary<string, int> MaxDecimals
        {
            get
            {
                return this.maxDecimals;
            }

            set
            {
                this.SetProperty(ref this.maxDecimals, value);
            }
        }

        public int ActiveMaxDecimal
        {
            get
            {
                return this.activeMaxDecimal;
            }

            set
            {
                this.SetProperty(ref this.activeMaxDecimal, value);
            }
        }
        
        public TranslatedItem Unit
        {
            get
            {
                return this.unit;
            }

            set
            {
                this.SetProperty(ref this.unit, value);
            }
        }

        public IList<TranslatedItem> Units
        {
            get
            {
                return this.units;
            }

            set
            {
                // HasUnits is computed from Units and has no backing field, so its change
                // notification has to be raised here whenever the list is replaced.
                if (this.SetProperty(ref this.units, value))
                {
                    this.RaisePropertyChanged(nameof(HasUnits));
                }
            }
        }

        /// <summary>
        /// True only with two or more units, because a single unit leaves nothing to toggle to.
        /// </summary>
        public bool HasUnits => Units.Count > 1;

        public InteractiveTableUspValueViewModel Usp
        {
            get
            {
                return this.usp;
            }

            set
            {
                this.SetProperty(ref this.usp, value);
            }
        }

        private void OnValueChanged()
        {
            this.parentViewModel.CharacteristicValueChanged(this);
        }

        /// <summary>
        /// Raises Usp without assigning it, so bindings on the nested USP object refresh even
        /// though the reference here is unchanged; the parent is told afterwards.
        /// </summary>
        internal void OnUspChanged([NotNull] InteractiveTableUspValueViewModel interactiveTableUspValueViewModel)
        {
            this.RaisePropertyChanged(nameof(this.Usp));

            this.parentViewModel.CharacteristicUspChanged(this);
        }

        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", Justification = "No the resources are not hardcoded.")]
        private async Task NavigateToChartAsync()
        {
            // Without a statistic id there is no chart to open, so the command does nothing.
            if (!string.IsNullOrEmpty(this.StatisticId))
            {
                await this.parentViewModel.NavigateToChartAsync(this.StatisticId).ConfigureAwait(false);
            }
        }

        private async Task ToggleUnitAsync()
        {
            if (HasUnits)
            {
                // Finds the current unit by ordinal match on OriginalText; Single throws if no
                // entry or more than one entry matches.
                var actualUnit = Units.Single(c => string.Equals(c.OriginalText, this.Unit.OriginalText, StringComparison.Ordinal));
                var actualUnitIndex = Units.IndexOf(actualUnit);
                // Wraps around to the start: with three units, index 2 gives (2 + 1) % 3 = 0, so
                // the first unit comes next.
                var nextUnitIndex = (actualUnitIndex + 1) % Units.Count;
                this.Unit = Units[nextUnitIndex];
                // The dictionary indexer throws KeyNotFoundException if MaxDecimals has no entry
                // for the new unit.
                this.ActiveMaxDecimal = this.MaxDecimals[this.Unit.OriginalText];

                // The parent is told only after Unit and ActiveMaxDecimal are both updated, so it
                // sees the complete new state.
                this.parentViewModel.CharacteristicUnitChanged(this);
            }
        }
    }
}
