/*
 * Word-wraps text into lines no wider than a given width, as measured with SkiaSharp paints. One
 * overload takes runs of text with their own paints, splits each run into words and packs them
 * into lines of word runs. The other overload wraps a single string drawn with one paint. Both
 * fill each line greedily, and a word too wide for an empty line is placed alone on its own line
 * rather than dropped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brirefen.Statistics.Chart.Contract.Extensions;
using SkiaSharp;

namespace Brirefen.Statistics.Core.Reports.Utils
{
    public static class TextSeparator
    {
        public static IList<IList<TextWithPaint>> FitTextToWidth(IEnumerable<TextWithPaint> texts, float maxWidth)
        {
            var result = new List<IList<TextWithPaint>>();

            // Each word keeps the paint of its run plus a trailing space, so measured widths
            // include the space after every word.
            var wordWithPaints = texts.SelectMany(SplitSentence).ToList();

            var lineWithPaints = new List<TextWithPaint>();
            float lineWidth = 0;
            while (wordWithPaints.Any())
            {
                var fillLines = true;

                while (fillLines && wordWithPaints.Any())
                {
                    var nextWord = wordWithPaints.First();
                    var wordWidth = nextWord.Paint.MeasureLocalizedText(nextWord.Text);

                    var possibleLineWidth = lineWidth + wordWidth;

                    if (possibleLineWidth <= maxWidth)
                    {
                        wordWithPaints = wordWithPaints.Skip(1).ToList();
                        lineWithPaints.Add(nextWord);
                        lineWidth = possibleLineWidth;
                    }
                    else if (!lineWithPaints.Any())
                    {
                        // A word wider than maxWidth on an empty line is still taken and ends that
                        // line. This way each pass of the outer loop consumes at least one word.
                        wordWithPaints = wordWithPaints.Skip(1).ToList();
                        lineWithPaints.Add(nextWord);
                        fillLines = false;
                    }
                    else
                    {
                        fillLines = false;
                    }
                }

                result.Add(lineWithPaints);
                lineWithPaints = new List<TextWithPaint>();
                lineWidth = 0;
            }

            return result;
        }

        private static IList<TextWithPaint> SplitSentence(TextWithPaint text)
        {
            // Consecutive spaces produce empty words, which become runs holding a single space.
            return text.Text.Split(' ').Select(c => new TextWithPaint(c + " ", text.Paint)).ToList();
        }


        public static IList<string> FitTextToWidth(string text, SKPaint paint, float maxWidth)
        {
            var result = new List<string>();

            if (text == null)
            {
                return result;
            }

            IList<string> words = text.Split(' ');

            var line = string.Empty;
            while (words.Any())
            {
                var fillLines = true;

                while (fillLines && words.Any())
                {
                    // Trim removes the leading space added when the line is empty. Widths are
                    // therefore measured without the trailing space that the other overload
                    // includes.
                    var possibleLine = (line + " " + words.First()).Trim();

                    if (paint.MeasureLocalizedText(possibleLine) <= maxWidth)
                    {
                        words = words.Skip(1).ToList();
                        line = possibleLine;
                    }
                    else if (line.Length == 0)
                    {
                        words = words.Skip(1).ToList();
                        line = possibleLine;
                        fillLines = false;
                    }
                    else
                    {
                        fillLines = false;
                    }
                }

                result.Add(line);
                line = string.Empty;
            }

            return result;
        }
    }
}
