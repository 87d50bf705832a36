/*
 * Plain data holder for one row of a single-selection list, carrying identifiers, a display name,
 * an icon key and an attached object; none of its properties raise change notifications.
 */
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;

namespace Brirefen.Statistics.Mobile.ViewModels
{
	[DebuggerDisplay("GenericListItemViewModel: Id={this.Id}, Name={this.Name}")]
	public class GenericListItemViewModel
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
			"Style",
			"IDE0032:Use auto property",
			Justification = "Reviewed.")]
		public object? Dto
		{
			get;
			set;
		}

		/// <summary>
		/// Read when the selector page loads: the one row with IsSelected becomes the preselection,
		/// and IsDefault is consulted only when no row is selected.
		/// </summary>
		[SuppressMessage(
			"Style",
			"IDE0032:Use auto property",
			Justification = "Reviewed.")]
		public bool IsSelected
		{
			get;
			set;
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
