/*
 * Immutable pairing of a display string with the numeric axis value it marks; ToString reports
 * both for debugging.
 */
namespace Brirefen.Statistics.Chart.Domain
{
    public class AxisLabel
    {
        public AxisLabel(string text, double value)
        {
            this.Text = text;
            this.Value = value;
        }

        public string Text { get; }

        public double Value { get; }

        public override string ToString()
        {
            return $"Text={this.Text}, Value={this.Value}";
        }
    }
}
