/*
 * Writes PDF reports with SkiaSharp in two layouts: a statistics report with one chart page per
 * statistic, or each of its tables split over as many pages as needed, and an interactive-table
 * report that lists the visible groups under a colour legend. Both public methods build the file
 * metadata, open a file stream and a PDF document, reset the shared pdfPositioning field and have
 * the style precompute the total page count. They then create pages one by one, drawing a header,
 * an optional title, a footer and the content on each. The private helpers read pdfPositioning and
 * return the next free y position, so content is stacked downward by passing each result into the
 * next call. The footer prints a page total computed before drawing, so the page breaks made here
 * must match the style's counting methods.
 */
using CSharpFunctionalExtensions;
using SkiaSharp;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Brirefen.Statistics.Chart.Contract;
using Brirefen.Statistics.Chart.Contract.Extensions;
using Brirefen.Statistics.Core.Contract.Chart;
using Brirefen.Statistics.Core.Contract.InteractiveTable;
using Brirefen.Statistics.Core.Contract.Providers;
using Brirefen.Statistics.Core.Reports.Extensions;
using Brirefen.Statistics.Core.Reports.Utils;
using Brirefen.Statistics.Core.Wrappers;
using Brirefen.Statistics.Helpers;

namespace Brirefen.Statistics.Core.Reports
{
    /// <summary>
    /// This class uses the skia library (https://github.com/mono/SkiaSharp) to create a pdf.
    /// </summary>
    public class PdfReport : IPdfReport
    {
        #region Fields

        private readonly IPdfReportStyle style;

        private readonly IChartProvider chartProvider;

        private readonly IDateTime dateTime;

        private readonly ITranslationProvider translationProvider;

        private readonly IIconProvider iconProvider;

        private readonly IStatisticsVersionProvider statisticsVersionProvider;

        /// <summary>
        /// Paints and fonts are built once in the constructor from the style and font provider, and
        /// every report made by this instance reuses them.
        /// </summary>
        private readonly PdfStyleDefinitions pdfStyleDefinitions;

        /// <summary>
        /// Not readonly because each report replaces it: the layout depends on whether charts or
        /// tables are shown. Every drawing helper reads it, so it must be assigned before the first
        /// page is drawn.
        /// </summary>
        private PdfPositioning pdfPositioning;
        #endregion

        #region Constructors

        /// <summary>
        /// Every argument is guarded against null. The font provider is used only to build
        /// pdfStyleDefinitions and is not kept.
        /// </summary>
        public PdfReport(IPdfReportStyle style, IPdfReportFontProvider pdfReportFontProvider, IChartProvider chartProvider, IDateTime dateTime, ITranslationProvider translationProvider, IIconProvider iconProvider, IStatisticsVersionProvider statisticsVersionProvider)
        {
            Guard.ArgumentNotNull(style, nameof(style));
            Guard.ArgumentNotNull(pdfReportFontProvider, nameof(pdfReportFontProvider));
            Guard.ArgumentNotNull(chartProvider, nameof(chartProvider));
            Guard.ArgumentNotNull(dateTime, nameof(dateTime));
            Guard.ArgumentNotNull(translationProvider, nameof(translationProvider));
            Guard.ArgumentNotNull(iconProvider, nameof(iconProvider));
            Guard.ArgumentNotNull(statisticsVersionProvider, nameof(statisticsVersionProvider));

            this.style = style;
            this.chartProvider = chartProvider;
            this.dateTime = dateTime;
            this.translationProvider = translationProvider;
            this.iconProvider = iconProvider;
            this.statisticsVersionProvider = statisticsVersionProvider;
            pdfStyleDefinitions = new PdfStyleDefinitions(style, pdfReportFontProvider);
        }

        #endregion

