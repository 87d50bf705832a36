/*
 * Turns a fiber fineness filter value, held as a Tex with a comparison operator, into display text
 * and gives it value equality. The constructor stores the value, the operator and the unit chosen
 * in settings. ToString converts the value to that unit, while Equals, the == and != operators and
 * GetHashCode compare by value and operator and ignore the unit.
 */
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using Brirefen.Statistics.Core.Contract.Domain;
using Brirefen.Statistics.Core.Contract.Extensions;
using Brirefen.Statistics.Core.Contract.Providers;
using Brirefen.Statistics.Helpers;
using Brirefen.Statistics.Units;

namespace Brirefen.Statistics.Mobile.ViewModels
{
	[DebuggerDisplay("FinenessViewModel: {this.ToString()}")]
	public class FinenessViewModel
	{
		private readonly ITranslationProvider translationProvider;
		private readonly TexUnit unitSettingFiberFineness;

		[SuppressMessage(
			"Style",
			"IDE0032:Use auto property",
			Justification = "Reviewed.")]
		public Tex? Value
		{
			get;
		}

		public ECoreOperator Operator
		{
			get;
		}

		public FinenessViewModel(
			ITranslationProvider translationProvider,
			TexUnit unitSettingFiberFineness,
			Tex? fiberFineness,
			ECoreOperator op)
		{
			Guard.ArgumentNotNull(translationProvider, nameof(translationProvider));
			this.translationProvider = translationProvider;

			Value = fiberFineness;
			Operator = op;

			this.unitSettingFiberFineness = unitSettingFiberFineness;
		}

		public override string ToString()
		{
			// Without a value or a display unit no number can be shown, so the text only says
			// whether the operator means no distinction or that nothing was specified.
			if (Value == null || unitSettingFiberFineness == null)
			{
				if (Operator == ECoreOperator.NoDistinction)
				{
					return translationProvider.GetApplicationTranslation("Filter_RawMaterialBlend_WithoutDistinction");
				}

				return translationProvider.GetApplicationTranslation("Filter_RawMaterialBlend_NotSpecified");
			}

			var unit = translationProvider.GetUnitTranslation(unitSettingFiberFineness.Name);
			var @operator = translationProvider.GetOperatorTranslation(this.Operator);
			// The Tex is converted to the display unit and rounded to two decimals, e.g. a
			// converted 1.2367 becomes 1.24, giving the translated operator, then "1.24", a space
			// and the translated unit name.
			var value = Math.Round(Value.Value.ConvertTo(unitSettingFiberFineness), 2);
			return $"{@operator}{value} {unit}";
		}

		public override bool Equals(object? obj)
		{
			if (obj is FinenessViewModel finenessVm)
			{
				// Two missing values count as equal; otherwise both must be present with equal
				// underlying Tex values, and only then are the operators compared.
				if (Value == null && finenessVm.Value == null || (Value != null && finenessVm.Value != null && Value.Value == finenessVm.Value.Value))
				{
					return this.Operator == finenessVm.Operator;
				}
			}

			return false;
		}

		public static bool operator ==(FinenessViewModel me, FinenessViewModel other)
		{
			if (ReferenceEquals(me, other))
			{
				return true;
			}

			if (me is null || other is null)
			{
				return false;
			}

			return me.Equals(other);
		}

		public static bool operator !=(FinenessViewModel me, FinenessViewModel other)
		{
			return !(me == other);
		}

		public override int GetHashCode()
		{
			// Hashes the value alone when present, so instances that differ only in operator share
			// a hash, which still agrees with Equals.
			if (Value != null)
			{
				return Value.Value.GetHashCode();
			}

			return this.Operator.GetHashCode();
		}
	}
}
