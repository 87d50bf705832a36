/*
 * Changes a statistic in place so that placeholder values become null. Three description strings
 * equal to "NotApplicable" and the dimension definition equal to "None" are set to null, as are
 * NaN values in each blend part's material fineness and length bounds. Nothing is returned, so
 * callers keep using the same changed object.
 */
using Brirefen.Statistics.Domain.StatisticsApi.Models;
using Brirefen.Statistics.Helpers;
using System;
using System.Collections.Generic;

namespace Brirefen.Statistics.Core.Utils {
	/// <summary>
	/// Class that is able to clean the statistic API entities of not sent and invalid values.
	/// </summary>
	/// <seealso cref="Brirefen.Statistics.Core.Contract.IStatisticsApiEntityCleaner" />
	public class StatisticsApiEntityCleaner : IStatisticsApiEntityCleaner {
		/// <summary>
		/// Cleans the statistic of invalid and not sent values.
		/// </summary>
		/// <param name="statistic">The statistic.</param>
		/// <exception cref="System.ArgumentNullException">statistic</exception>
		public void CleanStatistic(Statistic statistic) {
			Guard.ArgumentNotNull(statistic, nameof(statistic));

			// The description is cleaned first, and the blend parts are then read through that
			// same description.
			CleanStatisticsDescription(statistic.StatisticsDescription);
			CleanBlendParts(statistic.StatisticsDescription.Blend.Parts);
		}

		private static void CleanStatisticsDescription(StatisticsDescription statisticsDescription) {
			statisticsDescription.MaterialStateForm = SetNotApplicableValuesToNull(statisticsDescription.MaterialStateForm);
			statisticsDescription.MaterialStateType = SetNotApplicableValuesToNull(statisticsDescription.MaterialStateType);
			statisticsDescription.ProcessSequenceType = SetNotApplicableValuesToNull(statisticsDescription.ProcessSequenceType);
			statisticsDescription.DimensionDefinition = SetNoneToNull(statisticsDescription.DimensionDefinition);
		}

		private static void CleanBlendParts(IList<BlendPart> blendParts) {
			foreach (var blendPart in blendParts) {
				var material = blendPart.Material;
				// IsNaN returns false for null, so a bound that is already null stays null, and
				// only a real NaN is replaced.
				if (IsNaN(material.FinenessMaxDtex)) {
					material.FinenessMaxDtex = null;
				}

				if (IsNaN(material.FinenessMinDtex)) {
					material.FinenessMinDtex = null;
				}

				if (IsNaN(material.LengthMaxMm)) {
					material.LengthMaxMm = null;
				}

				if (IsNaN(material.LengthMinMm)) {
					material.LengthMinMm = null;
				}
			}
		}

		private static bool IsNaN(double? value) {
			return value != null && Double.IsNaN(value.Value);
		}

		private static string SetNotApplicableValuesToNull(string value) {
			// The comparison is ordinal, so "notapplicable" or " NotApplicable" stays as it is,
			// and a null input comes back as null.
			if (String.Equals(value, "NotApplicable", StringComparison.Ordinal)) {
				return null;
			}

			return value;
		}

		private static string SetNoneToNull(string value) {
			if (String.Equals(value, "None", StringComparison.Ordinal)) {
				return null;
			}

			return value;
		}
	}
}