        /// <inheritdoc />
        public async Task CreateReportAsync(string path, Contract.Domain.ReportConfig config)
        {
            Guard.ArgumentNotNullOrEmpty(path, nameof(path));
            Guard.ArgumentNotNull(config, nameof(config));

            // Metadata is built before the file is opened, because SKDocument.CreatePdf takes it
            // at creation time.
            SKDocumentPdfMetadata metadata = CreateFileMetadata();

            // Materialized once so that the page-count calculation and the drawing loop see the
            // same sequence.
            var chartData = config.Statistics.Select(c => c.ChartData).ToList();

            using (var stream = new SKFileWStream(path))
            using (var document = SKDocument.CreatePdf(stream, metadata))
            {
                // Replaces the positioning left by any earlier report, so the content heights used
                // below match this report's chart or table mode.
                pdfPositioning = new PdfPositioning(style, pdfStyleDefinitions, config.ShowChartsInsteadOfTables);

                // TotalPages is fixed here, before anything is drawn, so that each footer can
                // print "current/total".
                var pdfData = new PdfData
                {
                    TotalPages = style.GetNumberOfRequiredPages(chartData, config, pdfPositioning.AvailableContentHeightWithTitle, pdfPositioning.AvailableContentHeightWithoutTitle),
                    CurrentPageHeight = pdfPositioning.PageHeight,
                    CurrentPageWidth = pdfPositioning.PageWidth
                };

                // Each statistic yields either exactly one chart page or one or more pages per
                // table.
                foreach (var chart in chartData)
                {
                    if (config.ShowChartsInsteadOfTables)
                    {
                        // Chart page order: header, then a title whose returned end y becomes the
                        // chart's top, then the footer, then the chart, which also places the
                        // legal text.
                        var canvas = CreateNewPage(document, pdfData);

                        await AddHeaderAsync(canvas, pdfData, chart.EditionRedVersion).ConfigureAwait(false);
                        var contentStartY = await AddTitleAsync(canvas, chart).ConfigureAwait(false);
                        AddFooter(canvas, pdfData);
                        AddChart(canvas, chart, pdfData, contentStartY);

                        document.EndPage();
                    }
                    else
                    {
                        // Each table starts on a new page with the chart's title and continues on
                        // title-less pages until all its rows are drawn. A table with zero rows
                        // produces no page.
                        foreach (var table in chart.ChartTables)
                        {
                            bool isFirstPage = true;
                            int rowIndex = 0;
                            int tableRowCount = table.Rows.Count;
                            while (rowIndex < tableRowCount)
                            {
                                var canvas = CreateNewPage(document, pdfData);
                                
                                await AddHeaderAsync(canvas, pdfData, chart.EditionRedVersion).ConfigureAwait(false);

                                int maxRowsPerPage;
                                int contentStartY;

                                if (isFirstPage)
                                {
                                    contentStartY = await AddTitleAsync(canvas, chart).ConfigureAwait(false);
                                    // The first page of a table has less room because of the
                                    // title, so its row limit comes from the height with title.
                                    // Later pages use the taller height without title.
                                    maxRowsPerPage = style.GetMaxRowsPerPage(pdfPositioning.AvailableContentHeightWithTitle);
                                    isFirstPage = false;
                                }
                                else
                                {
                                    maxRowsPerPage = style.GetMaxRowsPerPage(pdfPositioning.AvailableContentHeightWithoutTitle);
                                    contentStartY = pdfPositioning.ContentStartY;
                                }

                                AddFooter(canvas, pdfData);
                                int contentEndY = AddTable(canvas, table, rowIndex, maxRowsPerPage, contentStartY);
                                // Advances by the full page capacity even when fewer rows were
                                // left. Example: 25 rows, 20 on the first page and 22 on later
                                // pages: the first page draws rows 0–19 and rowIndex becomes 20;
                                // the second page draws min(25−20, 22) = 5 rows and rowIndex
                                // becomes 42, which ends the loop.
                                rowIndex += maxRowsPerPage;
                                if (rowIndex >= tableRowCount)
                                {
                                    // Legal text appears only on the last page of each table, just
                                    // below its final row.
                                    AddLegalText(canvas, contentEndY);
                                }
                                document.EndPage();
                            }
                        }
                    }
                }

                // Finalizes the PDF before the using blocks dispose the document and the file
                // stream.
                document.Close();
            }
        }

