/*
 * Contracts for the Core's services: the latest documents, the licence agreement, syncing
 * statistics, translations, icons, documents and app configuration, data availability, the
 * interactive table, PDF reports, seeding, and developer settings. Sync methods that return a
 * value report success as a bool. IStatisticsDataSyncService also reports its progress through
 * ProgressEventArgs.
 */
using System;
using System.Threading.Tasks;
using Brirefen.Statistics.Core.Contract.Domain;
using Brirefen.Statistics.Core.Contract.Domain.Documents;
using Brirefen.Statistics.Core.Contract.InteractiveTable;
using Brirefen.Statistics.Domain.StatisticsApi.Models;

namespace Brirefen.Statistics.Core.Contract.Services
{
    /// <summary>
    /// The new() constraint on T lets an implementation create the document type itself.
    /// </summary>
    public interface IDocumentService
    {
        /// <summary>The latest document of the kind in the language, else in the fallback language.</summary>
        Task<T> GetLatestDocumentAsync<T>(string language, string fallbackLanguage)
            where T : StorageDocument, new();
    }

    public interface ILicenseAgreementService
    {
        Task<LicenseAgreement> GetLicenseAgreementAsync();

        Task AcceptLicenseAgreementAsync(LicenseAgreement licenseAgreement);

        Task<bool> IsLicenseAgreementAcceptedAsync();
    }

    public interface IStatisticsDataSyncService
    {
        event EventHandler<ProgressEventArgs> UpdateProgress;

        Task<EStatisticsDataUpdateState> CheckForUpdatedStatisticsDataAsync();

        Task<bool> UpdateStatisticsDataAsync();
    }

    public interface ITranslationSyncService
    {
        /// <summary>
        /// Each update takes one nullable date per source, application and data store, and returns
        /// a bool.
        /// </summary>
        Task<bool> UpdateTranslationsAsync(DateTime? applicationTranslationUpdateDate, DateTime? dataStoreTranslationUpdateDate);
    }

    public interface IIconSyncService
    {
        Task<bool> UpdateIconsAsync(DateTime? applicationIconUpdateDate, DateTime? dataStoreIconUpdateDate);
    }

    public interface IDocumentSyncService
    {
        Task<bool> UpdateDocumentsAsync(DateTime? applicationDocumentUpdateDate);
    }

    public interface IDataSyncMetadataService
    {
        Task<bool> IsAllDataAvailable();
    }

    public interface IInteractiveTableService
    {
        /// <summary>
        /// IsCalculating is a synchronous flag that sits beside the asynchronous CalculateAsync,
        /// which takes and returns InteractiveTableData.
        /// </summary>
        bool IsCalculating { get; }

        Task<InteractiveTableData> GetInteractiveTableDataAsync();

        Task<InteractiveTableData> CalculateAsync(InteractiveTableData interactiveTableData);

        /// <summary>
        /// Takes and returns double?, so a missing value can be passed in.
        /// </summary>
        double? ChangeUnit(string sourceUnit, string targetUnit, double? value);
    }

    public interface IReportService
    {
        /// <summary>Creates the PDF report and gives its path.</summary>
        Task<string> CreateReportAsync(ReportConfig reportConfig);

        Task<string> CreateInteractiveTableReportAsync(InteractiveTableData interactiveTableData);
    }

    public interface ISeederService
    {
        Task ExtractIfNecessaryAsync();
    }

    public interface IAppConfigurationService
    {
        /// <summary>
        /// AppConfigurationService raises this event after an update whose Application Insights key
        /// differs from the stored one. The new key may be null.
        /// </summary>
        event EventHandler<ApplicationInsightsInstrumentationKeyEventArgs> ApplicationInsightsInstrumentationKeyChanged;

        Task<AppConfiguration> GetAppConfigurationAsync();

        Task<string> GetApplicationInsightsInstrumentationKeyAsync();

        Task<string> GetPrivacyPolicyUrlAsync();

        Task<string> GetSupportMailAddressAsync();
    }

    public class ApplicationInsightsInstrumentationKeyEventArgs : EventArgs
    {
        /// <summary>
        /// Settable, and null when the new configuration has no key.
        /// </summary>
        public string InstrumentationKey { get; set; }
    }

    public interface IAppConfigurationSyncService
    {
        Task UpdateAppConfigurationAsync();
    }

    /// <summary>
    /// Has two members, Disabled and Async. IDeveloperService exposes the current mode as a
    /// read-write property.
    /// </summary>
    public enum ApplicationInsightsLogMode
    {
        Disabled,
        Async
    }

    public interface IDeveloperService
    {
        ApplicationInsightsLogMode ApplicationInsightsLogMode { get; set; }

        Task DeleteStatisticsAsync();
    }
}
