/*
 * Turns chart data into drawables and draws them with a draw engine, and tracks an interactive
 * slider. DrawChart builds the drawable container on first use and again whenever the vertical
 * axis unit in the draw config changes. The rebuild clears the cached grid lines, chart lines and
 * unit axes, refills them from overridable Create hooks, and then feeds the builder in a fixed
 * order: grid lines, axis labels, surrounding lines, data lines, percentiles. The transformation
 * returned by the draw engine is kept so UpdateSlider can map screen points back into builder
 * coordinates, which means DrawChart must run before UpdateSlider. Values become positions through
 * AxisHelper, using min/max from the grid lines and the builder's MaxX/MaxY.
 */
namespace Brirefen.Statistics.Chart.Charts
{
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using Contract;
  using Contract.Charts;
  using Contract.Extensions;
  using Contract.Model;
  using Contract.Required;
  using Contract.Services;
  using Contract.Style;
  using Contract.Wrappers;
  using Drawables;
  using Domain;
  using Extensions;
  using Helper;
  using Helpers;
  using Transformation;
  using Units;
  using Units.Extensions;
  using SkiaSharp;

  /// <summary>
  /// Provides the basis for the charting framework. 
  /// Takes care of the drawing including transforms.
  /// </summary>
  /// <typeparam name="T">Chart data to present in chart.</typeparam>
  /// <seealso cref="Brirefen.Statistics.Chart.Contract.Charts.IChart" />
  public abstract class ChartBase<T> : IChart
  {
    #region Fields

    private readonly IChartStyle chartStyle;
    private readonly IDrawEngine drawEngine;
    /// <summary>
    /// Built lazily by DrawChart and reused on later draws until the vertical axis unit changes.
    /// </summary>
    private IDrawableContainer drawableContainer;
    /// <summary>
    /// Set only by DrawChart; UpdateSlider reads it to map screen coordinates back.
    /// </summary>
    private IChartTransformation chartTransformation;
    /// <summary>
    /// Slider position in builder coordinates, clamped to 0..MaxX and 0..MaxY; null until first
    /// needed.
    /// </summary>
    private Point sliderPosition;
    /// <summary>
    /// Config of the latest DrawChart call; GetConfiguredVerticalAxisUnit reads it while drawables
    /// are rebuilt.
    /// </summary>
    private ChartDrawConfig usedDrawConfig;
    #endregion

    #region Protected Properties
    /// <summary>
    /// Gets a statistic entity.
    /// </summary>
    /// <value>
    /// The statistic.
    /// </value>
    protected Statistic Statistic { get; }

    internal T ChartData { get; }

    /// <summary>
    /// Gets a chart configuration.
    /// </summary>
    /// <value>
    /// The configuration.
    /// </value>
    protected ChartConfig Config { get; }

    protected IChartTranslationProvider ChartTranslationProvider { get; }

    protected IInterpolationService InterpolationService { get;  }
    protected IChartUnitFormatProvider ChartUnitFormatProvider { get; }
    protected IChartUnitProvider ChartUnitProvider { get; }

    protected IDrawableBuilder DrawableBuilder { get; }

    /// <summary>
    /// Only grid lines with a non-empty Tag get axis labels; untagged ones are drawn as lines only.
    /// </summary>
    protected IEnumerable<HorizontalGridLine> GridValuesX { get { return this.GridLinesX.Where(n => !string.IsNullOrEmpty(n.Tag)); } }

    protected IEnumerable<VerticalGridLine> GridValuesY { get { return this.GridLinesY.Where(n => !string.IsNullOrEmpty(n.Tag)); } }

    protected List<UnitAxis> UnitAxesX { get; }

    protected List<UnitAxis> UnitAxesY { get; } 

    /// <summary>
    /// Gets the minimum x value.
    /// </summary>
    /// <value>
    /// The minimum x value.
    /// </value>
    protected virtual double MinValueX { get { return this.GridLinesX.Min(n => n.Value); } }

    /// <summary>
    /// Gets the maximum x value.
    /// </summary>
    /// <value>
    /// The maximum x value.
    /// </value>
    protected virtual double MaxValueX { get { return this.GridLinesX.Max(n => n.Value); } }
    #endregion

    #region Private Properties

    private List<HorizontalGridLine> GridLinesX { get; }

    private List<VerticalGridLine> GridLinesY { get; }

    private List<Line> ChartLines { get; }

    private AxisType AxisScaleTypeX { get; set; }

