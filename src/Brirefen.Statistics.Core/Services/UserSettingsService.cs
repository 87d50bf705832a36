/*
 * Reads and writes the user's preferences: the axis units, the language, the default view type and
 * the accepted licence version. Each getter loads a record through GetUserSettingsAsync. That
 * record is the signed-in user's own, or the one CreateTempUserSettingsAsync returns when no one
 * is signed in. Each setter goes through UpdateUserSettingsAsync, which loads that same record,
 * changes it with a delegate and stores it back. Records hold unit full names, language text,
 * version text and domain enums, so the getters convert them and fill empty values from defaults
 * or fallbacks.
 */
using System;
using System.Threading.Tasks;
using Brirefen.Statistics.Core.Contract.Domain;
using Brirefen.Statistics.Core.Contract.Domain.Documents;
using Brirefen.Statistics.Core.Contract.Services;
using Brirefen.Statistics.Core.Extensions;
using Brirefen.Statistics.Core.Providers;
using Brirefen.Statistics.DataAccess.Contract;
using Brirefen.Statistics.Domain;
using Brirefen.Statistics.Helpers;
using Brirefen.Statistics.Units;

namespace Brirefen.Statistics.Core.Services
{
    /// <summary>
    /// The settings of the signed-in user; before the sign-in, the temporary settings without a user.
    /// </summary>
    public class UserSettingsService : IUserSettingsService
    {
        private readonly IUserSessionService userSessionService;
        private readonly IUserSettingsRepository userSettingsRepository;
        private readonly TranslationProvider translationProvider;

        /// <summary>
        /// The guards reject a null dependency when the service is built, so the methods below
        /// never check these fields again.
        /// </summary>
        public UserSettingsService(IUserSessionService userSessionService, IUserSettingsRepository userSettingsRepository, TranslationProvider translationProvider)
        {
            Guard.ArgumentNotNull(userSessionService, nameof(userSessionService));
            Guard.ArgumentNotNull(userSettingsRepository, nameof(userSettingsRepository));
            Guard.ArgumentNotNull(translationProvider, nameof(translationProvider));

            this.userSessionService = userSessionService;
            this.userSettingsRepository = userSettingsRepository;
            this.translationProvider = translationProvider;
        }

        /// <summary>The units of the statistics' axes.</summary>
        public UnitSettings DefaultUnitSettings => new UnitSettings
        {
            UnitSettingFiberFineness = TexUnit.Dtex,
            UnitSettingFiberLength = LengthUnit.Millimeter,
            UnitSettingSliver = TexUnit.Ktex,
            UnitSettingRoving = TexUnit.Ne,
            UnitSettingYarn = TexUnit.Ne
        };

        /// <summary>
        /// Each stored unit is either a full name or null. A null takes the matching default, and
        /// any other text is parsed by FromFullname. Example: a record with only UnitSettingYarn
        /// set gets that yarn unit, plus Dtex, Millimeter, Ktex and Ne for the other four.
        /// </summary>
        public async Task<UnitSettings> GetUnitSettingsAsync()
        {
            var settings = await GetUserSettingsAsync().ConfigureAwait(false);
            // DefaultUnitSettings builds a new object on every access, so it is read once here and
            // not five times.
            var defaults = DefaultUnitSettings;

            return new UnitSettings
            {
                UnitSettingFiberFineness = settings.UnitSettingFiberFineness == null ? defaults.UnitSettingFiberFineness : TexUnit.FromFullname(settings.UnitSettingFiberFineness),
                UnitSettingFiberLength = settings.UnitSettingFiberLength == null ? defaults.UnitSettingFiberLength : LengthUnit.FromFullname(settings.UnitSettingFiberLength),
                UnitSettingSliver = settings.UnitSettingSliver == null ? defaults.UnitSettingSliver : TexUnit.FromFullname(settings.UnitSettingSliver),
                UnitSettingRoving = settings.UnitSettingRoving == null ? defaults.UnitSettingRoving : TexUnit.FromFullname(settings.UnitSettingRoving),
                UnitSettingYarn = settings.UnitSettingYarn == null ? defaults.UnitSettingYarn : TexUnit.FromFullname(settings.UnitSettingYarn)
            };
        }

