/*
 * Defines one static class of string constants that name user-interface texts, with one constant
 * per title, label, button, dialog, alert, menu entry or validation message. Most values follow a
 * Group_Item or Group_SubGroup_Item pattern with underscores. Constants built with nameof instead
 * take their own identifier as the value, with no underscores. Because the fields are const, the
 * compiler copies each value into every caller, so another assembly keeps an old value until it is
 * rebuilt. Changing or renaming a constant changes the key string its users pass on, so the
 * matching text has to change with it.
 */
namespace Brirefen.Statistics.Mobile
{
    /// <summary>
    /// Holds only constants, so the class can never be instantiated and has no initialization order
    /// to respect.
    /// </summary>
    public static class ApplicationTranslationKeys
    {
        /// <summary>
        /// The Main_Title_ keys share one prefix, and each part of the heading has its own key, so
        /// each part can get separate text.
        /// </summary>
        public const string MainTitleBrirefen = "Main_Title_Brirefen";
        public const string MainTitleTrademark = "Main_Title_Trademark";
        public const string MainTitleStatistics = "Main_Title_Statistics";
        public const string MainTitleYear = "Main_Title_Year";
        /// <summary>
        /// The three Main_Menu_ keys share a prefix, so a new menu entry fits the group by using
        /// that prefix too.
        /// </summary>
        public const string MainMenuChartAndTable = "Main_Menu_ChartAndTable";
        public const string MainMenuProcessing = "Main_Menu_Processing";
        public const string MainMenuInteractiveTable = "Main_Menu_InteractiveTable";
        /// <summary>
        /// The value is the bare word "Developer", without a group prefix or the _Title suffix used
        /// by the other page titles, so a search for "_Title" will not find it.
        /// </summary>
        public const string DeveloperTitle = "Developer";
        public const string SettingsTitle = "Settings_Title";
        public const string FaqPageTitle = "FaqPage_Title";
        public const string BrirefenSampleProgramPageTitle = "BrirefenSampleProgramPage_Title";
        /// <summary>
        /// nameof makes the value the identifier itself, "SearchBarFindNextButtonText", so renaming
        /// this constant silently changes the key.
        /// </summary>
        public const string SearchBarFindNextButtonText = nameof(SearchBarFindNextButtonText);
        /// <summary>
        /// The license agreement page keys share the LicenseAgreementPage_ prefix, which separates
        /// them from the Settings_LicenseAgreementLabelText key further down.
        /// </summary>
        public const string LicenseAgreementPageTitle = "LicenseAgreementPage_Title";
        public const string LicenseAgreementPageAcceptButtonText = "LicenseAgreementPage_AcceptButtonText";

        /// <summary>
        /// The title uses the underscore style, "UnitSettings_Title", while the label below comes
        /// from nameof and yields "UnitSettingsLabelText", so the two neighbouring keys follow
        /// different styles.
        /// </summary>
        public const string UnitSettingsTitle = "UnitSettings_Title";
        public const string UnitSettingsLabelText = nameof(UnitSettingsLabelText);

        /// <summary>
        /// There are six nameof keys: a default label plus one label each for fiber fineness, fiber
        /// length, sliver, roving and yarn. Each value is exactly its identifier, for example
        /// "UnitSettingYarnLabelText".
        /// </summary>
        public const string UnitSettingDefaultLabelText = nameof(UnitSettingDefaultLabelText);
        public const string UnitSettingFiberFinenessLabelText = nameof(UnitSettingFiberFinenessLabelText);
        public const string UnitSettingFiberLengthLabelText = nameof(UnitSettingFiberLengthLabelText);
        public const string UnitSettingSliverLabelText = nameof(UnitSettingSliverLabelText);
        public const string UnitSettingRovingLabelText = nameof(UnitSettingRovingLabelText);
        public const string UnitSettingYarnLabelText = nameof(UnitSettingYarnLabelText);