    private AxisType AxisScaleTypeY { get; set; }
    private IEnumerable<double> GridLinesMinorX { get { return this.GridLinesX.Where(n => !n.IsMajor).Select(n => n.Value); } }

    private IEnumerable<double> GridLinesMajorX { get { return this.GridLinesX.Where(n => n.IsMajor).Select(n => n.Value); } }

    private IEnumerable<double> GridLinesMinorY { get { return this.GridLinesY.Where(n => !n.IsMajor).Select(n => n.Value); } }

    private IEnumerable<double> GridLinesMajorY { get { return this.GridLinesY.Where(n => n.IsMajor).Select(n => n.Value); } }
    #endregion

    /// <summary>
    /// Starts as an empty SliderData so readers never get null before the first slider calculation.
    /// </summary>
    public ISliderData SliderData { get; set; } = new SliderData();

    protected abstract double MinValueY { get; }
    protected abstract double MaxValueY { get; }

    protected abstract ISliderData CalculateSlider(int positionX, int positionY);
    protected abstract Point GetInitialSliderPosition();

    protected abstract Unit GetVerticalAxisUnit();

    protected ChartBase(
      IDrawEngine drawEngine, 
      IDrawableBuilderFactory drawableBuilderFactory, 
      IChartStyle chartStyle, 
      IChartTranslationProvider chartTranslationProvider,
      IInterpolationService interpolationService, 
      IChartUnitFormatProvider chartUnitFormatProvider, 
      IChartUnitProvider chartUnitProvider, 
      Statistic statistic,
      ChartConfig config, 
      T chartData)
    {
      Guard.ArgumentNotNull(drawEngine, nameof(drawEngine));
      Guard.ArgumentNotNull(drawableBuilderFactory, nameof(drawableBuilderFactory));
      Guard.ArgumentNotNull(chartStyle, nameof(chartStyle));
      Guard.ArgumentNotNull(chartTranslationProvider, nameof(chartTranslationProvider));
      Guard.ArgumentNotNull(interpolationService, nameof(interpolationService));
      Guard.ArgumentNotNull(chartUnitFormatProvider, nameof(chartUnitFormatProvider));
      Guard.ArgumentNotNull(chartUnitProvider, nameof(chartUnitProvider));
      Guard.ArgumentNotNull(statistic, nameof(statistic));
      Guard.ArgumentNotNull(config, nameof(config));
      Guard.ArgumentNotNull(chartData, nameof(chartData));

      this.drawEngine = drawEngine;
      this.chartStyle = chartStyle;

      this.Config = config;
      this.InterpolationService = interpolationService;
      this.ChartUnitFormatProvider = chartUnitFormatProvider;
      this.ChartTranslationProvider = chartTranslationProvider;
      this.ChartUnitProvider = chartUnitProvider;
      this.Statistic = statistic;
      this.ChartData = chartData;
      // The builder is created once and reused for every rebuild; CreateChartDrawables clears it
      // first.
      this.DrawableBuilder = drawableBuilderFactory.CreateDrawableBuilder();

      this.GridLinesX = new List<HorizontalGridLine>();
      this.GridLinesY = new List<VerticalGridLine>();
      this.ChartLines = new List<Line>();

      this.UnitAxesX = new List<UnitAxis>();
      this.UnitAxesY = new List<UnitAxis>();

      // The text scale is set once on the shared style object, which is handed to the builder on
      // each rebuild.
      this.chartStyle.SetTextScale(config.TextScaleFactor);
    }

    public virtual SKRect DrawChart(
      ChartDrawConfig chartDrawConfig, 
      ISkCanvas canvas)
    {
      Guard.ArgumentNotNull(chartDrawConfig, nameof(chartDrawConfig));
      Guard.ArgumentNotNull(canvas, nameof(canvas));

      // On the first call usedDrawConfig is null, so this compares against null; the container is
      // built anyway because it is still null.
      var recreateDrawables = chartDrawConfig.VerticalAxisUnit != this.usedDrawConfig?.VerticalAxisUnit;

      // Must be stored before CreateChartDrawables, because GetConfiguredVerticalAxisUnit reads
      // usedDrawConfig during the rebuild.
      usedDrawConfig = chartDrawConfig;

      if (this.drawableContainer == null || recreateDrawables)
      {
        this.drawableContainer = CreateChartDrawables();
      }

      if (Config.SliderEnabled)
      {
        if (sliderPosition == null)
        {
          sliderPosition = GetInitialSliderPosition();
        }

        // The slider is added or removed on every draw, even when the cached drawables are reused,
        // so the latest position from UpdateSlider is drawn.
        AddSlider(sliderPosition, chartDrawConfig.DrawSliderWithoutIntersectionPoints, chartDrawConfig.DrawSliderHandle);
      }

      this.chartTransformation = this.drawEngine.Draw(this.drawableContainer, canvas, chartDrawConfig);

      // The boundaries come from the transformation that the draw engine just produced.
      return this.chartTransformation.Boundaries;
    }