        /// <inheritdoc />
        public async Task CreateInteractiveTableReport(string path, InteractiveTableData interactiveTableData)
        {
            Guard.ArgumentNotNullOrEmpty(path, nameof(path));
            Guard.ArgumentNotNull(interactiveTableData, nameof(interactiveTableData));

            SKDocumentPdfMetadata metadata = CreateFileMetadata();
            // load icon
            var provisionalIconData = await GetProvisionalIconAsync().ConfigureAwait(false);
            // The provisional icon is loaded once and the same image is reused for every group's
            // rows and for the closing legend.
            var provisionalIcon = new SvgImage
            {
                Image = provisionalIconData,
                Height = style.ProvisionalIconHeight,
                Width = style.ProvisionalIconWidth
            };

            using (var stream = new SKFileWStream(path))
            using (var document = SKDocument.CreatePdf(stream, metadata))
            {
                // Always uses table layout, so the chart flag is false.
                pdfPositioning = new PdfPositioning(style, pdfStyleDefinitions, false);
                var pdfData = new PdfData
                {
                    TotalPages = style.GetNumberOfRequiredPages(interactiveTableData, pdfPositioning.AvailableContentHeightWithTitleAndUspLegend, pdfPositioning.AvailableContentHeightWithoutTitle),
                    CurrentPageHeight = pdfPositioning.PageHeight,
                    CurrentPageWidth = pdfPositioning.PageWidth
                };

                var canvas = CreateNewPage(document, pdfData);
                // Fetched once so that every page header shows the same data version.
                var editionRedVersion = await statisticsVersionProvider.GetEditionRedVersionAsync().ConfigureAwait(false);
                await AddHeaderAsync(canvas, pdfData, editionRedVersion.ToString()).ConfigureAwait(false);
                // The float end position of the title is truncated to int for the legend drawing
                // that follows.
                var contentStartY = (int)AddInteractiveTableTitle(canvas, interactiveTableData);
                contentStartY = AddInteractiveTableUspColorLegend(canvas, contentStartY);
                AddFooter(canvas, pdfData);

                contentStartY += style.OffsetBetweenInteractiveTableLegendAndInteractiveTable;
                
                var remainingRowsPerPage = style.GetMaxRowsPerPage(pdfPositioning.AvailableContentHeightWithTitleAndUspLegend) - 1;

                bool drawTableHeader = true;
                // Hidden groups are skipped entirely: they are neither drawn nor counted against
                // the page capacity.
                foreach (var item in interactiveTableData.Groups.Where(c => c.IsVisible))
                {
                    // A group needs one row per characteristic plus one for its group header row.
                    // Example: 3 characteristics use 4 rows.
                    int rowsPerGroup = item.Characteristics.Count + 1;
                    // Groups are never split: if the whole group does not fit in the remaining
                    // rows, the current page is ended and the group starts on a fresh page without
                    // title or legend.
                    if (remainingRowsPerPage < rowsPerGroup)
                    {
                        document.EndPage();
                        contentStartY = pdfPositioning.ContentStartY;

                        remainingRowsPerPage = style.GetMaxRowsPerPage(pdfPositioning.AvailableContentHeightWithoutTitle) - 1;

                        canvas = CreateNewPage(document, pdfData);
                        await AddHeaderAsync(canvas, pdfData, editionRedVersion.ToString()).ConfigureAwait(false);
                        AddFooter(canvas, pdfData);
                        // A new page starts without the column header row, so the next group drawn
                        // must draw it again.
                        drawTableHeader = true;
                    }

                    

                    contentStartY = AddInteractiveTableGroupTable(canvas, item, contentStartY, drawTableHeader, provisionalIcon);
                    // Only the first group on each page draws the column header. Following groups
                    // continue directly below the previous group's end y.
                    drawTableHeader = false;

                    remainingRowsPerPage -= rowsPerGroup;
                }

                // The interactive legend and the legal text follow the last group on the final
                // page.
                contentStartY = AddInteractiveTableLegend(canvas, contentStartY, provisionalIcon);

                AddLegalText(canvas, contentStartY);
                document.EndPage();
                document.Close();
            }
        }

        #region Private methods

        private int AddInteractiveTableUspColorLegend(SKCanvas canvas, int y)
        {
            // draw legend table
            var legendCount = 6;
            var legendWidth = (pdfPositioning.AvailableContentWidth - (legendCount * ((2 * style.TablePadding) + style.TableLineThickness)) + style.TableLineThickness) / legendCount;

            var columnWidths = new float[] { legendWidth, legendWidth, legendWidth, legendWidth, legendWidth, legendWidth };
            // Each cell is filled with the colour that UspColorHelper returns for the listed
            // value, with white centred text on top.
            var legendColumnDefinitions = new List<ColumnDefinition>
            {
                new ColumnDefinition {Width =legendWidth, TextAlignment = SKTextAlign.Center, TextColor = SKColors.White, BackgroundColor = UspColorHelper.GetColorFromUspValue(0.0)},
                new ColumnDefinition {Width =legendWidth, TextAlignment = SKTextAlign.Center, TextColor = SKColors.White, BackgroundColor = UspColorHelper.GetColorFromUspValue(25.0)},
                new ColumnDefinition {Width =legendWidth, TextAlignment = SKTextAlign.Center, TextColor = SKColors.White, BackgroundColor = UspColorHelper.GetColorFromUspValue(50.0)},
                new ColumnDefinition {Width =legendWidth, TextAlignment = SKTextAlign.Center, TextColor = SKColors.White, BackgroundColor = UspColorHelper.GetColorFromUspValue(75.0)},
                new ColumnDefinition {Width =legendWidth, TextAlignment = SKTextAlign.Center, TextColor = SKColors.White, BackgroundColor = UspColorHelper.GetColorFromUspValue(95.0)},
                new ColumnDefinition {Width =legendWidth, TextAlignment = SKTextAlign.Center, TextColor = SKColors.White, BackgroundColor = UspColorHelper.GetColorFromUspValue(100.0)},
            };

            // Labels are paired by position with the six colour cells above, so both lists must
            // keep the same order and count.
            var legendRowContent = new List<string>
            {
                "≤5%",
                "6-25%",
                "26-50%",
                "51-75%",
                "76-95%",
                ">95%",
            };

            var startX = style.MarginLeft;
            // Draws the frame for a single row with vertical separators and no header or alternate
            // fills, at the left margin.
            canvas.DrawTableGrid(startX, y, style.TableLineThickness, style.TablePadding, columnWidths, 1, pdfStyleDefinitions.TableTextPaint, null, null, drawVerticalLines: true);
            // The text is offset by one line plus padding from the grid's top edge. The returned
            // value is the y below the row and becomes the title block's new end.
            return canvas.DrawTableRow(startX, y + style.TableLineThickness + style.TablePadding, style.TableLineThickness, style.TablePadding, legendColumnDefinitions, legendRowContent, pdfStyleDefinitions.TableTextPaint);
        }

