using System;
using System.Threading.Tasks;
using Brirefen.Statistics.Core.Contract.Domain;
using Brirefen.Statistics.Core.Contract.Domain.Documents;
using Brirefen.Statistics.Units;

namespace Brirefen.Statistics.Core.Contract.Services
{
    /// <summary>The sign-in of the user.</summary>
    public interface IUserSessionService
    {
        event EventHandler<UserLoggedInEventArgs> UserLoggedInEvent;

        event EventHandler<UserLoggedOutEventArgs> UserLoggedOutEvent;

        Task<string> GetUserIdAsync();

        Task<string> GetUserNameAsync();

        /// <summary>The access token for the Statistics API, or null when none can be had without the user.</summary>
        Task<string> GetAccessTokenSilentAsync();

        Task<bool> IsSignedInAsync();

        Task<bool> IsSignedInWithValidTokenAsync();

        Task<bool> SignUpOrInAsync();

        Task SignOutAsync();

        Task EditProfileAsync();
    }

    /// <summary>
    /// UserId and UserName are the same pair TrackUserLoggedInEvent records.
    /// </summary>
    public class UserLoggedInEventArgs : EventArgs
    {
        public string UserId { get; set; }

        public string UserName { get; set; }
    }

    public class UserLoggedOutEventArgs : EventArgs
    {
    }

    /// <summary>The settings of the user.</summary>
    public interface IUserSettingsService
    {
        /// <summary>
        /// Synchronous, unlike the stored settings, which are read with GetUnitSettingsAsync.
        /// </summary>
        UnitSettings DefaultUnitSettings { get; }

        Task<UnitSettings> GetUnitSettingsAsync();

        Task SetUnitSettingsAsync(UnitSettings unitSettings);

        Task<TranslatedItem> GetLanguageAsync();

        Task SetLanguageAsync(TranslatedItem language);

        Task<EViewType> GetDefaultViewType(EViewType defaultViewType);

        Task SetDefaultViewType(EViewType viewType);

        /// <summary>The version of the licence agreement the user accepted, or null.</summary>
        Task<Version> GetLicenseAgreementVersion();

        Task SetLicenseAgreementVersion(LicenseAgreement licenseAgreement);
    }

    /// <summary>The units the user chose per material state group.</summary>
    public class UnitSettings
    {
        public TexUnit UnitSettingFiberFineness { get; set; }

        public LengthUnit UnitSettingFiberLength { get; set; }

        public TexUnit UnitSettingSliver { get; set; }

        public TexUnit UnitSettingRoving { get; set; }

        public TexUnit UnitSettingYarn { get; set; }
    }
}