        public Task SetUnitSettingsAsync(UnitSettings unitSettings)
        {
            Guard.ArgumentNotNull(unitSettings, nameof(unitSettings));

            // All five stored fields are overwritten with FullName, the same form
            // GetUnitSettingsAsync parses back, so a saved unit round-trips.
            return UpdateUserSettingsAsync(s =>
            {
                s.UnitSettingFiberFineness = unitSettings.UnitSettingFiberFineness.FullName;
                s.UnitSettingFiberLength = unitSettings.UnitSettingFiberLength.FullName;
                s.UnitSettingSliver = unitSettings.UnitSettingSliver.FullName;
                s.UnitSettingRoving = unitSettings.UnitSettingRoving.FullName;
                s.UnitSettingYarn = unitSettings.UnitSettingYarn.FullName;
            });
        }

        /// <summary>The language the user chose, else the one the translations use (that of the device, if there are texts in it).</summary>
        public async Task<TranslatedItem> GetLanguageAsync()
        {
            // A null language means none was chosen. The best match for the current culture is
            // then used, but it is not stored.
            var language = (await GetUserSettingsAsync().ConfigureAwait(false)).Language
                           ?? await translationProvider.GetBestMatchingLanguageFromCurrentCultureAsync().ConfigureAwait(false);

            // The display name is looked up under "Language_" plus the code, so "de" reads the key
            // "Language_de".
            return new TranslatedItem(language, translationProvider.GetApplicationTranslation("Language_" + language));
        }

        public async Task SetLanguageAsync(TranslatedItem language)
        {
            Guard.ArgumentNotNull(language, nameof(language));

            await UpdateUserSettingsAsync(s => s.Language = language.OriginalText).ConfigureAwait(false);
            // The cache is refreshed only after the new language has been saved.
            await translationProvider.RefreshCacheAsync().ConfigureAwait(false);
        }

        public async Task<EViewType> GetDefaultViewType(EViewType defaultViewType)
        {
            var viewType = (await GetUserSettingsAsync().ConfigureAwait(false)).DefaultViewType;
            // Undefined marks a choice that was never made, and then the caller's default is
            // returned unchanged.
            return viewType == EDomainViewType.Undefined ? defaultViewType : viewType.ToViewType();
        }

        public Task SetDefaultViewType(EViewType viewType)
        {
            return UpdateUserSettingsAsync(s => s.DefaultViewType = viewType.ToDomainViewType());
        }

        /// <summary>The version the user accepted, else the one accepted on this device before the sign-in (the licence is asked before it).</summary>
        public async Task<Version> GetLicenseAgreementVersion()
        {
            // If a signed-in user's record has no version, the temporary record's version is used.
            // When no one is signed in, both sides read the temporary record.
            var version = (await GetUserSettingsAsync().ConfigureAwait(false)).LicenseAgreementVersion
                          ?? (await userSettingsRepository.CreateTempUserSettingsAsync().ConfigureAwait(false)).LicenseAgreementVersion;
            // The stored text is parsed by Version(string), so "2.1" becomes 2.1, and a malformed
            // string throws.
            return version == null ? null : new Version(version);
        }

        public Task SetLicenseAgreementVersion(LicenseAgreement licenseAgreement)
        {
            Guard.ArgumentNotNull(licenseAgreement, nameof(licenseAgreement));

            return UpdateUserSettingsAsync(s => s.LicenseAgreementVersion = licenseAgreement.Version.ToString());
        }

        private async Task<UserSettings> GetUserSettingsAsync()
        {
            // The sign-in state is checked on every call, so reads and writes follow a sign-in or
            // sign-out at once. Writes made before the sign-in go to the temporary record.
            if (!await userSessionService.IsSignedInAsync().ConfigureAwait(false))
            {
                return await userSettingsRepository.CreateTempUserSettingsAsync().ConfigureAwait(false);
            }

            var userId = await userSessionService.GetUserIdAsync().ConfigureAwait(false);
            return await userSettingsRepository.GetUserSettingsAsync(userId).ConfigureAwait(false);
        }

        private async Task UpdateUserSettingsAsync(Action<UserSettings> update)
        {
            // The whole record is loaded, changed by the delegate and written back, so any field
            // the delegate leaves alone keeps its stored value.
            var settings = await GetUserSettingsAsync().ConfigureAwait(false);
            update(settings);
            await userSettingsRepository.UpdateUserSettingsAsync(settings).ConfigureAwait(false);
        }
    }
}