    /// <summary>
    /// Returns false and changes nothing when the slider is disabled. Otherwise it maps the point,
    /// stores it and recalculates SliderData. The new position is only drawn on the next DrawChart.
    /// </summary>
    public bool UpdateSlider(float x, float y)
    {
      if (Config.SliderEnabled)
      {
        // Transform screen position to abstract chart position
        var xAbstractPosition = this.chartTransformation.TransformBackX(x);
        var yAbstractPosition = this.chartTransformation.TransformBackY(y);

        // Transform abstract chart position to chart position
        var xPosition = DrawableBuilder.TransformBackX(xAbstractPosition);
        var yPosition = DrawableBuilder.TransformBackY(yAbstractPosition);

        // Clamps into the builder's area: for example, -3 becomes 0, and a value past MaxX becomes
        // MaxX.
        xPosition = xPosition > 0 ? xPosition : 0;
        xPosition = xPosition < DrawableBuilder.MaxX ? xPosition : DrawableBuilder.MaxX;

        yPosition = yPosition > 0 ? yPosition : 0;
        yPosition = yPosition < DrawableBuilder.MaxY ? yPosition : DrawableBuilder.MaxY;

        // The int cast drops the fractional part, so 12.7 becomes 12.
        this.sliderPosition = new Point((int)(xPosition), (int)(yPosition));

        SliderData = CalculateSlider(this.sliderPosition.X, this.sliderPosition.Y);

        return true;
      }

      return false;
    }

    /// <summary>
    /// Unlike UpdateSlider, this does not check SliderEnabled. It recalculates for the stored
    /// position, falling back to the initial one, and stores the result.
    /// </summary>
    public virtual ISliderData RecalculateSliderData()
    {
      if (this.sliderPosition == null)
      {
        this.sliderPosition = GetInitialSliderPosition();
      }

      return SliderData = CalculateSlider(this.sliderPosition.X, this.sliderPosition.Y);
    }

    private void AddSlider(
      Point position, 
      bool drawSliderWithoutIntersectionPoints,
      bool drawSliderHandle)
    {
      // CalculateSlider must return a concrete SliderData here; any other ISliderData
      // implementation makes this cast throw.
      var sliderData = (SliderData)CalculateSlider(position.X, position.Y);

      // With no intersection points, the slider is drawn only if the caller asks for it; otherwise
      // any earlier slider is removed from the builder.
      if (sliderData.IntersectionPoints.Any() || drawSliderWithoutIntersectionPoints)
      {
        sliderData.DrawSliderHandle = drawSliderHandle;
        this.DrawableBuilder.AddSlider(sliderData);
      }
      else
      {
        this.DrawableBuilder.RemoveSlider();
      }
    }

    private IDrawableContainer CreateChartDrawables()
    {
      // The cached lists are appended to below, so they are emptied first to avoid duplicates from
      // an earlier build.
      ClearData();

      DrawableBuilder.ClearDrawables();
      DrawableBuilder.SetStyle(chartStyle);

      this.GridLinesX.AddRange(CreateGridLinesX());
      // GridLinesY must be filled before CreateUnitAxesY, which builds its labels from
      // GridValuesY.
      this.GridLinesY.AddRange(CreateGridLinesY());
      this.ChartLines.AddRange(CreateChartLines());
      this.UnitAxesX.AddRange(CreateUnitAxesX());
      this.UnitAxesY.AddRange(CreateUnitAxesY());

      // Scale types are set before any Add step below, because every value-to-position mapping
      // uses them.
      this.AxisScaleTypeX = CreateAxesScaleTypeX();
      this.AxisScaleTypeY = CreateAxesScaleTypeY();

      // Order matters: grid lines go into the builder first, then labels, frame lines, data lines
      // and percentile markers.
      AddGridLines();

      AddAxisValuesAndUnitsX();
      AddAxisValuesAndUnitsY();

      AddSurroundingGridLines();

      AddChartData();

      AddPercentiles();

      return DrawableBuilder.GetDrawables();
    }

    private void AddSurroundingGridLines()
    {
      DrawableBuilder.AddSurroundingGridLines();
    }