        /// <summary>
        /// Increments the counter before beginning the page, so the footer drawn on this page shows
        /// its own number. Every page must be created here, or the numbering will not match
        /// TotalPages.
        /// </summary>
        private static SKCanvas CreateNewPage(SKDocument document, PdfData pdfData)
        {
            pdfData.CurrentPage++;
            return document.BeginPage(pdfData.CurrentPageWidth, pdfData.CurrentPageHeight);
        }

        /// <summary>
        /// Draws the logo at the top right, then three header lines at the left margin: the product
        /// text run, the data version and the current date.
        /// </summary>
        private async Task AddHeaderAsync(SKCanvas canvas, PdfData pdfData, string editionRedVersion)
        {
            await AddBrirefenLogoAsync(canvas, pdfData).ConfigureAwait(false);

            var brirefenText = GetBrirefenText();
            var statisticsText = GetStatisticsText();
            var versionText = GetVersionText();

            float x, y;

            x = style.MarginLeft;
            y = pdfPositioning.HeaderTextY;
            // The three header pieces sit on one baseline. Each x is the previous x plus the
            // measured width of the previous piece in its own paint, so the italic part lines up
            // exactly. The trailing spaces added by the text getters separate the pieces.
            float xPosStatistics = x + pdfStyleDefinitions.HeaderNormalPaint.MeasureLocalizedText(brirefenText);
            float xPosVersion = xPosStatistics + pdfStyleDefinitions.HeaderItalicPaint.MeasureLocalizedText(statisticsText);

            canvas.DrawLocalizedText(brirefenText, x, y, pdfStyleDefinitions.HeaderNormalPaint);
            canvas.DrawLocalizedText(statisticsText, xPosStatistics, y, pdfStyleDefinitions.HeaderItalicPaint);
            canvas.DrawLocalizedText(versionText, xPosVersion, y, pdfStyleDefinitions.HeaderNormalPaint);

            // line 2
            var text = (translationProvider.GetApplicationTranslation("Report_Header_DataVersion") + " " + editionRedVersion).Trim();

            x = style.MarginLeft;
            y = pdfPositioning.HeaderVersionAndDateY;
            // Trim removes the joining space when the version string is empty, and any surrounding
            // blanks from the translation.
            canvas.DrawLocalizedText(text, x, y, pdfStyleDefinitions.HeaderVersionAndDatePaint);

            // line 3
            y += (int)pdfStyleDefinitions.HeaderVersionAndDatePaint.TextSize + style.HeaderLineSpacing;
            // The date is read as UTC, converted to local time and formatted with the current
            // culture's month abbreviation, placed one text size plus HeaderLineSpacing below the
            // version line.
            var dateString = dateTime.UtcNow.ToLocalTime().ToString("dd MMM yyyy", CultureInfo.CurrentCulture);

            x = style.MarginLeft;

            canvas.DrawLocalizedText(dateString, x, y, pdfStyleDefinitions.HeaderVersionAndDatePaint);
        }

        private async Task AddBrirefenLogoAsync(SKCanvas canvas, PdfData pdfData)
        {
            var maybeBrirefenLogo = await iconProvider.GetApplicationIconDataAsync("BrirefenLogo").ConfigureAwait(false);
            // Right-aligned: the logo's left edge is the page width minus the right margin and the
            // logo width.
            var x = pdfData.CurrentPageWidth - style.MarginRight - style.LogoWidth;
            var y = pdfPositioning.LogoStartY;

            // When the icon provider has no value, Image is set to null and passed to DrawSvg as
            // it is.
            var brirefenLogo = new SvgImage
            {
                Image = maybeBrirefenLogo.HasValue ? maybeBrirefenLogo.Value.Binary : null,
                Width = style.LogoWidth,
                Height = style.LogoHeight
            };

            canvas.DrawSvg(brirefenLogo, x, y);
        }

        private void AddFooter(SKCanvas canvas, PdfData pdfData)
        {
            // The text depends on CurrentPage being incremented by CreateNewPage before the footer
            // is drawn.
            var pageNumberText = $"{pdfData.CurrentPage}/{pdfData.TotalPages}";

            // Right-aligned by subtracting the measured text width. Example: page width 595, right
            // margin 40, text width 20 gives x = 535.
            float x = pdfData.CurrentPageWidth - style.MarginRight - pdfStyleDefinitions.PageNumberPaint.MeasureLocalizedText(pageNumberText);
            float y = pdfPositioning.PageNumberTextY;
            canvas.DrawLocalizedText(pageNumberText, x, y, pdfStyleDefinitions.PageNumberPaint);
        }
        