        /// <summary>
        /// All of these start with "Settings_", and the three Settings_UpdateState_ keys form their
        /// own sub-group under that prefix.
        /// </summary>
        public const string SettingsUpdateButton = "Settings_UpdateButton";
        public const string SettingsLanguage = "Settings_Language";
        public const string SettingsAppVersion = "Settings_AppVersion";
        public const string SettingsUpdateStateNewDataAreAvailable = "Settings_UpdateState_NewDataAreAvailable";
        public const string SettingsUpdateStateDataAreUpToDate = "Settings_UpdateState_DataAreUpToDate";
        public const string SettingsUpdateStateOffline = "Settings_UpdateState_Offline";
        /// <summary>
        /// Keys ending in LabelText keep that suffix inside the last segment, for example
        /// "Settings_FaqLabelText", rather than as a separate underscore segment.
        /// </summary>
        public const string SettingsViewTypeChartsLabelText = "Settings_ViewTypeChartsLabelText";
        public const string SettingsViewTypeTablesLabelText = "Settings_ViewTypeTablesLabelText";
        public const string SettingsLicenseAgreementLabelText = "Settings_LicenseAgreementLabelText";
        public const string SettingsPrivacyPolicyLabelText = "Settings_PrivacyPolicyLabelText";
        public const string SettingsFaqLabelText = "Settings_FaqLabelText";
        public const string SettingsJoinBrirefenSampleProgramLabelText = "Settings_JoinBrirefenSampleProgramLabelText";
        public const string SettingsContactUsLabelText = "Settings_ContactUsLabelText";

        /// <summary>
        /// "UserSettings_" and "UnitSettings_" both contain "Settings_", so a plain text search for
        /// "Settings_" also matches those groups.
        /// </summary>
        public const string UserSettingsEditProfile = "UserSettings_EditProfile";
        public const string UserSettingsSignOut = "UserSettings_SignOut";

        /// <summary>
        /// The Chart_Action_ keys mirror the InteractiveTable_Action_ keys further down
        /// (FilterProfile, Save, NewQuery) but have different values, so each view can show its own
        /// text.
        /// </summary>
        public const string ChartActionFilterProfile = "Chart_Action_FilterProfile";
        public const string ChartActionSave = "Chart_Action_Save";
        public const string ChartActionNewQuery = "Chart_Action_NewQuery";
        public const string ChartBrirefenProductFilterTitle = "Chart_BrirefenProductFilterTitle";
        public const string ChartCharacteristicFilterTitle = "Chart_CharacteristicFilterTitle";
        public const string ChartFilterTextAll = "Chart_FilterTextAll";
        public const string ChartProvisional = "Chart_Provisional";

        /// <summary>
        /// The four count keys cover fiber, sliver, roving and yarn, the same stages as the
        /// UnitSetting labels, except that the labels split fiber into fineness and length.
        /// </summary>
        public const string InteractiveTableCountFiber = "InteractiveTable_Count_Fiber";
        public const string InteractiveTableCountSliver = "InteractiveTable_Count_Sliver";
        public const string InteractiveTableCountRoving = "InteractiveTable_Count_Roving";
        public const string InteractiveTableCountYarn = "InteractiveTable_Count_Yarn";
        /// <summary>
        /// The identifiers say Usp, but the values keep "USP" in capitals, so a search by value
        /// must match that case.
        /// </summary>
        public const string InteractiveTableUsp = "InteractiveTable_USP";
        public const string InteractiveTableUspRange = "InteractiveTable_USP_Range";

        /// <summary>
        /// The four InteractiveTable_Header_ keys form one group, and the last one again ends in
        /// upper-case "USP".
        /// </summary>
        public const string InteractiveTableHeaderCharacteristic = "InteractiveTable_Header_Characteristic";
        public const string InteractiveTableHeaderValue = "InteractiveTable_Header_Value";
        public const string InteractiveTableHeaderUnit = "InteractiveTable_Header_Unit";
        public const string InteractiveTableHeaderUsp = "InteractiveTable_Header_USP";

        public const string InteractiveTableLegend = "InteractiveTable_Legend";

        /// <summary>
        /// This parallel set has the same three actions as the Chart_Action_ keys, under its own
        /// InteractiveTable_Action_ prefix.
        /// </summary>
        public const string InteractiveTableActionFilterProfile = "InteractiveTable_Action_FilterProfile";
        public const string InteractiveTableActionSave = "InteractiveTable_Action_Save";
        public const string InteractiveTableActionNewQuery = "InteractiveTable_Action_NewQuery";
        public const string InteractiveTableUnitSelectionTitle = "InteractiveTable_UnitSelectionTitle";

