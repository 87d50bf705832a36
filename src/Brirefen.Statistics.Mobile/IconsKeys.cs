/*
 * Groups four static classes of string constants: page names, navigation parameter keys, icon
 * suffixes and icon keys. The page names come from nameof, so each value equals its constant name
 * and renaming a constant changes its value. Icon keys either already end in a suffix such as
 * "-01" or carry no suffix at all. IconPostfix supplies those suffixes.
 */
namespace Brirefen.Statistics.Mobile
{
    /// <summary>
    /// Each value equals its identifier; for example, Pages.ChartPopUp is "ChartPopUp".
    /// </summary>
    public static class Pages
    {
        public const string Navigation = nameof(Navigation);
        public const string Login = nameof(Login);
        public const string Loading = nameof(Loading);
        public const string Settings = nameof(Settings);
        public const string UserSettings = nameof(UserSettings);
        public const string UnitSettings = nameof(UnitSettings);
        public const string GenericListSelectorPage = nameof(GenericListSelectorPage);
        public const string GenericListMultiSelectorPage = nameof(GenericListMultiSelectorPage);
        public const string Chart = nameof(Chart);
        public const string ChartPopUp = nameof(ChartPopUp);
        public const string InteractiveTable = nameof(InteractiveTable);

        public const string Level1FilterOverview = nameof(Level1FilterOverview);
        public const string Level2FilterOverview = nameof(Level2FilterOverview);

        public const string FilterProfiles = nameof(FilterProfiles);

        public const string Log = nameof(Log);
        public const string Developer = nameof(Developer);
        public const string LicenseAgreementPage = nameof(LicenseAgreementPage);
        public const string FaqPage = nameof(FaqPage);
        public const string BrirefenSampleProgram = nameof(BrirefenSampleProgram);
    }

    public static class NavigationParameterKey
    {
        /// <summary>
        /// One key comes from nameof, while the other is written out as "ChartPage_ChartPopUpData"
        /// with an underscore, so the two follow different styles.
        /// </summary>
        public const string LicenseAgreementShowAcceptDeclineButtons = nameof(LicenseAgreementShowAcceptDeclineButtons);

        public const string ChartPageChartPopUpData = "ChartPage_ChartPopUpData";
    }

    /// <summary>
    /// Enabled, Disabled and Active map to "-01", "-02" and "-03", and many IconKey values already
    /// end in one of these.
    /// </summary>
    public static class IconPostfix
    {
        public const string Enabled = "-01";
        public const string Disabled = "-02";
        public const string Active = "-03";
    }

    public static class IconKey
    {
        /// <summary>
        /// These Navigation keys have no suffix, so appending an IconPostfix value yields a
        /// suffixed key; for example, NavigationSave + IconPostfix.Disabled gives "Save_query-02".
        /// </summary>
        public const string NavigationShowResult = "Show_results";
        public const string NavigationReset = "Reset_filter";
        public const string NavigationSave = "Save_query";
        public const string NavigationFilterProfile = "Filter_profiles";
        public const string NavigationNewQuery = "New_query";
        public const string NavigationApply = "Apply";
        public const string NavigationCancel = "Cancel";

        /// <summary>
        /// The top navigation keys already include "-01". TopNavigationApplyEnabled and
        /// TopNavigationCancelEnabled equal NavigationApply and NavigationCancel plus
        /// IconPostfix.Enabled.
        /// </summary>
        public const string TopNavigationBack = "Back-01";
        public const string TopNavigationSettings = "Options-01";
        public const string TopNavigationPrint = "Print-01";
        public const string TopNavigationTableView = "Table_view-01";
        public const string TopNavigationChartView = "Diagram_view-01";
        public const string TopNavigationApplyEnabled = "Apply-01";
        public const string TopNavigationCancelEnabled = "Cancel-01";
        public const string TopNavigationFilterProfile = "Filter_profiles-01";

        public const string MaterialBlendFilterAdd = "Add-01";
        public const string MaterialBlendFilterRemove = "Remove-01";

        /// <summary>
        /// Like the Navigation keys, these three user profile keys carry no suffix.
        /// </summary>
        public const string FilterProfileUserProfileCharacteristic = "User_defined_filter_profile_characteristics";
        public const string FilterProfileUserProfileProcessing = "User_defined_filter_profile_processing";
        public const string FilterProfileUserProfileInteractiveTable = "User_defined_filter_profile_interactive_table";

        public const string FilterProfileNewQuery = "New_query-01";
        public const string FilterProfileLastQuery = "Last_query-01";

        public const string ControlCheckboxChecked = "Checkbox_checked";
        public const string ControlCheckboxUnchecked = "Checkbox_unchecked";
        public const string ControlCheckboxIndetermined = "Checkbox_indetermined";

        /// <summary>
        /// The menu keys end in "-03", the same text as IconPostfix.Active.
        /// </summary>
        public const string MenuCharacteristicView = "Characteristic_view-03";
        public const string MenuInteractiveTableView = "Interactive_table-03";
        public const string MenuProcessingView = "Processing_view-03";

        public const string CarouselForwardArrow = "Forward-01";
        /// <summary>
        /// CarouselBackArrow and TopNavigationBack share the value "Back-01", while ArrowRight is a
        /// different key from CarouselForwardArrow.
        /// </summary>
        public const string CarouselBackArrow = "Back-01";
        public const string ArrowRight = "Forward_grey-01";

        public const string Provisional = "Provisional-01";
    }
}