        private void AddChart(SKCanvas canvas, ChartData chartData, PdfData pdfData, int y)
        {
            // The chart size is limited by the space between the title's end y and the content
            // end.
            var chartSize = style.GetMaxChartSize(pdfData, y, pdfPositioning.ContentEndY);

            // center chart horizontally
            var x = (pdfData.CurrentPageWidth - chartSize.Width) / 2;

            // The bounds DrawChart returns, not the requested size, place the characteristic
            // label, so the label follows wherever the chart was actually drawn.
            var chartBounds = chartProvider.DrawChart(chartData, canvas, chartSize.Width, chartSize.Height, x, y, false, true, false, false);

            var characteristicX = chartBounds.Right + style.CharacteristicHorizontalOffset;
            var characteristicY = chartBounds.Top + pdfStyleDefinitions.ChartCharacteristicPaint.TextSize + style.CharacteristicVerticalOffset;
            // The label gets the width from its x position to the right margin, and the
            // text-size-reducing draw call uses that width.
            float availableWidth = pdfPositioning.PageWidth - style.MarginRight - characteristicX;
            canvas.DrawLocalizedTextWithDecreasingTextSize(chartData.Characteristic, characteristicX, characteristicY, pdfStyleDefinitions.ChartCharacteristicPaint, availableWidth);
            
            // On chart pages the legal text is anchored at the fixed content end, not below the
            // chart.
            AddLegalText(canvas, pdfPositioning.ContentEndY);
        }

        /// <summary>
        /// Draws the translated provisional note right-aligned with the icon just to its left, and
        /// returns y moved down by one text size. The icon is fetched again on each call.
        /// </summary>
        private async Task<float> AddProvisionalInfoAsync(SKCanvas canvas, float y)
        {
            var provisionIcon = await GetProvisionalIconAsync().ConfigureAwait(false);
            const string translationKey = "Chart_Provisional";
            var translatedText = translationProvider.GetApplicationTranslation(translationKey);
            float textWidth = pdfStyleDefinitions.ProvisionalInfoPaint.MeasureLocalizedText(translatedText);

            float x = pdfPositioning.PageWidth - style.MarginRight - textWidth;
            float textY = y;

            // draw svg right where the localized text starts and center in on Y Axis with text.
            float iconX = x - style.ProvisionalIconWidth - style.ProvisionalIconToTextOffset;
            // Centres the icon on the text line. Example: textY 200, text size 10, icon height 12
            // gives 200 − 5 − 6 = 189.
            var iconY = textY - (pdfStyleDefinitions.ProvisionalInfoPaint.TextSize / 2) - (style.ProvisionalIconHeight / 2);

            var icon = new SvgImage
            {
                Image = provisionIcon,
                Width = style.ProvisionalIconWidth,
                Height = style.ProvisionalIconHeight
            };

            canvas.DrawSvg(icon, iconX, iconY);
            canvas.DrawLocalizedText(translatedText, x, textY, pdfStyleDefinitions.ProvisionalInfoPaint);
            y += pdfStyleDefinitions.ProvisionalInfoPaint.TextSize;
            return y;
        }

        /// <summary>
        /// Returns null when the icon provider has no "Provisional" icon, so callers may pass a
        /// null image to DrawSvg.
        /// </summary>
        private async Task<byte[]> GetProvisionalIconAsync()
        {
            var maybeProvisionalData = await iconProvider.GetApplicationIconDataAsync("Provisional").ConfigureAwait(false);

            return maybeProvisionalData.HasValue ? maybeProvisionalData.Value.Binary : null;
        }

        private void AddLegalText(SKCanvas canvas, int y)
        {
            var copyRightText = GetLegalCopyrightText();
            var legalTextPart1 = GetLegalPart1Text();
            var legalTextPart2 = GetLegalPart2Text();
            var legalTextPart3 = GetLegalPart3Text();
            var legalTextLink = GetLegalLinkText();

            // The first line sits 10 units plus one text size below the given y.
            var textY = y + 10 + pdfStyleDefinitions.LegalNormalPaint.TextSize;

            var textX = style.MarginLeft;
            canvas.DrawLocalizedText(copyRightText, textX, textY, pdfStyleDefinitions.LegalNormalPaint);

            // The second line moves down by one text size plus LegalLineSpacing.
            textY += pdfStyleDefinitions.LegalNormalPaint.TextSize + style.LegalLineSpacing;

            textX = style.MarginLeft;
            // Each x adds the measured width of the previous piece in the paint it is drawn with.
            // The parts carry trailing spaces from their getters, and the link, drawn last, does
            // not.
            float textXPart2 = textX + pdfStyleDefinitions.LegalNormalPaint.MeasureLocalizedText(legalTextPart1);
            float textXPart3 = textXPart2 + pdfStyleDefinitions.LegalItalicPaint.MeasureLocalizedText(legalTextPart2);
            float textXLink = textXPart3 + pdfStyleDefinitions.LegalNormalPaint.MeasureLocalizedText(legalTextPart3);

            canvas.DrawLocalizedText(legalTextPart1, textX, textY, pdfStyleDefinitions.LegalNormalPaint);
            canvas.DrawLocalizedText(legalTextPart2, textXPart2, textY, pdfStyleDefinitions.LegalItalicPaint);
            canvas.DrawLocalizedText(legalTextPart3, textXPart3, textY, pdfStyleDefinitions.LegalNormalPaint);
            canvas.DrawLocalizedText(legalTextLink, textXLink, textY, pdfStyleDefinitions.LegalLinkPaint);
        }