        /// <summary>
        /// There are two show-results keys, one ending ForCharts and one ending
        /// ForInteractiveTable, so a caller has to choose the one that matches the target view.
        /// </summary>
        public const string FilterOverviewActionReset = "FilterOverview_Action_Reset";
        public const string FilterOverviewActionSave = "FilterOverview_Action_Save";
        public const string FilterOverviewActionShowResultsForCharts = "FilterOverview_Action_ShowResultsForCharts";
        public const string FilterOverviewActionShowResultsForInteractiveTable = "FilterOverview_Action_ShowResultsForInteractiveTable";

        public const string FilterLevel1Title = "FilterLevel1_Title";

        public const string FilterProfilesTitle = "FilterProfiles_Title";

        /// <summary>
        /// FilterProfiles_NewQueryFilterName and FilterProfiles_NewQuery further down are distinct
        /// keys with different values, so the two texts stay separate.
        /// </summary>
        public const string FilterProfilesNewQueryFilterName = "FilterProfiles_NewQueryFilterName";

        /// <summary>
        /// Save and rename each have a parallel set of keys: a dialog, an invalid-name alert and a
        /// name-exists alert. The two sets differ only in the Save or Rename segment, so a text
        /// added to one flow has no counterpart in the other until a matching key is added.
        /// </summary>
        public const string FilterProfilesSaveDialogTitle = "FilterProfiles_SaveDialog_Title";
        public const string FilterProfilesSaveDialogMessage = "FilterProfiles_SaveDialog_Message";
        public const string FilterProfilesSaveDialogSave = "FilterProfiles_SaveDialog_Save";
        public const string FilterProfilesSaveDialogCancel = "FilterProfiles_SaveDialog_Cancel";

        public const string FilterProfilesSaveAlertFilterNameInvalidTitle = "FilterProfiles_SaveAlertFilterNameInvalid_Title";
        public const string FilterProfilesSaveAlertFilterNameInvalidMessage = "FilterProfiles_SaveAlertFilterNameInvalid_Message";
        public const string FilterProfilesSaveAlertFilterNameInvalidConfirm = "FilterProfiles_SaveAlertFilterNameInvalid_Confirm";

        /// <summary>
        /// The name-exists alerts offer Overwrite and Cancel keys, while the invalid-name alerts
        /// offer only a Confirm key.
        /// </summary>
        public const string FilterProfilesSaveAlertFilterNameAlreadyExistsTitle = "FilterProfiles_SaveAlertFilterNameAlreadyExists_Title";
        public const string FilterProfilesSaveAlertFilterNameAlreadyExistsMessage = "FilterProfiles_SaveAlertFilterNameAlreadyExists_Message";
        public const string FilterProfilesSaveAlertFilterNameAlreadyExistsOverwrite = "FilterProfiles_SaveAlertFilterNameAlreadyExists_Overwrite";
        public const string FilterProfilesSaveAlertFilterNameAlreadyExistsCancel = "FilterProfiles_SaveAlertFilterNameAlreadyExists_Cancel";

        public const string FilterProfilesRenameDialogTitle = "FilterProfiles_RenameDialog_Title";
        public const string FilterProfilesRenameDialogMessage = "FilterProfiles_RenameDialog_Message";
        public const string FilterProfilesRenameDialogRename = "FilterProfiles_RenameDialog_Rename";
        public const string FilterProfilesRenameDialogCancel = "FilterProfiles_RenameDialog_Cancel";

        public const string FilterProfilesRenameAlertFilterNameInvalidTitle = "FilterProfiles_RenameAlertFilterNameInvalid_Title";
        public const string FilterProfilesRenameAlertFilterNameInvalidMessage = "FilterProfiles_RenameAlertFilterNameInvalid_Message";
        public const string FilterProfilesRenameAlertFilterNameInvalidConfirm = "FilterProfiles_RenameAlertFilterNameInvalid_Confirm";

        public const string FilterProfilesRenameAlertFilterNameAlreadyExistsTitle = "FilterProfiles_RenameAlertFilterNameAlreadyExists_Title";
        public const string FilterProfilesRenameAlertFilterNameAlreadyExistsMessage = "FilterProfiles_RenameAlertFilterNameAlreadyExists_Message";
        public const string FilterProfilesRenameAlertFilterNameAlreadyExistsOverwrite = "FilterProfiles_RenameAlertFilterNameAlreadyExists_Overwrite";
        public const string FilterProfilesRenameAlertFilterNameAlreadyExistsCancel = "FilterProfiles_RenameAlertFilterNameAlreadyExists_Cancel";