    /// <summary>
    /// The default supplies no X grid lines, so MinValueX and MaxValueX would throw if an X
    /// position were computed.
    /// </summary>
    protected virtual IEnumerable<HorizontalGridLine> CreateGridLinesX()
    {
      return new List<HorizontalGridLine>();
    }

    protected virtual IEnumerable<VerticalGridLine> CreateGridLinesY()
    {
      return new List<VerticalGridLine>();
    }

    protected virtual IEnumerable<Line> CreateChartLines()
    {
      return new List<Line>();
    }

    protected virtual IEnumerable<UnitAxis> CreateUnitAxesX()
    {
      return new List<UnitAxis>();
    }

    /// <summary>
    /// Builds a single Y axis. Each label's text is the grid value converted from the chart's
    /// native vertical unit to the configured unit and formatted per product and characteristic.
    /// The label's value stays in the native unit, so a grid value of 2 is still placed at 2 on the
    /// axis while its text shows the converted number.
    /// </summary>
    private IEnumerable<UnitAxis> CreateUnitAxesY()
    {
      var verticalUnit = GetVerticalAxisUnit();
      var targetVerticalUnit = GetConfiguredVerticalAxisUnit();
      var unitSymbol = this.ChartTranslationProvider.GetUnitTranslation(targetVerticalUnit.Name);
      var numberFormat = ChartUnitFormatProvider.GetVerticalAxisNumberFormat(Statistic.StatisticsDescription.BrirefenProduct, Statistic.StatisticsDescription.BrirefenProductCharacteristic, targetVerticalUnit.Name);

      var labels = this.GridValuesY.Select(n => new AxisLabel(n.Value.ConvertTo(verticalUnit, targetVerticalUnit).FormatNumber(numberFormat: numberFormat), n.Value));

      return new List<UnitAxis> { new UnitAxis(unitSymbol, labels) };
    }

    /// <summary>
    /// Returns the draw config's unit when one is set, else the chart's native unit; usedDrawConfig
    /// must already be set by DrawChart.
    /// </summary>
    protected Unit GetConfiguredVerticalAxisUnit()
    {
      var targetVerticalUnit = GetVerticalAxisUnit();
      if (usedDrawConfig.VerticalAxisUnit != null)
      {
        targetVerticalUnit = usedDrawConfig.VerticalAxisUnit;
      }
      return targetVerticalUnit;
    }

    protected virtual AxisType CreateAxesScaleTypeX()
    {
      return AxisType.Equidistant;
    }

    protected virtual AxisType CreateAxesScaleTypeY()
    {
      return AxisType.Equidistant;
    }

    private void ClearData()
    {
      this.GridLinesX.Clear();
      this.GridLinesY.Clear();
      this.ChartLines.Clear();
      this.UnitAxesX.Clear();
      this.UnitAxesY.Clear();
    }

    /// <summary>
    /// Each X unit axis gets a unit label and an axis line, then its labels in ascending value
    /// order. The builder receives the axis count, the axis index, the label index, and whether the
    /// axis has more than one label.
    /// </summary>
    protected virtual void AddAxisValuesAndUnitsX()
    {
      var xIndex = 0;
      foreach (var unitAxis in UnitAxesX)
      {
        DrawableBuilder.AddUnitAxisXLabel(Config.AlternatingHorizontalLabeling, xIndex, unitAxis.Unit);
        DrawableBuilder.AddUnitAxisXLine(Config.AlternatingHorizontalLabeling, xIndex);

        var labelIndex = 0;
        var labels = unitAxis.Labels.OrderBy(n => n.Value).ToList();
        foreach (var label in labels)
        {
          DrawableBuilder.AddUnitAxisXValue(Config.AlternatingHorizontalLabeling, UnitAxesX.Count, xIndex, labelIndex, GetPositionFromValueX(label.Value), label.Text, true, labels.Count > 1);
          labelIndex++;
        }
        xIndex++;
      }
    }

    private void AddAxisValuesAndUnitsY()
    {
      var yIndex = 0;

      foreach (var unitAxis in UnitAxesY)
      {
        // Unit labels on the Y axis are optional per config, but the values are always added.
        if (Config.DrawYAxisUnit)
        {
          DrawableBuilder.AddUnitAxisYLabel(yIndex, unitAxis.Unit);
        }

        foreach (var label in unitAxis.Labels)
        {
          DrawableBuilder.AddAxisYValue(yIndex, GetPositionFromValueY(label.Value), label.Text);
        }

        yIndex++;
      }
    }