        /// <summary>
        /// Draws the description, then a mixed-paint title line, then optionally the provisional
        /// note. It returns the resulting end y truncated to int, which becomes the top of the
        /// table or chart.
        /// </summary>
        private async Task<int> AddTitleAsync(SKCanvas canvas, ChartData chartData)
        {
            var description = chartData.ChartDescription;
            var x = style.MarginLeft;
            var y = pdfPositioning.ContentStartY;
            float newY = canvas.DrawLocalizedMultilineText(description, x, y, pdfPositioning.AvailableContentWidth, style.TitleLineSpacing, pdfStyleDefinitions.TitlePaint);

            var unitString = chartData.SelectedVerticalChartUnit.TranslatedText;

            // With a process-sequence value, the title reads " A - T [kg]" for value A, title T
            // and unit kg. Without one, it reads "  T [kg]" with the two leading spaces left as
            // they are.
            string processSequenceTypeReport = string.Empty;
            if (!string.IsNullOrEmpty(chartData.ProcessSequenceTypeReport))
            {
                processSequenceTypeReport = $" {chartData.ProcessSequenceTypeReport} -";
            }

            string title = $"{processSequenceTypeReport} {chartData.Title} [{unitString}]";

            // Three runs drawn in sequence and wrapped together: the product text in normal paint,
            // the product name in italic, then the title in normal paint.
            var texts = new List<TextWithPaint>
            {
                new TextWithPaint(GetBrirefenText(), pdfStyleDefinitions.TitlePaint),
                new TextWithPaint(chartData.BrirefenProduct, pdfStyleDefinitions.TitleItalicPaint),
                new TextWithPaint(title, pdfStyleDefinitions.TitlePaint)
            };

            x = style.MarginLeft;

            newY = canvas.DrawLocalizedMultilineText(texts, x, newY, pdfPositioning.AvailableContentWidth, style.TitleLineSpacing);

            // Only provisional charts get the extra note line, which pushes the content start
            // further down.
            if (chartData.IsProvisional)
            {
                newY = await AddProvisionalInfoAsync(canvas, newY).ConfigureAwait(false);
            }

            return (int)newY;
        }

        /// <summary>
        /// Stacks the filter-criteria text and the count line, each wrapped to the content width,
        /// and returns the float y below them.
        /// </summary>
        private float AddInteractiveTableTitle(SKCanvas canvas, InteractiveTableData interactiveTableData)
        {
            var selectedFilterCriteriaString = interactiveTableData.SelectedFilterCriterias;
            // Trim removes the trailing space when the unit text is empty.
            var countText = $"{interactiveTableData.Count} {interactiveTableData.Unit.TranslatedText}".Trim();
            float x = style.MarginLeft;
            float y = pdfPositioning.ContentStartY;
            // draw selected filter criteria
            float newY = canvas.DrawLocalizedMultilineText(selectedFilterCriteriaString, x, y, pdfPositioning.AvailableContentWidth, style.TitleLineSpacing, pdfStyleDefinitions.TitlePaint);
            // draw entries count
            x = style.MarginLeft;

            // Starts at the y where the filter text ended, so long filter text pushes the count
            // down.
            newY = canvas.DrawLocalizedMultilineText(countText, x, newY, pdfPositioning.AvailableContentWidth, style.TitleLineSpacing, pdfStyleDefinitions.TitlePaint);
            return newY;
        }