        /// <summary>
        /// The delete dialog has the same four-part shape as the save and rename dialogs (title,
        /// message, action, cancel) but no follow-up alert keys.
        /// </summary>
        public const string FilterProfilesDeleteDialogTitle = "FilterProfiles_DeleteDialog_Title";
        public const string FilterProfilesDeleteDialogMessage = "FilterProfiles_DeleteDialog_Message";
        public const string FilterProfilesDeleteDialogDelete = "FilterProfiles_DeleteDialog_Delete";
        public const string FilterProfilesDeleteDialogCancel = "FilterProfiles_DeleteDialog_Cancel";

        public const string FilterProfilesContextActionRename = "FilterProfiles_ContextAction_Rename";
        public const string FilterProfilesContextActionDelete = "FilterProfiles_ContextAction_Delete";

        public const string FilterProfilesNewQuery = "FilterProfiles_NewQuery";
        public const string FilterProfilesLastQuery = "FilterProfiles_LastQuery";

        /// <summary>
        /// "Navigation_FAQ" keeps "FAQ" in capitals, unlike "FaqPage_Title" and
        /// "Settings_FaqLabelText", so searches by value must match case.
        /// </summary>
        public const string NavigationFaq = "Navigation_FAQ";
        public const string NavigationSettings = "Navigation_Settings";

        /// <summary>
        /// Both alert groups follow Alert_Name_ with the same four endings: Title, Message, Accept
        /// and Cancel.
        /// </summary>
        public const string AlertUpdateAvailableTitle = "Alert_UpdateAvailable_Title";
        public const string AlertUpdateAvailableMessage = "Alert_UpdateAvailable_Message";
        public const string AlertUpdateAvailableAccept = "Alert_UpdateAvailable_Accept";
        public const string AlertUpdateAvailableCancel = "Alert_UpdateAvailable_Cancel";

        public const string AlertUpdatedRequiresSignInTitle = "Alert_UpdatedRequiresSignIn_Title";
        public const string AlertUpdatedRequiresSignInMessage = "Alert_UpdatedRequiresSignIn_Message";
        public const string AlertUpdatedRequiresSignInAccept = "Alert_UpdatedRequiresSignIn_Accept";
        public const string AlertUpdatedRequiresSignInCancel = "Alert_UpdatedRequiresSignIn_Cancel";

        /// <summary>
        /// Each value ends in a lower-case two-letter ISO 639-1 language code, so a key can be
        /// built as "Language_" + code; for example, "Language_" + "de" gives the value of
        /// LanguageDe.
        /// </summary>
        public const string LanguageDe = "Language_de";
        public const string LanguageEn = "Language_en";
        public const string LanguageEs = "Language_es";
        public const string LanguageFr = "Language_fr";
        public const string LanguageIt = "Language_it";
        public const string LanguageJa = "Language_ja";
        public const string LanguagePt = "Language_pt";
        public const string LanguageRu = "Language_ru";
        public const string LanguageTr = "Language_tr";
        public const string LanguageZh = "Language_zh";

        /// <summary>
        /// Segment placement differs within the group: FilterRawMaterialBlendRatio is
        /// "Filter_RawMaterialBlendRatio", but FilterRawMaterialBlendNotSpecified is
        /// "Filter_RawMaterialBlend_NotSpecified", with an extra underscore.
        /// </summary>
        public const string FilterMaterialStateGroup = "Filter_MaterialStateGroup";
        public const string FilterMaterialStateType = "Filter_MaterialStateType";
        public const string FilterMaterialStateForm = "Filter_MaterialStateForm";

        public const string FilterRawMaterialType = "Filter_RawMaterialType";
        public const string FilterRawMaterialProcessType = "Filter_RawMaterialProcessType";
        public const string FilterRawMaterialBlendRatio = "Filter_RawMaterialBlendRatio";
        public const string FilterRawMaterialBlendNotSpecified = "Filter_RawMaterialBlend_NotSpecified";
        public const string FilterRawMaterialBlendWithoutDistinction = "Filter_RawMaterialBlend_WithoutDistinction";
        /// <summary>
        /// The unit segment keeps the lower-case "dtex" (decitex) rather than the PascalCase used
        /// by the other segments.
        /// </summary>
        public const string FilterRawMaterialBlendUnitDtex = "Filter_RawMaterialBlend_Unit_dtex";

        public const string FilterYarnApplication = "Filter_YarnApplication";
        public const string FilterFabricApplication = "Filter_FabricApplication";

