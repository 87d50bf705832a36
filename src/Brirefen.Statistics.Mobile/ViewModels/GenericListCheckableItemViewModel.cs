/*
 * Holds one bindable row of a multi-selection list, with identifiers, a display name, an icon key
 * and an attached object. Only IsSelected raises change notifications. Each real change also
 * re-raises FullyQualifiedIconKey, so a bound icon switches between its enabled and active
 * variants as the row is toggled.
 */
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using Prism.Mvvm;
using Brirefen.Statistics.Mobile.Extensions;

namespace Brirefen.Statistics.Mobile.ViewModels
{
	[DebuggerDisplay("GenericListItemViewModel: Id={this.Id}, Name={this.Name}")]
	public class GenericListCheckableItemViewModel : BindableBase
	{
		[SuppressMessage(
			"Style",
			"IDE0032:Use auto property",
			Justification = "Reviewed.")]
		public string? Id
		{
			get;
			set;
		}

		[SuppressMessage(
			"Style",
			"IDE0032:Use auto property",
			Justification = "Reviewed.")]
		public string? Type
		{
			get;
			set;
		}

		[SuppressMessage(
			"Style",
			"IDE0032:Use auto property",
			Justification = "Reviewed.")]
		public string? Name
		{
			get;
			set;
		}

		[SuppressMessage(
			"Style",
			"IDE0032:Use auto property",
			Justification = "Reviewed.")]
		public string? IconKey
		{
			get;
			set;
		}

		[SuppressMessage(
			"Design",
			"CA1065:Do not raise exceptions in unexpected locations",
			Justification = "Reviewed.")]
		[SuppressMessage(
			"Style",
			"IDE0046:Convert to conditional expression",
			Justification = "Reviewed.")]
		public string? FullyQualifiedIconKey
		{
			get
			{
				// A row without an icon key yields null rather than a decorated key.
				if (string.IsNullOrEmpty(this.IconKey))
				{
					return null;
				}

				// A null selection is treated like false and gets the enabled variant; only true
				// gets the active one.
				if (this.isSelected == null || (bool)this.isSelected == false)
				{
					return this.IconKey.ToEnabledIcon();
				}

				return this.IconKey.ToActiveIcon();
			}
		}

		[SuppressMessage(
			"Style",
			"IDE0032:Use auto property",
			Justification = "Reviewed.")]
		public object? Dto
		{
			get;
			set;
		}

		/// <summary>
		/// Starts as false rather than null, so a new row counts as unchecked in the tri-state
		/// checks of the multi-selector page.
		/// </summary>
		private bool? isSelected = false;

		[SuppressMessage(
			"Style",
			"IDE0032:Use auto property",
			Justification = "Reviewed.")]
		public bool? IsSelected
		{
			get
			{
				return this.isSelected;
			}

			set
			{
				if (this.SetProperty(ref this.isSelected, value))
				{
					this.RaisePropertyChanged(nameof(this.FullyQualifiedIconKey));
				}
			}
		}

		[SuppressMessage(
			"Style",
			"IDE0032:Use auto property",
			Justification = "Reviewed.")]
		public bool IsDefault
		{
			get;
			set;
		}
	}
}
