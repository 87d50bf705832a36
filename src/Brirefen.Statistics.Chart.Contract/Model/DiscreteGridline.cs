/*
 * One category on a discrete axis: key, tag, two grouping levels and order.
 */
namespace Brirefen.Statistics.Chart.Contract.Model
{
    public class DiscreteGridline
    {
        public string Key { get; set; }

        public string Tag { get; set; }

        public string GroupLevel1 { get; set; }

        public string GroupLevel2 { get; set; }

        public int Order { get; set; }
    }
}