        public const string FilterBrirefenProduct = "Filter_BrirefenProduct";
        public const string FilterBrirefenProductCharacteristic = "Filter_BrirefenProductCharacteristic";
        public const string FilterProcessSequence = "Filter_ProcessSequence";

        /// <summary>
        /// These three are separate keys, and Chart_FilterTextAll and
        /// GenericListMultiSelectorPage_AllSelector are two more distinct "all" texts.
        /// </summary>
        public const string FilterAll = "Filter_All";
        public const string FilterNone = "Filter_None";
        public const string FilterNoFilter = "Filter_NoFilter";

        /// <summary>
        /// The values start with "FilterBlendCell_", not "Filter_", so a prefix search for
        /// "Filter_" misses them.
        /// </summary>
        public const string FilterBlendCellProcessType = "FilterBlendCell_ProcessType";
        public const string FilterBlendCellFineness = "FilterBlendCell_Fineness";

        /// <summary>
        /// Being built with nameof, the value is "UserProfileLabelText", with no group prefix.
        /// </summary>
        public const string UserProfileLabelText = nameof(UserProfileLabelText);

        /// <summary>
        /// This key sits apart from the other Settings_ keys but still uses the "Settings_" prefix.
        /// </summary>
        public const string SettingsDefaultViewTypeLabelText = "Settings_DefaultViewTypeLabelText";

        /// <summary>
        /// The ActionBar_ prefix holds only these two keys, Add and Apply.
        /// </summary>
        public const string ActionBarAdd = "ActionBar_Add";
        public const string ActionBarApply = "ActionBar_Apply";

        /// <summary>
        /// Four of the validation keys concern material blend and fineness, and the last two are
        /// generic messages for empty and out-of-range input.
        /// </summary>
        public const string ValidationErrorMaterialBlendPercentageNotValid = "ValidationError_MaterialBlendPercentageNotValid";
        public const string ValidationErrorMaterialBlendMaterialUnspecified = "ValidationError_MaterialBlendMaterialUnspecified";
        public const string ValidationErrorMaterialBlendMaterialDuplicated = "ValidationError_MaterialBlendMaterialDuplicated";
        public const string ValidationErrorMaterialFinenessUnspecified = "ValidationError_MaterialFinenessUnspecified";
        public const string ValidationErrorMustNotBeEmpty = "ValidationError_MustNotBeEmpty";
        public const string ValidationErrorMustBeInRange = "ValidationError_MustBeInRange";

        public const string GenericListMultiSelectorPageAllSelector = "GenericListMultiSelectorPage_AllSelector";

        /// <summary>
        /// Only these four operator keys exist, so any comparison kind outside them has no text key
        /// here.
        /// </summary>
        public const string OperatorUndefined = "Operator_Undefined";
        public const string OperatorLessThanOrEqual = "Operator_LessThanOrEqual";
        public const string OperatorEqual = "Operator_Equal";
        public const string OperatorGreaterThan = "Operator_GreaterThan";

        /// <summary>
        /// The Report_ prefix has this single key.
        /// </summary>
        public const string ReportNoPdfViewerFound = "Report_NoPdfViewerFound";

        /// <summary>
        /// The three Mail_ keys share one prefix, one each for the app version, the data version
        /// and a time stamp.
        /// </summary>
        public const string MailAppVersion = "Mail_AppVersion";
        public const string MailDataVersion = "Mail_DataVersion";
        public const string MailTimeStamp = "Mail_TimeStamp";

        /// <summary>
        /// Both keys reuse the BrirefenSampleProgramPage_ prefix of the page title and end in
        /// PdfText.
        /// </summary>
        public const string BrirefenSampleProgramPageJoinSampleProcessPdfText = "BrirefenSampleProgramPage_JoinSampleProcessPdfText";
        public const string BrirefenSampleProgramPageLabelForStatisticsSamplePdfText = "BrirefenSampleProgramPage_LabelForStatisticsSamplePdfText";

        /// <summary>
        /// Built with nameof, so the value equals the identifier.
        /// </summary>
        public const string ActivityIndicatorCaptionText = nameof(ActivityIndicatorCaptionText);

        /// <summary>
        /// Both sign-in related keys come from nameof, so their values equal their identifiers and
        /// change if the constants are renamed.
        /// </summary>
        public const string RegisterToUseText = nameof(RegisterToUseText);
        public const string SignUpOrSignInButtonText = nameof(SignUpOrSignInButtonText);
    }
}