        /// <summary>
        /// Draws the column header and up to maxRowsToShow rows starting at rowIndex, centred
        /// horizontally, and returns the y below the last row. When there are no columns or no rows
        /// it returns contentStartY unchanged.
        /// </summary>
        private int AddTable(SKCanvas canvas, ChartTable chartTable, int rowIndex, int maxRowsToShow, int contentStartY)
        {
            int newY = contentStartY;
            // we need at least one column and one row
            if (chartTable.Header.Columns.Any() && chartTable.Rows.Any())
            {
                // Limits the count to the rows that remain. Example: 25 rows, rowIndex 20, limit
                // 22 gives 5.
                int rowCount = Math.Min(chartTable.Rows.Count - rowIndex, maxRowsToShow);
                var headerList = chartTable.Header.Columns.ToList();
                var columnWidths = chartTable.GetColumnWidthsAvailableSpaceAligned(pdfPositioning.AvailableContentWidth, style.TablePadding, style.TableLineThickness);
                // MultiSelect pairs each width with its header column, so text alignment follows
                // the header's configured alignment.
                var columnDefinitions = columnWidths.MultiSelect(headerList, (width, header) => new ColumnDefinition { Width = width, TextAlignment = header.Value.Alignment.ToTextAlign() }).ToList();

                // add header
                var tableColumnHeaders = columnWidths.MultiSelect(headerList, (width, header) => new ColumnDefinition { Width = width, TextAlignment = header.Value.Alignment.ToTextAlign() }).ToList();

                // include header in total row count
                int totalRowsToDraw = rowCount + 1;
                var tableWidth = style.GetTableWidth(columnWidths);
                // Centres the table in the content area by adding half of the unused width to the
                // left margin.
                var startX = style.MarginLeft + ((pdfPositioning.AvailableContentWidth - tableWidth) / 2F);
                // The grid covers the header row plus the body rows, with header and alternate-row
                // background fills.
                canvas.DrawTableGrid(startX, contentStartY, style.TableLineThickness, style.TablePadding, columnWidths, totalRowsToDraw, pdfStyleDefinitions.TableTextPaint, pdfStyleDefinitions.TableRowHeaderBackgroundPaint, pdfStyleDefinitions.TableRowAlternateBackgroundPaint, drawVerticalLines: true);
                var headerText = chartTable.Header.Columns.Select(c => c.Value.ToString()).ToList();
                // The header text is offset one line plus padding inside the grid's top edge.
                contentStartY += style.TableLineThickness + style.TablePadding;
                int endY = canvas.DrawTableRow(startX, contentStartY, style.TableLineThickness, style.TablePadding, tableColumnHeaders, headerText, pdfStyleDefinitions.TableHeaderTextPaint);

                // The same offset is subtracted again, so the body rows start from the same
                // relative position at which the header was placed.
                endY -= style.TableLineThickness + style.TablePadding;

                // get the rows of this page
                var rows = chartTable.Rows.Skip(rowIndex).Take(rowCount);
                // Its result, the y below the final row, is what callers use to place the legal
                // text.
                newY = canvas.DrawTableRows(startX, endY, style.TableLineThickness, style.TablePadding, columnDefinitions, rows, pdfStyleDefinitions.TableTextPaint);
            }

            return newY;
        }

        /// <summary>
        /// Draws one group as a header row followed by one row per characteristic, optionally
        /// preceded by the column header row, and returns the y below the group.
        /// </summary>
        private int AddInteractiveTableGroupTable(SKCanvas canvas, InteractiveTableGroup interactiveTableGroup, int contentStartY, bool drawTableHeader, SvgImage provisionIcon)
        {
            // Fixed column widths from the helper. The index access below and the five header
            // labels require at least five columns.
            float[] columnWidths = InteractiveTableReportHelper.GetColumnWidths(pdfPositioning.AvailableContentWidth, style.TablePadding, style.TableLineThickness);
            var columnDefinitions = columnWidths.Select(c => new ColumnDefinition {Width = c}).ToList();
            // number column = right aligned
            columnDefinitions[2].TextAlignment = SKTextAlign.Right;
            // value column = right aligned
            columnDefinitions[4].TextAlignment = SKTextAlign.Right;
            var tableWidth = style.GetTableWidth(columnWidths);
            var startX = style.MarginLeft + ((pdfPositioning.AvailableContentWidth - tableWidth) / 2F);
            // draw table header
            if (drawTableHeader)
            {
                var headerContent = new List<string>
                {
                    translationProvider.GetApplicationTranslation("Report_InteractiveTable_Title_Parameter"),
                    translationProvider.GetApplicationTranslation("Report_InteractiveTable_Title_Description"),
                    translationProvider.GetApplicationTranslation("Report_InteractiveTable_Title_Value"),
                    translationProvider.GetApplicationTranslation("Report_InteractiveTable_Title_Unit"),
                    translationProvider.GetApplicationTranslation("Report_InteractiveTable_Title_USP")
                };
                // The header row has no grid of its own. The returned y is pulled back by one line
                // plus padding so that the group grid starts where this row's grid slot would
                // begin.
                contentStartY = canvas.DrawTableRow(startX, contentStartY, style.TableLineThickness, style.TablePadding, columnDefinitions, headerContent, pdfStyleDefinitions.TableTextBoldPaint);
                contentStartY -= style.TableLineThickness + style.TablePadding;
            }

            int totalRows = interactiveTableGroup.Characteristics.Count + 1; // group header

            // Vertical lines are off here, unlike the statistics tables, and the grid covers the
            // group header plus every characteristic row.
            canvas.DrawTableGrid(startX, contentStartY, style.TableLineThickness, style.TablePadding, columnWidths, totalRows, pdfStyleDefinitions.TableTextPaint, pdfStyleDefinitions.TableRowHeaderBackgroundPaint, pdfStyleDefinitions.TableRowAlternateBackgroundPaint, drawVerticalLines: false);
            // add group header
            var rowCells = new List<TextWithPaint>
            {
                new TextWithPaint($"{interactiveTableGroup.GroupName.TranslatedText} - {GetBrirefenText()}", pdfStyleDefinitions.TableHeaderTextPaint),
                new TextWithPaint(interactiveTableGroup.BrirefenProduct.TranslatedText, pdfStyleDefinitions.TableHeaderTextItalicPaint),
            };
            float endY = canvas.DrawInteractiveTableGroupHeader(startX, contentStartY, style.TableLineThickness, style.TablePadding, rowCells);
            // add rows
            endY = canvas.DrawInteractiveTableRows(startX, endY, style.TableLineThickness, style.TablePadding, columnDefinitions, interactiveTableGroup.Characteristics, pdfStyleDefinitions.TableTextPaint, style.ProvisionalIconToTextOffset, provisionIcon);
            // Convert.ToInt32 rounds to the nearest integer (ties to even), unlike the truncating
            // casts used elsewhere.
            return Convert.ToInt32(endY);
        }

