/*
 * Records when statistics, translations, icons and documents were last synchronized, with null
 * meaning no recorded sync.
 */
using System;

namespace Brirefen.Statistics.Domain
{
    public class DataSyncMetadata
    {
        public DateTime? LastStatisticsSynchronization { get; set; }
        public DateTime? LastTranslationSynchronization { get; set; }
        public DateTime? LastIconSynchronization { get; set; }
        public DateTime? LastDocumentSynchronization { get; set; }

        public override string ToString()
        {
            // A null timestamp formats as nothing between the quotes, for example LastIconSync='',
            // and a set one uses the current culture's date format.
            return string.Format(
                "LastStatisticsSync='{0}', LastTranslationSync='{1}', LastIconSync='{2}', LastDocumentSync='{3}'",
                LastStatisticsSynchronization,
                LastTranslationSynchronization,
                LastIconSynchronization,
                LastDocumentSynchronization);
        }
    }
}
