using System;
using System.Collections.Generic;
using System.Linq;
using Brirefen.Statistics.Domain.ServicesApi.Models;
using Brirefen.Statistics.Domain.StatisticsApi.Models;

namespace Brirefen.Statistics.DataAccess.Extensions
{
    public static class DataAccessExtensions
    {
        /// <summary>
        /// Wraps a single item into the list a JSON file storage keeps.
        /// </summary>
        public static IList<T> AsList<T>(this T item)
        {
            // A new list on every call.
            return new List<T> { item };
        }

        /// <summary>
        /// Whether the documents contain the given document in the same version.
        /// </summary>
        public static bool Any(this IEnumerable<Document> documents, Document document)
        {
            // All four fields are compared case-sensitively. Versions are compared as strings, so
            // "1.0" and "1.0.0" differ.
            return documents.Any(d => string.Equals(d.ApplicationId, document.ApplicationId, StringComparison.Ordinal)
                                      && string.Equals(d.Key, document.Key, StringComparison.Ordinal)
                                      && string.Equals(d.Language, document.Language, StringComparison.Ordinal)
                                      && string.Equals(d.Version, document.Version, StringComparison.Ordinal));
        }

        /// <summary>
        /// The highest version of each document key and language.
        /// </summary>
        public static IEnumerable<Document> GetLatestVersionByKey(this IEnumerable<Document> documents)
        {
            // Versions are compared as numbers, so "1.10" is above "1.9". A null or malformed
            // version throws. On a tie, the first in input order wins.
            return documents.GroupBy(d => new { d.ApplicationId, d.Key, d.Language })
                            .Select(g => g.OrderByDescending(d => new Version(d.Version)).First());
        }

        /// <summary>
        /// Whether the icons contain an entry for the same application, key and resolution.
        /// </summary>
        public static bool ContainsIconEntry(this IEnumerable<IconEntry> icons, IconEntry icon)
        {
            // Only the application, key and resolution count; other fields are ignored.
            return icons.Any(d => string.Equals(d.ApplicationId, icon.ApplicationId, StringComparison.Ordinal)
                                  && string.Equals(d.Key, icon.Key, StringComparison.Ordinal)
                                  && string.Equals(d.Resolution, icon.Resolution, StringComparison.Ordinal));
        }

        /// <summary>
        /// The names of the material state groups in their order.
        /// </summary>
        public static IList<string> GetMaterialStateGroups(this IEnumerable<MaterialStateGrouping> materialStateGroupings)
        {
            // Groupings with equal Order keep their input order.
            return materialStateGroupings.OrderBy(d => d.Order).Select(d => d.MaterialStateGroup).ToList();
        }
    }
}
