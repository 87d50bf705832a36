/*
 * Per-user preferences keyed by UserId: the interface language, the default view type, unit
 * choices kept as strings for fiber fineness, fiber length, sliver, roving and yarn, and a license
 * agreement version string.
 */
namespace Brirefen.Statistics.Domain
{
    public class UserSettings
    {
        public string           UserId                      { get; set; }
        public string           Language                    { get; set; }
        public EDomainViewType  DefaultViewType             { get; set; }
        public string           UnitSettingFiberFineness    { get; set; }
        public string           UnitSettingFiberLength      { get; set; }
        public string           UnitSettingSliver           { get; set; }
        public string           UnitSettingRoving           { get; set; }
        public string           UnitSettingYarn             { get; set; }
        public string           LicenseAgreementVersion     { get; set; }
    }
}
