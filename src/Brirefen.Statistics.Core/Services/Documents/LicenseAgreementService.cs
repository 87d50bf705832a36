/*
 * Loads the license agreement in the user's chosen language, falling back to the application's
 * default language. It records which version the user accepted and decides acceptance by comparing
 * that stored version with the newest available one. The document lookup and the language fallback
 * are delegated to the document service.
 */
using System;
using System.Threading.Tasks;
using Brirefen.Statistics.Core.Contract;
using Brirefen.Statistics.Core.Contract.Domain;
using Brirefen.Statistics.Core.Contract.Domain.Documents;
using Brirefen.Statistics.Core.Contract.Services;
using Brirefen.Statistics.Core.Contract.Settings;
using Brirefen.Statistics.Helpers;
using Brirefen.Statistics.Logging.Contract;

namespace Brirefen.Statistics.Core.Services.Documents
{
    public class LicenseAgreementService : ILicenseAgreementService
    {
        private readonly ILogger logger;
        private readonly IUserSettingsService userSettingsService;
        private readonly IDocumentService documentService;
        private readonly IApplicationSettings applicationSettings;

        public LicenseAgreementService(
            ILoggerFactory loggerFactory,
            IUserSettingsService userSettingsService,
            IDocumentService documentService,
            IApplicationSettings applicationSettings)
        {
            Guard.ArgumentNotNull(loggerFactory, nameof(loggerFactory));
            Guard.ArgumentNotNull(userSettingsService, nameof(userSettingsService));
            Guard.ArgumentNotNull(documentService, nameof(documentService));
            Guard.ArgumentNotNull(applicationSettings, nameof(applicationSettings));

            this.logger = loggerFactory.CreateLogger(GetType()); ;
            this.userSettingsService = userSettingsService;
            this.documentService = documentService;
            this.applicationSettings = applicationSettings;
        }

        /// <summary>
        /// A null user language uses the default language for both the primary and the fallback
        /// lookup; if neither has a document, the document service throws.
        /// </summary>
        public async Task<LicenseAgreement> GetLicenseAgreementAsync()
        {
            var translationLanguage = await this.userSettingsService.GetLanguageAsync().ConfigureAwait(false);
            this.logger.Info($"{nameof(GetLicenseAgreementAsync)}: language='{translationLanguage?.OriginalText}'");

            var fallbackLanguage = this.applicationSettings.DefaultLanguage;
            
            return await this.documentService.GetLatestDocumentAsync<LicenseAgreement>(translationLanguage?.OriginalText ?? fallbackLanguage, fallbackLanguage).ConfigureAwait(false);
        }

        /// <summary>
        /// Stores the given agreement through user settings without checking it against the latest
        /// published version.
        /// </summary>
        public async Task AcceptLicenseAgreementAsync(LicenseAgreement licenseAgreement)
        {
            this.logger.Info($"{nameof(this.AcceptLicenseAgreementAsync)}: licenseAgreement.Language='{licenseAgreement.Language}', licenseAgreement.Version='{licenseAgreement.Version}'");
            await this.userSettingsService.SetLicenseAgreementVersion(licenseAgreement).ConfigureAwait(false);
        }

        /// <summary>
        /// Accepted when the stored version is at least the current agreement's version, so
        /// publishing a higher version requires acceptance again.
        /// </summary>
        public async Task<bool> IsLicenseAgreementAcceptedAsync()
        {
            var currentLicenseAgreement = await this.GetLicenseAgreementAsync().ConfigureAwait(false);
            
            var acceptedVersion = await this.userSettingsService.GetLicenseAgreementVersion().ConfigureAwait(false);
            var isAccepted = acceptedVersion >= currentLicenseAgreement?.Version;
            
            return isAccepted;
        }
    }
}