    /// <summary>
    /// Each chart line is added as one segment, with both endpoints mapped into builder
    /// coordinates.
    /// </summary>
    protected virtual void AddChartData()
    {
      foreach (var line in ChartLines)
      {
        var xPosStart = GetPositionFromValueX(line.StartHorizontalValue);
        var yPosStart = GetPositionFromValueY(line.StartVerticalValue);
        var xPosEnd = GetPositionFromValueX(line.EndHorizontalValue);
        var yPosEnd = GetPositionFromValueY(line.EndVerticalValue);
        DrawableBuilder.AddDataLine(xPosStart, yPosStart, xPosEnd, yPosEnd);
      }
    }

    /// <summary>
    /// Labels such as "50%" go 15 builder units left of the start of each left percentile line, or
    /// right of the end of each right one, depending on IsPercentilePlacedLeft.
    /// </summary>
    private void AddPercentiles()
    {
      if (IsPercentilePlacedLeft())
      {
        foreach (var percentile in this.ChartLines.GetLeftPercentiles())
        {
          var xPosStart = GetPositionFromValueX(percentile.StartHorizontalValue);
          var yPosStart = GetPositionFromValueY(percentile.StartVerticalValue);

          DrawableBuilder.AddPercentile(xPosStart - 15, yPosStart, $"{percentile.Percentile}%", true);
        }
      }
      else
      {
        foreach (var percentile in this.ChartLines.GetRightPercentiles())
        {
          var xPosEnd = GetPositionFromValueX(percentile.EndHorizontalValue);
          var yPosEnd = GetPositionFromValueY(percentile.EndVerticalValue);

          DrawableBuilder.AddPercentile(xPosEnd + 15, yPosEnd, $"{percentile.Percentile}%", false);
        }
      }
    }

    protected virtual bool IsPercentilePlacedLeft()
    {
      return true;
    }

    private void AddGridLines()
    {
      // Minor lines are added to the builder before major lines.
      DrawGridLinesMinor();
      DrawGridLinesMajor();
    }

    private void DrawGridLinesMinor()
    {
      DrawGridLinesMinorX();
      DrawGridLinesMinorY();
    }

    private void DrawGridLinesMajor()
    {
      DrawGridLinesMajorX();
      DrawGridLinesMajorY();
    }

    private void DrawGridLinesMinorX()
    {
      // Each X grid value marks a place on the horizontal axis, so it is drawn as a vertical full
      // line; these are sorted ascending, while Y lines keep their given order.
      foreach (var n in GridLinesMinorX.OrderBy(n => n))
      {
        DrawableBuilder.AddFullLineVertical(GetPositionFromValueX(n), false);
      }
    }

    private void DrawGridLinesMajorX()
    {
      foreach (var n in GridLinesMajorX.OrderBy(n => n))
      {
        DrawableBuilder.AddFullLineVertical(GetPositionFromValueX(n), true);
      }
    }

    private void DrawGridLinesMinorY()
    {
      foreach (var n in GridLinesMinorY)
      {
        DrawableBuilder.AddFullLineHorizontal(GetPositionFromValueY(n), false);
      }
    }

    private void DrawGridLinesMajorY()
    {
      foreach (var n in GridLinesMajorY)
      {
        DrawableBuilder.AddFullLineHorizontal(GetPositionFromValueY(n), true);
      }
    }

    /// <summary>
    /// The mapping depends on the X grid line range, the builder width MaxX and the current X scale
    /// type, so results change after a rebuild.
    /// </summary>
    protected int GetPositionFromValueX(double valueX)
    {
      return AxisHelper.GetValueOnAxis(MinValueX, MaxValueX, DrawableBuilder.MaxX, valueX, AxisScaleTypeX);
    }

    protected int GetPositionFromValueY(double valueY)
    {
      return AxisHelper.GetValueOnAxis(MinValueY, MaxValueY, DrawableBuilder.MaxY, valueY, AxisScaleTypeY);
    }

    /// <summary>
    /// Inverse of GetPositionFromValueX, through the same range, width and scale type.
    /// </summary>
    protected double GetValueFromPositionX(double positionX)
    {
      return AxisHelper.GetValueBackOnAxis(MinValueX, MaxValueX, DrawableBuilder.MaxX, positionX, AxisScaleTypeX);
    }

    protected double GetValueFromPositionY(double positionY)
    {
      return AxisHelper.GetValueBackOnAxis(MinValueY, MaxValueY, DrawableBuilder.MaxY, positionY, AxisScaleTypeY);
    }
  }
}
