/*
 * Holds one USP value and its range for a characteristic row. A change of Value is reported to the
 * owning characteristic view model through OnUspChanged(this), while a change of Range only raises
 * PropertyChanged. Two instances count as equal when both Value and Range match, and the hash code
 * is built from the same pair so hashing agrees with Equals.
 */
using Prism.Mvvm;
using System.Diagnostics;
using Brirefen.Statistics.Core.Contract.InteractiveTable;
using Brirefen.Statistics.Helpers;

namespace Brirefen.Statistics.Mobile.ViewModels.InteractiveTable
{
    [DebuggerDisplay("InteractiveTableUspValueViewModel: Value={this.Value}, Range={this.Range}")]
    public class InteractiveTableUspValueViewModel : BindableBase
    {
        #region private fields

        private readonly InteractiveTableCharacteristicViewModel parentViewModel;

        private int? value;
        private EuspRange range;

        #endregion private fields

        #region constructor

        public InteractiveTableUspValueViewModel(InteractiveTableCharacteristicViewModel parentViewModel)
        {
            Guard.ArgumentNotNull(parentViewModel, nameof(parentViewModel));

            this.parentViewModel = parentViewModel;
        }

        #endregion constructor

        #region public properties

        public int? Value
        {
            get { return this.value; }
            set
            {
                // The owner is told only on an actual change, so setting an equal value causes no
                // recalculation upstream.
                if (SetProperty(ref this.value, value))
                {
                    this.OnValueChanged();
                }
            }
        }

        public EuspRange Range
        {
            get { return this.range; }
            // A Range change is not reported to the owner; only Value triggers a notification.
            set { SetProperty(ref this.range, value); }
        }

        #endregion public properties

        #region private methods

        private void OnValueChanged()
        {
            this.parentViewModel.OnUspChanged(this);
        }

        #endregion private methods

        public override bool Equals(object obj)
        {
            // The exact runtime types must match, so an instance of a derived type never equals a
            // base instance.
            if (obj == null || GetType() != obj.GetType())
            {
                return false;
            }

            var other = (InteractiveTableUspValueViewModel)obj;
            return this.Equals(other);
        }

        protected bool Equals(InteractiveTableUspValueViewModel other)
        {
            // The int? comparison treats two null values as equal, so (null, R) equals (null, R).
            return this.Value == other.Value && this.Range == other.Range;
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // A null Value hashes to 0. For example, Value 3 gives 3 * 397 = 1191, which is
                // XORed with the range's integer value. unchecked lets the multiplication wrap
                // instead of throwing on overflow.
                return (this.Value.GetHashCode() * 397) ^ (int)this.Range;
            }
        }
    }
}
