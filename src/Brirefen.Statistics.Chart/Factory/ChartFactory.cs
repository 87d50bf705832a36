/*
 * Picks the chart-type factory that claims a statistic and lets it build the chart. When no
 * factory claims it, a warning is logged and a NotSupportedChart is returned.
 */
using System.Linq;
using Brirefen.Statistics.Chart.Charts;
using Brirefen.Statistics.Chart.Contract;
using Brirefen.Statistics.Chart.Contract.Charts;
using Brirefen.Statistics.Chart.Contract.Factory;
using Brirefen.Statistics.Chart.Contract.Model;
using Brirefen.Statistics.Helpers;
using Brirefen.Statistics.Logging.Contract;

namespace Brirefen.Statistics.Chart.Factory
{
    public class ChartFactory : IChartFactory
    {
        private readonly ILogger logger;
        private readonly IChartTypeFactory[] chartFactories;

        public ChartFactory(ILoggerFactory loggerFactory, IChartTypeFactory[] chartFactories)
        {
            Guard.ArgumentNotNull(loggerFactory, nameof(loggerFactory));
            Guard.ArgumentNotNull(chartFactories, nameof(chartFactories));

            // The logger is named after the runtime type, so a subclass logs under its own name.
            logger = loggerFactory.CreateLogger(GetType());
            this.chartFactories = chartFactories;
        }

        public IChart CreateChart(Statistic statistic, ChartConfig config)
        {
            Guard.ArgumentNotNull(statistic, nameof(statistic));
            Guard.ArgumentNotNull(config, nameof(config));
            // Factories are asked in array order and the first whose CanHandle is true wins, so
            // the order decides the outcome when several match.
            var factory = chartFactories.FirstOrDefault(n => n.CanHandle(statistic));
            if (factory == null)
            {
                logger.Warning("Chart type is not supported. Not supported chart drawer is used.");
                return new NotSupportedChart();
            }
            return factory.CreateChart(statistic, config);
        }
    }
}
