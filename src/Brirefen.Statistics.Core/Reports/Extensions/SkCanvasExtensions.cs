namespace Brirefen.Statistics.Core.Reports.Extensions
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using Chart.Contract;
    using Chart.Contract.Extensions;
    using Contract.Chart;
    using Contract.InteractiveTable;
    using SkiaSharp;
    using SkiaSharp.Extended.Svg;
    using Utils;

    /// <summary>
    /// Defines the <see cref="SkCanvasExtensions" />.
    /// </summary>
    public static class SkCanvasExtensions
    {
        /// <summary>
        /// Draw Table Grid.
        /// </summary>
        /// <param name="canvas">the <see cref="SKCanvas"/> instance to draw on.</param>
        /// <param name="x">Upper Left Point X.</param>
        /// <param name="y">Upper Left Point Y.</param>
        /// <param name="lineThickness">lineThickness.</param>
        /// <param name="padding">padding.</param>
        /// <param name="columnWidths">columnWidths.</param>
        /// <param name="rowsCount">rowsCount.</param>
        /// <param name="tableTextPaint">tableTextPaint.</param>
        /// <param name="headerRowBackgroundPaint">representing the paint for the header row, null if this row is not needed</param>
        /// <param name="alternatingRowBackgroundPaint">representing the paint for the default row, , null if this row is not needed</param>
        /// <param name="drawVerticalLines">optional flag drawing the vertical internal lines, assuming padding = 0</param>
        /// <returns>float.</returns>
        public static float DrawTableGrid(this SKCanvas canvas, float x, float y, float lineThickness, int padding, float[] columnWidths, int rowsCount, SKPaint tableTextPaint, SKPaint headerRowBackgroundPaint, SKPaint alternatingRowBackgroundPaint, bool drawVerticalLines)
        {
            float rowHeight = tableTextPaint.TextSize + (2 * padding) + lineThickness;
            float tableWidth = columnWidths.Sum() + (columnWidths.Length * ((2 * padding) + lineThickness));
            float tableHeight = rowsCount * rowHeight;
            float currentX = x;
            float currentY = y;

            // Draw background of header row
            if (headerRowBackgroundPaint != null)
            {
                // A count of 1 covers two rows, but only the first is filled, so only the header
                // row gets this paint.
                DrawRowBackground(canvas, 1, x, y, tableWidth, rowHeight, headerRowBackgroundPaint);
            }

            // Draw background of alternating rows
            if (alternatingRowBackgroundPaint != null)
            {
                // DrawRowBackground loops inclusively, so this starts at the third row and spans
                // rowsCount - 2 rows, filling every other one.
                DrawRowBackground(canvas, rowsCount - 3, x, y + (rowHeight * 2), tableWidth, rowHeight, alternatingRowBackgroundPaint);
            }

            // rowsCount rows need rowsCount + 1 horizontal lines.
            for (int r = 0; r <= rowsCount; r++)
            {
                canvas.DrawLine(currentX, currentY, currentX + tableWidth, currentY, tableTextPaint);
                currentY += rowHeight;
            }

            currentX = x;
            currentY = y;

            int columnCount = columnWidths.Length;

            for (int r = 0; r <= columnCount; r++)
            {
                // The outer left and right borders are always drawn; inner separators only when
                // drawVerticalLines is set.
                if ((r == 0 || r >= columnCount) || drawVerticalLines)
                {
                    canvas.DrawLine(currentX, currentY, currentX, currentY + tableHeight, tableTextPaint);
                }

                if (r < columnWidths.Length)
                {
                    currentX += columnWidths[r] + (2 * padding) + lineThickness;
                }
            }

            return currentY;
        }

        /// <summary>
        /// Fills rows 0, 2, 4 and so on, for rowsCount + 1 rows in total, starting at y.
        /// </summary>
        private static void DrawRowBackground(this SKCanvas canvas, int rowsCount, float x, float y, float tableWidth, float rowHeight, SKPaint backgroundPaint)
        {
            if (backgroundPaint != null)
            {
                bool isActiveRow = true;

                for (int r = 0; r <= rowsCount; r++)
                {
                    if (isActiveRow)
                    {
                        canvas.DrawRect(new SKRect(x, y, x + tableWidth, y + rowHeight), backgroundPaint);
                    }

                    isActiveRow = !isActiveRow;
                    y += rowHeight;
                }
            }
        }

        /// <summary>
        /// Draw Group Header.
        /// </summary>
        /// <param name="canvas">the <see cref="SKCanvas"/> instance to draw on.</param>
        /// <param name="x">x.</param>
        /// <param name="y">y.</param>
        /// <param name="lineThickness">lineThickness.</param>
        /// <param name="padding">padding.</param>
        /// <param name="texts">texts.</param>
        /// <returns>float.</returns>
        public static float DrawInteractiveTableGroupHeader(this SKCanvas canvas, float x, float y, float lineThickness, float padding, IEnumerable<TextWithPaint> texts)
        {
            // The baseline lies one line and one padding inside the top, plus the tallest text
            // size. The returned y is that baseline plus one padding.
            float currentX = x + lineThickness + padding;
            float currentY = y + lineThickness + padding;
            // Max throws on an empty sequence, so at least one text run is required. The tallest
            // run sets the baseline.
            float maxHeight = texts.Max(c => c.Paint.TextSize);
            currentY += maxHeight;
            canvas.DrawLocalizedText(texts, currentX, currentY);
            currentY += padding;
            return currentY;
        }

        /// <summary>
        /// Draw Table Rows.
        /// </summary>
        /// <param name="canvas">the <see cref="SKCanvas"/> instance to draw on.</param>
        /// <param name="x">x.</param>
        /// <param name="y">y.</param>
        /// <param name="lineThickness">lineThickness.</param>
        /// <param name="padding">padding.</param>
        /// <param name="columnDefinitions">columnDefinitions.</param>
        /// <param name="rows">rows.</param>
        /// <param name="textPaint">textPaint.</param>
        /// <returns>int.</returns>
        public static int DrawTableRows(this SKCanvas canvas, float x, float y, float lineThickness, float padding, IList<ColumnDefinition> columnDefinitions, IEnumerable<ChartTableRow> rows, SKPaint textPaint)
        {
            // Moves from the row boundary to the text top inside it. DrawTableRow expects this
            // inset y.
            float currentY = y + lineThickness + padding;

            foreach (var row in rows)
            {
                var rowData = row.Columns.Select(c => c.Value.ToString()).ToList();
                currentY = canvas.DrawTableRow(x, currentY, lineThickness, padding, columnDefinitions, rowData, textPaint);
            }

            return Convert.ToInt32(currentY);
        }

        /// <summary>
        /// Draw Interactive Table Rows.
        /// </summary>
        /// <param name="canvas">the <see cref="SKCanvas"/> instance to draw on.</param>
        /// <param name="x">x.</param>
        /// <param name="y">y.</param>
        /// <param name="lineThickness">lineThickness.</param>
        /// <param name="padding">padding.</param>
        /// <param name="columnDefinitions">columnDefinitions.</param>
        /// <param name="rows">rows.</param>
        /// <param name="textPaint">textPaint.</param>
        /// <param name="provisionalIconOffset">provisionalIconOffset.</param>
        /// <param name="provisionalIcon">provisionalIcon.</param>
        /// <returns>int.</returns>
        public static int DrawInteractiveTableRows(this SKCanvas canvas, float x, float y, float lineThickness, float padding, IList<ColumnDefinition> columnDefinitions, IEnumerable<InteractiveTableCharacteristic> rows, SKPaint textPaint, int provisionalIconOffset, SvgImage provisionalIcon)
        {
            // Moves from the row boundary to the text top inside it. DrawTableRow expects this
            // inset y.
            float currentY = y + lineThickness + padding;

            foreach (var characteristic in rows)
            {
                string uspSign = characteristic.Usp.Range.ToSign();
                string usp = uspSign + characteristic.Usp.Value?.ToString(CultureInfo.CurrentCulture);
                // The order must match the five column definitions and the header row in
                // AddInteractiveTableGroupTable. The unit is shown in brackets.
                var rowData = new List<string> { characteristic.Name.TranslatedText, characteristic.NameLong.TranslatedText, characteristic.Value?.ToString(CultureInfo.CurrentCulture), "[" + characteristic.Unit.TranslatedText + "]", usp };

                if (characteristic.Usp.Value != null)
                {
                    // The Very range is coloured as 99 regardless of its stored value.
                    int uspValue = characteristic.Usp.Range == EuspRange.Very ? 99 : characteristic.Usp.Value.Value;
                    var newColor = UspColorHelper.GetColorFromUspValue(uspValue);
                    // This changes the caller's shared column definition. The colour therefore has
                    // to be set or cleared for every row, and the last row's setting stays in the
                    // list afterwards.
                    columnDefinitions[4].BackgroundColor = newColor;
                    columnDefinitions[4].TextColor = SKColors.White;
                }
                else
                {
                    columnDefinitions[4].BackgroundColor = null;
                    columnDefinitions[4].TextColor = null;
                }

                if (characteristic.IsProvisional)
                {
                    // Centres the icon vertically on the text line: its top is half an icon above
                    // the middle of the text.
                    float yPos = currentY + (textPaint.TextSize / 2) - (provisionalIcon.Height / 2);
                    // The icon sits after the shortened name, since that is the text actually
                    // drawn in column 0.
                    float textXPos = x + lineThickness + padding + textPaint.MeasureLocalizedText(textPaint.ShortenText(characteristic.Name.TranslatedText, columnDefinitions[0].Width)) + provisionalIconOffset;

                    canvas.DrawSvg(provisionalIcon, textXPos, yPos);
                }

                currentY = canvas.DrawTableRow(x, currentY, lineThickness, padding, columnDefinitions, rowData, textPaint);
            }

            // Undoes the inset from the start, so the caller gets the bottom row boundary rather
            // than a text top.
            currentY -= lineThickness + padding;
            return Convert.ToInt32(currentY);
        }

        /// <summary>
        /// Draw Table Row.
        /// </summary>
        /// <param name="canvas">the <see cref="SKCanvas"/> instance to draw on.</param>
        /// <param name="x">x.</param>
        /// <param name="y">y.</param>
        /// <param name="lineThickness">lineThickness.</param>
        /// <param name="padding">padding.</param>
        /// <param name="columnDefinitions">columnDefinitions.</param>
        /// <param name="row">row.</param>
        /// <param name="textPaint">textPaint.</param>
        /// <returns>int.</returns>
        public static int DrawTableRow(this SKCanvas canvas, float x, float y, float lineThickness, float padding, IList<ColumnDefinition> columnDefinitions, IList<string> row, SKPaint textPaint)
        {
            float currentY = y;
            float currentX = x + lineThickness + padding;

            // row is indexed by column, so it must hold at least as many entries as
            // columnDefinitions.
            for (int c = 0; c < columnDefinitions.Count; c++)
            {
                ColumnDefinition col = columnDefinitions[c];

                if (col.BackgroundColor != null)
                {
                    // Covers the cell's padding area but stops one line thickness short on the
                    // right and bottom, so the grid lines stay visible.
                    var rectPosition = new SKRect(currentX - padding, currentY - padding, currentX + col.Width + padding - lineThickness, currentY + textPaint.TextSize + padding - lineThickness);
                    var backgroundPaint = new SKPaint
                    {
                        Style = SKPaintStyle.Fill,
                        Color = col.BackgroundColor.Value
                    };

                    canvas.DrawRect(rectPosition, backgroundPaint);
                }

                string value = row[c];
                // Shortened to the column width before measuring, so alignment is based on the
                // text that is drawn.
                value = textPaint.ShortenText(value, col.Width);

                if (!string.IsNullOrEmpty(value))
                {
                    float alignmentOffet = 0;

                    if (col.TextAlignment != SKTextAlign.Left)
                    {
                        if (col.TextAlignment == SKTextAlign.Center)
                        {
                            float textLength = textPaint.MeasureLocalizedText(value);
                            alignmentOffet = (col.Width / 2) - (textLength / 2);
                        }
                        else
                        {
                            // Any alignment other than Left or Center is treated as right-aligned.
                            alignmentOffet = col.Width - textPaint.MeasureLocalizedText(value);
                        }
                    }

                    var paint = textPaint;

                    if (col.TextColor != null)
                    {
                        // A clone keeps the colour override from changing the shared text paint.
                        paint = textPaint.Clone();
                        paint.Color = col.TextColor.Value;
                    }

                    canvas.DrawLocalizedText(value, currentX + alignmentOffet, currentY + textPaint.TextSize, paint);
                }

                currentX += col.Width + (2 * padding) + lineThickness;
            }

            currentY += textPaint.TextSize + padding + lineThickness + padding;
            return Convert.ToInt32(currentY);
        }

        /// <summary>
        /// Draws the svg.
        /// </summary>
        /// <param name="canvas">the <see cref="SKCanvas"/> instance to draw on.</param>
        /// <param name="image">The image.</param>
        /// <param name="x">The x.</param>
        /// <param name="y">The y.</param>
        public static void DrawSvg(this SKCanvas canvas, SvgImage image, float x, float y)
        {
            // Without image data nothing is drawn, so a missing icon simply leaves a gap.
            if (image.Image != null)
            {
                Stream imageStream = new MemoryStream(image.Image);
                var svgObject = new SKSvg();
                svgObject.Load(imageStream);

                // Calculate a scale to fit the image region.
                SKRect bounds = svgObject.Picture.CullRect;
                // Example: a picture 50 units wide drawn at width 25 gives a scale of 0.5.
                float scaleX = image.Width / bounds.Width;
                float scaleY = image.Height / bounds.Height;

                // Compose the matrix to scale the image and move it to the image region.
                SKMatrix scaleMatrix = SKMatrix.MakeScale(scaleX, scaleY);
                SKMatrix translateMatrix = SKMatrix.MakeTranslation(x, y);
                // Scaling is applied before translation, so x and y are page coordinates and are
                // not scaled.
                SKMatrix.PostConcat(ref scaleMatrix, translateMatrix);
                canvas.DrawPicture(svgObject.Picture, ref scaleMatrix);
            }
        }

        /// <summary>
        /// Draws the localized text.
        /// </summary>
        /// <param name="canvas">the <see cref="SKCanvas"/> instance to draw on.</param>
        /// <param name="texts">the text.</param>
        /// <param name="x">The x.</param>
        /// <param name="y">The y.</param>
        public static void DrawLocalizedText(this SKCanvas canvas, IEnumerable<TextWithPaint> texts, float x, float y)
        {
            foreach (var p in texts)
            {
                canvas.DrawLocalizedText(p.Text, x, y, p.Paint);
                // The runs share one baseline; each starts where the previous one's measured width
                // ends.
                x += p.Paint.MeasureLocalizedText(p.Text);
            }
        }

        /// <summary>
        /// DrawLocalizedMultilineText.
        /// </summary>
        /// <param name="canvas">the <see cref="SKCanvas"/> instance to draw on.</param>
        /// <param name="text">The text.</param>
        /// <param name="x">The x.</param>
        /// <param name="y">The y.</param>
        /// <param name="width">The width.</param>
        /// <param name="lineSpacing">The line spacing.</param>
        /// <param name="paint"> The <see cref="SKPaint"/> for the text. </param>
        /// <returns>The y position of the bottom of the text block.</returns>
        public static float DrawLocalizedMultilineText(this SKCanvas canvas, string text, float x, float y, float width, float lineSpacing, SKPaint paint)
        {
            float currentY = y;
            // y is the baseline of the first line. The returned y is one line step past the last
            // line.
            var lines = TextSeparator.FitTextToWidth(text, paint, width);

            foreach (var line in lines)
            {
                canvas.DrawLocalizedText(line, x, currentY, paint);
                currentY += paint.TextSize + lineSpacing;
            }

            return currentY;
        }

        /// <summary>
        /// DrawLocalizedMultilineText.
        /// </summary>
        /// <param name="canvas">the <see cref="SKCanvas"/> instance to draw on.</param>
        /// <param name="texts">the text.</param>
        /// <param name="x">The x.</param>
        /// <param name="y">The y.</param>
        /// <param name="width">The width.</param>
        /// <param name="lineSpacing">The line spacing.</param>
        /// <returns>The y position of the bottom of the text block.</returns>
        public static float DrawLocalizedMultilineText(this SKCanvas canvas, IEnumerable<TextWithPaint> texts, float x, float y, float width, float lineSpacing)
        {
            float currentY = y;
            var lines = TextSeparator.FitTextToWidth(texts, width);

            foreach (var line in lines)
            {
                canvas.DrawLocalizedText(line, x, currentY);
                // Each line advances by its tallest run, so mixed sizes on a line do not overlap
                // the next line.
                currentY += line.Max(t => t.Paint.TextSize) + lineSpacing;
            }

            return currentY;
        }
    }
}
