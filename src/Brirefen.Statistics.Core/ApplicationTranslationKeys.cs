/*
 * Holds the string keys under which report, chart, filter and alert texts are looked up in the
 * translation data. Each constant's value is the key itself, so it must match the stored key
 * exactly; TranslationCache compares keys through a default string dictionary, which is
 * case-sensitive.
 */
namespace Brirefen.Statistics.Core
{
    /// <summary>
    /// Being const, these values are copied into each calling assembly at compile time, so a
    /// changed value only takes effect where callers are rebuilt.
    /// </summary>
    public static class ApplicationTranslationKeys
    {
        public const string ChartTableMultiPolylineChartHeaderProcessSequence = "ChartTable_MultiPolylineChart_HeaderProcessSequence";
        public const string ReportHeaderBrirefen = "Report_Header_Brirefen";
        public const string ReportHeaderTrademark = "Report_Header_Trademark";
        public const string ReportHeaderStatistics = "Report_Header_Statistics";
        public const string ReportHeaderYear = "Report_Header_Year";
        public const string ReportHeaderVersion = "Report_Header_Version";
        public const string ReportHeaderDataVersion = "Report_Header_DataVersion";
        /// <summary>
        /// A key with no stored translation, when read through TranslationCache.GetTranslation,
        /// comes back wrapped in dollar signs, for example "$Report_Footer_Legal_Link$", which
        /// makes gaps visible in the rendered text.
        /// </summary>
        public const string ReportFooterLegalCopyright = "Report_Footer_Legal_Copyright";
        public const string ReportFooterLegalPart1 = "Report_Footer_Legal_Part1";
        public const string ReportFooterLegalPart2 = "Report_Footer_Legal_Part2";
        public const string ReportFooterLegalPart3 = "Report_Footer_Legal_Part3";
        public const string ReportFooterLegalLink = "Report_Footer_Legal_Link";
        public const string ReportInteractiveTableTitleParameter = "Report_InteractiveTable_Title_Parameter";
        public const string ReportInteractiveTableTitleDescription = "Report_InteractiveTable_Title_Description";
        public const string ReportInteractiveTableTitleUsp = "Report_InteractiveTable_Title_USP";
        public const string ReportInteractiveTableTitleValue = "Report_InteractiveTable_Title_Value";
        public const string ReportInteractiveTableTitleUnit = "Report_InteractiveTable_Title_Unit";
        public const string ReportInteractiveTableLegendProvisional = "Report_InteractiveTable_Legend_Provisional";
        public const string ReportInteractiveTableLegendUsp = "Report_InteractiveTable_Legend_USP";
        public const string ReportFileInfoAuthor = "Report_FileInfo_Author";
        public const string ReportFileInfoCreator = "Report_FileInfo_Creator";
        public const string ReportFileInfoKeywords = "Report_FileInfo_Keywords";
        public const string ReportFileInfoProducer = "Report_FileInfo_Producer";
        public const string ReportFileInfoSubject = "Report_FileInfo_Subject";
        public const string ReportFileInfoTitle = "Report_FileInfo_Title";
        public const string FilterNoFilter = "Filter_NoFilter";
        public const string FilterRawMaterialBlendNotSpecified = "Filter_RawMaterialBlend_NotSpecified";
        public const string ChartProvisional = "Chart_Provisional";
        /// <summary>
        /// These three keys supply the message, title and button text of the alert that
        /// TracingExceptionHandlingStrategy shows after recording an exception.
        /// </summary>
        public const string UnhandledExceptionAlertMessage = "UnhandledExceptionAlertMessage";
        public const string UnhandledExceptionAlertTitle = "UnhandledExceptionAlertTitle";
        public const string UnhandledExceptionAlertOkButtonText = "UnhandledExceptionAlertOkButtonText";
    }
}
