/*
 * Registers the chart styles, services, factories and strategies with a Prism container, each as a
 * singleton, so every resolve of an interface within one container returns the same instance. The
 * style singletons hold a mutable text scale, so a scale set by one consumer changes the paints
 * that every other consumer of that style sees. The draw engine depends on the transformation and
 * text-scaling strategies registered at the end.
 */
using Prism.Ioc;
using Brirefen.Statistics.Chart.Contract.Factory;
using Brirefen.Statistics.Chart.Contract.Providers;
using Brirefen.Statistics.Chart.Contract.Services;
using Brirefen.Statistics.Chart.Contract.Style;
using Brirefen.Statistics.Chart.Drawables;
using Brirefen.Statistics.Chart.Factory;
using Brirefen.Statistics.Chart.Providers;
using Brirefen.Statistics.Chart.Services;
using Brirefen.Statistics.Chart.Style;
using Brirefen.Statistics.Chart.Transformation;
using Brirefen.Statistics.Helpers;

namespace Brirefen.Statistics.Chart
{
    public class ChartModule : IUnityModule
    {
        public void RegisterServices(IContainerRegistry container)
        {
            Guard.ArgumentNotNull(container, nameof(container));

            container.RegisterSingleton<IMultilineChartStyle, MultilineChartStyle>();
            container.RegisterSingleton<ICandlestickChartStyle, CandlestickChartStyle>();
            container.RegisterSingleton<IMultiCandlestickChartStyle, MultiCandlestickChartStyle>();
            container.RegisterSingleton<IMultiPolylineChartStyle, MultiPolylineChartStyle>();
            container.RegisterSingleton<IInterpolationService, InterpolationService>();

            // The four chart-type factories share one interface, so each is registered under its
            // own full type name. The distinct names keep them as separate registrations that can
            // each be resolved by that name.
            container.RegisterSingleton<IChartTypeFactory, MultilineChartFactory>(typeof(MultilineChartFactory).FullName);
            container.RegisterSingleton<IChartTypeFactory, CandlestickChartFactory>(typeof(CandlestickChartFactory).FullName);
            container.RegisterSingleton<IChartTypeFactory, MultiCandlestickChartFactory>(typeof(MultiCandlestickChartFactory).FullName);
            container.RegisterSingleton<IChartTypeFactory, MultiPolylineChartFactory>(typeof(MultiPolylineChartFactory).FullName);

            container.RegisterSingleton<IChartFactory, ChartFactory>();
            container.RegisterSingleton<IDrawEngine, DrawEngine>();
            container.RegisterSingleton<IDrawableBuilderFactory, DrawableBuilderFactory>();
            // The fixed-axis-description strategy is the only transformation strategy registered
            // for the draw engine.
            container.RegisterSingleton<IChartTransformationStrategy, FixedAxisDescriptionChartTransformationStrategy>();
            container.RegisterSingleton<ITextScalingStrategy, TextScalingStrategy>();
            container.RegisterSingleton<IChartFontProvider, ChartFontProvider>();
        }
    }
}