        /// <summary>
        /// Draws two legend lines below the last group and returns the y of the second line. Each
        /// line moves down by LegendLineSpacing plus one text size.
        /// </summary>
        private int AddInteractiveTableLegend(SKCanvas canvas, int contentStartY, SvgImage provisionalIcon)
        {
            int x = style.MarginLeft;
            int y = contentStartY + style.LegendLineSpacing;
            var textPaint = pdfStyleDefinitions.InteractiveTableLegendPaint;
            string uspLegendText = translationProvider.GetApplicationTranslation("Report_InteractiveTable_Legend_USP");
            y += (int)textPaint.TextSize;
            canvas.DrawLocalizedText(uspLegendText, x, y, textPaint);

            // provisional legend
            y += style.LegendLineSpacing;
            // The icon is centred on the text line: its midpoint sits half a text size below y,
            // which is then advanced by a full text size to reach the baseline used for the text.
            float provisionalIconStartY = y + (textPaint.TextSize / 2) - (provisionalIcon.Height / 2f);
            canvas.DrawSvg(provisionalIcon, x, provisionalIconStartY);
            string provisionalText = translationProvider.GetApplicationTranslation("Report_InteractiveTable_Legend_Provisional");
            y += (int)textPaint.TextSize;
            // The text starts right after the icon width, with no extra gap.
            canvas.DrawLocalizedText(provisionalText, x + style.ProvisionalIconWidth, y, textPaint);
            return y;
        }

        /// <summary>
        /// Every descriptive field is a translation, so the metadata language follows the
        /// translation provider.
        /// </summary>
        private SKDocumentPdfMetadata CreateFileMetadata()
        {
            return new SKDocumentPdfMetadata
            {
                Author = translationProvider.GetApplicationTranslation("Report_FileInfo_Author"),
                Creator = translationProvider.GetApplicationTranslation("Report_FileInfo_Creator"),
                Keywords = translationProvider.GetApplicationTranslation("Report_FileInfo_Keywords"),
                Producer = translationProvider.GetApplicationTranslation("Report_FileInfo_Producer"),
                Subject = translationProvider.GetApplicationTranslation("Report_FileInfo_Subject"),
                Title = translationProvider.GetApplicationTranslation("Report_FileInfo_Title"),
                Creation = dateTime.UtcNow,
                Modified = dateTime.UtcNow
            };
        }

        private string GetVersionText()
        {
            string version = translationProvider.GetApplicationTranslation("Report_Header_Version");
            // The trailing space separates this piece from the next header text when they are
            // drawn side by side.
            return version + " ";
        }

        private string GetStatisticsText()
        {
            string statistics = translationProvider.GetApplicationTranslation("Report_Header_Statistics");
            string year = translationProvider.GetApplicationTranslation("Report_Header_Year");
            // Yields "statistics year " with a trailing space for the header run.
            return statistics + " " + year + " ";
        }

        private string GetBrirefenText()
        {
            string brirefenText = translationProvider.GetApplicationTranslation("Report_Header_Brirefen");
            string trademark = translationProvider.GetApplicationTranslation("Report_Header_Trademark");
            // The trademark text is attached without a space, and one trailing space separates the
            // result from whatever follows in the header or title.
            return brirefenText + trademark + " ";
        }

        private string GetLegalCopyrightText()
        {
            return translationProvider.GetApplicationTranslation("Report_Footer_Legal_Copyright");
        }

        private string GetLegalPart1Text()
        {
            // The trailing space separates this part from the italic part drawn right after it.
            return translationProvider.GetApplicationTranslation("Report_Footer_Legal_Part1") + " ";
        }

        private string GetLegalPart2Text()
        {
            return translationProvider.GetApplicationTranslation("Report_Footer_Legal_Part2") + " ";
        }

        private string GetLegalPart3Text()
        {
            return translationProvider.GetApplicationTranslation("Report_Footer_Legal_Part3") + " ";
        }

        private string GetLegalLinkText()
        {
            // No trailing space, because the link is drawn last on the line.
            return translationProvider.GetApplicationTranslation("Report_Footer_Legal_Link");
        }

        #endregion

    }
}
