/*
 * Backs one group row of the interactive table: it holds the group's display data, USP, selection
 * state and characteristic rows, and passes every change on to the InteractiveTableViewModel it
 * was created with. Selection is toggled through SelectCommand. The IsSelected and Usp setters
 * notify the parent only when SetProperty reports a real change. Characteristic rows report their
 * edits through the internal Characteristic* methods, which add this group so the parent can find
 * the matching data.
 */
using Prism.Mvvm;
using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Threading.Tasks;
using Brirefen.Statistics.Core.Contract.Domain;
using Brirefen.Statistics.Helpers;

namespace Brirefen.Statistics.Mobile.ViewModels.InteractiveTable
{
    [DebuggerDisplay("InteractiveTableGroupViewModel: Group={this.GroupName}")]
    public class InteractiveTableGroupViewModel : BindableBase
    {
        #region private fields

        private TranslatedItem brirefenProduct;
        private string brirefenProductIconKey;
        private TranslatedItem groupName;
        private int? usp;
        private bool isSelected;

        #endregion private fields

        #region constructor

        public InteractiveTableGroupViewModel(InteractiveTableViewModel parentViewModel)
        {
            // A parent is required because every selection, USP and characteristic change is
            // forwarded to it.
            Guard.ArgumentNotNull(parentViewModel, nameof(parentViewModel));

            this.ParentViewModel = parentViewModel;
            this.SelectCommand = new AsyncCommand(this.SelectionChangedAsync);
        }

        #endregion constructor

        #region public properties

        public TranslatedItem BrirefenProduct
        {
            get { return this.brirefenProduct; }
            set { SetProperty(ref this.brirefenProduct, value); }
        }

        public string BrirefenProductIconKey
        {
            get { return this.brirefenProductIconKey; }
            set { SetProperty(ref this.brirefenProductIconKey, value); }
        }

        public TranslatedItem GroupName
        {
            get { return this.groupName; }
            set { SetProperty(ref this.groupName, value); }
        }

        public int? Usp
        {
            get { return this.usp; }
            set
            {
                // Reassigning the same USP returns false from SetProperty, so no recalculation is
                // started for it.
                if (SetProperty(ref this.usp, value))
                {
                    this.OnUspChanged();
                }
            }
        }

        /// <summary>
        /// The collection instance never changes, so bindings keep working and only its contents
        /// change.
        /// </summary>
        public ObservableCollection<InteractiveTableCharacteristicViewModel> Characteristics { get; } = new ObservableCollection<InteractiveTableCharacteristicViewModel>();

        public bool IsSelected
        {
            get { return this.isSelected; }
            set
            {
                // Only a real change reaches the parent, which writes the group's visibility into
                // its data and reevaluates the select-all state.
                if (SetProperty(ref this.isSelected, value))
                {
                    OnSelectionChanged();
                }
            }
        }

        #endregion public properties

        #region public command properties

        public IAsyncCommand SelectCommand { get; }

        #endregion public command properties

        #region internal properties

        internal InteractiveTableViewModel ParentViewModel { get; }

        #endregion internal properties

        #region internal methods

        /// <summary>
        /// Characteristic rows call these forwarders. This group is added as the first argument so
        /// the parent can locate the characteristic inside this group's data.
        /// </summary>
        internal void CharacteristicValueChanged(InteractiveTableCharacteristicViewModel interactiveTableCharacteristicViewModel)
        {
            this.ParentViewModel.CharacteristicValueChanged(this, interactiveTableCharacteristicViewModel);
        }

        internal void CharacteristicUspChanged(InteractiveTableCharacteristicViewModel interactiveTableCharacteristicViewModel)
        {
            this.ParentViewModel.CharacteristicUspChanged(this, interactiveTableCharacteristicViewModel);
        }

        internal void CharacteristicUnitChanged(InteractiveTableCharacteristicViewModel interactiveTableCharacteristicViewModel)
        {
            this.ParentViewModel.CharacteristicUnitChanged(this, interactiveTableCharacteristicViewModel);
        }

        /// <summary>
        /// Chart navigation is delegated to the parent, which owns the navigation service.
        /// </summary>
        internal async Task NavigateToChartAsync(string statisticsId)
        {
            await this.ParentViewModel.NavigateToChartAsync(statisticsId).ConfigureAwait(false);
        }

        #endregion internal methods

        #region private methods
        private async Task SelectionChangedAsync()
        {
            // The toggle goes through the IsSelected setter, so the parent is notified exactly as
            // if the property had been bound directly.
            this.IsSelected = !this.IsSelected;
        }

        private void OnSelectionChanged()
        {
            this.ParentViewModel.GroupSelectionChanged(this);
        }

        private void OnUspChanged()
        {
            this.ParentViewModel.GroupUspChanged(this);
        }

        #endregion private methods
    }
}
