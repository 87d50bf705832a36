/*
 * Immutable record that ties an integer value to a tag, two group strings and a key. All are
 * stored unchanged, and ToString lists them from Group2 down to Key.
 */
namespace Brirefen.Statistics.Chart.Domain
{
    public class CandlestickUnitLabel
    {
        public CandlestickUnitLabel(int value, string tag, string group1, string group2, string key)
        {
            this.Value = value;
            this.Tag = tag;
            this.Group1 = group1;
            this.Group2 = group2;
            this.Key = key;
        }

        public int Value { get; }

        public string Tag { get; }

        public string Group1 { get; }

        public string Group2 { get; }

        public string Key { get; }

        public override string ToString()
        {
            return $"Group2={this.Group2}, Group1={this.Group1}, Tag={this.Tag}, Value={this.Value}, Key={this.Key}";
        }
    }
}
