/*
 * Draws a wind rose for a WindDistribution using ZedGraph inside a WPF user control. Setting the
 * WindDistribution dependency property, or clicking the gridline checkbox, calls RefreshChart,
 * which clears the pane and rebuilds it. For each sector, the speed-category percentages are
 * stacked outward as thick coloured segments along the sector's bearing. Dashed range circles with
 * percentage labels, compass letters and optional directional rays are then added. The axes are
 * scaled symmetrically from the largest stacked total so the rose stays circular.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using dorroTix.Models;
using ZedGraph;
using Color = System.Drawing.Color;
using Point = System.Drawing.Point;

namespace dorroTix.Views
{
	/// <summary>
	/// Interaction logic for WindDistributionRadialChart.xaml
	/// </summary>
	public partial class WindDistributionRadialChart : System.Windows.Controls.UserControl
	{
		public WindDistributionRadialChart()
		{
			InitializeComponent();
		}

		public const bool IgnoreLightwindPercentage = true;

		public WindDistribution WindDistribution
		{
			get { return (WindDistribution) GetValue(WindDistributionProperty); }
			set { SetValue(WindDistributionProperty, value); }
		}
		/// <summary>
		/// The change callback redraws the chart immediately for any new value, including null.
		/// </summary>
		public static readonly DependencyProperty WindDistributionProperty = DependencyProperty.Register("WindDistribution", typeof(WindDistribution), typeof(WindDistributionRadialChart), new UIPropertyMetadata(null, OnWindDistributionChanged));

		private static void OnWindDistributionChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var windDistribution = (WindDistribution)e.NewValue;
			var chart = (WindDistributionRadialChart)d;
			chart.RefreshChart(windDistribution);
		}

		public void RefreshChart(WindDistribution windDistribution)
		{
			var graphPane = graphControl.GraphPane;

      // Everything from the previous draw is cleared first; otherwise each refresh would pile new
      // curves and objects on top of the old ones.
      graphPane.CurveList.Clear();
      graphPane.GraphObjList.Clear();

      graphPane.Chart.Border.IsVisible = false;
      graphPane.Title.IsVisible = false;
      graphPane.YAxis.Title.IsVisible = false;
      graphPane.XAxis.Title.IsVisible = false;
      graphPane.Legend.IsVisible = false;

      graphPane.XAxis.MajorTic.IsAllTics = false;
      graphPane.XAxis.MinorTic.IsAllTics = false;
      graphPane.YAxis.MajorTic.IsAllTics = false;
      graphPane.YAxis.MinorTic.IsAllTics = false;

      graphPane.XAxis.IsVisible = false;
      graphPane.YAxis.IsVisible = false;

      // A null distribution leaves a blank pane, with axes, titles and legend already hidden.
      if (windDistribution == null)
      {
        graphControl.Refresh();
        return;
      }

      var colors = new[] { Color.LightSalmon, Color.LightSkyBlue, Color.LightGreen, Color.PaleGoldenrod, Color.PaleVioletRed, Color.OrangeRed, };
			// For each sector index, this holds the running total of percentages drawn so far,
			// starting at zero and growing as each speed category is stacked outward.
			var sectorOffsets = new System.Collections.Generic.Dictionary<int, double>();
			for (int sectorIndex = 0; sectorIndex < windDistribution.Sectors.Count; sectorIndex++) sectorOffsets[sectorIndex] = 0;
    	
      // This is the inner radius that every segment, ray and label is measured from; at 0 the rose
      // starts at the centre.
      var lightWindPercentage = 0.0;
    
      // Set outer circle
      var azOuter = 3;
    
      const int resolution = 20;
      // Twenty points at radius 1, evenly spaced and smoothed, form a small gray-filled dashed
      // circle at the centre.
      var curveDataOuter = new RadarPointList();
      for (var i = 0; i < resolution; i++)
        curveDataOuter.Add(1, azOuter); // can't be zeroes for some reason
      
      var cOuter = graphPane.AddCurve("",
        curveDataOuter, Color.Black, SymbolType.None);
      cOuter.Line.IsSmooth = true;
      cOuter.Line.SmoothTension = 0.6f;
      cOuter.Line.Style = System.Drawing.Drawing2D.DashStyle.Custom;
      cOuter.Line.DashOff = 2;
      cOuter.Line.DashOn = 4;
      cOuter.Line.Fill = new Fill(Color.Gray);
    
      var maxValue = 0.0;
			// Categories are processed in order, so later ones sit farther out. Each category
			// index picks its colour from the six-entry colors array and a line width of 5 +
			// 3·index, giving 5, 8, 11 and so on.
			for (var speedCategoryIndex = 0; speedCategoryIndex < windDistribution.SpeedCategories.Count; speedCategoryIndex++)
			{
			  var speedCategory = windDistribution.SpeedCategories[speedCategoryIndex];
			  var curveData = new RadarPointList();
			  var color = colors[speedCategoryIndex];

			  for (int sectorIndex = 0; sectorIndex < windDistribution.Sectors.Count; sectorIndex++)
			  {
			    var percentage = windDistribution.Sectors[sectorIndex].Cells[speedCategoryIndex].Percentage;
          // This records the radius before the current category is added, so the curve traces the
          // inner edge of the category's band.
          curveData.Add(sectorOffsets[sectorIndex], 1); // can't be zeroes for some reason

			    var sector = windDistribution.Sectors[sectorIndex];
			    var directionAveraged = (sector.MinDirection + sector.MaxDirection)/2.0;
          if (sector.IsFirstSector) directionAveraged = 0; // Instead of -5 to 5, do 355 to 5
          var directionRadians = directionAveraged*System.Math.PI/180.0;

          // For example, a sector with 4% in the first category and 6% in the second draws one
          // segment from radius 0 to 4 and another from 4 to 10 along the same bearing.
          var amountPrevious = sectorOffsets[sectorIndex] + lightWindPercentage;
          var xOffsetFrom = amountPrevious * System.Math.Cos(directionRadians);
          var yOffsetFrom = amountPrevious * System.Math.Sin(directionRadians);

			    sectorOffsets[sectorIndex] += percentage;

          var amount = sectorOffsets[sectorIndex] + lightWindPercentage;
          var xOffset = amount * System.Math.Cos(directionRadians);
          var yOffset = amount * System.Math.Sin(directionRadians);
          if(amount > maxValue) maxValue = amount;

			    // A segment lying entirely inside the inner radius is not drawn, and one that
			    // starts inside it is trimmed to begin at that radius.
			    if (amount > lightWindPercentage)
			    {
			      if (amountPrevious < lightWindPercentage)
			      {
			        xOffsetFrom = lightWindPercentage*System.Math.Cos(directionRadians);
              yOffsetFrom = lightWindPercentage * System.Math.Sin(directionRadians);
			      }

            // The x and y arguments are swapped so that the sine goes to x and the cosine to y. As
            // a result 0 degrees points up and 90 degrees points right, giving compass bearings
            // that run clockwise from north.
            var row = new LineObj(color, yOffsetFrom, xOffsetFrom, yOffset, xOffset);
			      row.ZOrder = ZOrder.E_BehindCurves;

			      row.Line.Width = (speedCategoryIndex*3) + 5;
			      graphPane.GraphObjList.Add(row);
			    }
			  }

			  // The curve's line is hidden; the visible bands are the LineObj segments.
			  var curve = graphPane.AddCurve(speedCategory.Item3, curveData, color, SymbolType.None);
			  curve.Line.IsVisible = false;
			}

      // Get roundest max value rounded up to the next 5
      var maxUp = System.Math.Ceiling(maxValue / 5.0) * 5.0;

      // For example, a largest total of 23.4 gives ceiling(4.68)·5 = 25, so both axes run from −25
      // to 25. Using equal ranges on both axes keeps the circles round.
      graphPane.XAxis.Scale.Min = -maxUp;
      graphPane.XAxis.Scale.Max = maxUp;
      graphPane.YAxis.Scale.Max = maxUp;
      graphPane.YAxis.Scale.Min = -maxUp;

      // Crossing at 0 puts the origin, and so the centre of the rose, in the middle of the pane.
      graphPane.XAxis.Cross = 0;
      graphPane.YAxis.Cross = 0;

      graphPane.XAxis.Scale.IsVisible = false;
      graphPane.YAxis.Scale.IsVisible = false;

      // Set grids - thanks to http://stackoverflow.com/questions/19143695/add-concentric-grid-lines-to-polar-plot-in-zedgraph
      var numGridCircles = resolution;
      // Both arrays are sized by resolution, so gridLines can hold at most twenty radii.
      var grid = new RadarPointList[numGridCircles];
      var curveGrid = new LineItem[numGridCircles];

      var gridLines = new[] { 2, 5, 10, 15, 20, 25, 30, 35, 40, 45, 50, 55, 60, 65, 70, 75, 80, 85, 90, 95};
      
      for (var i = 0; i < gridLines.Length; i++)
      {
        var t = gridLines[i];
        grid[i] = new RadarPointList();
        // Each ring is twenty points at radius t, smoothed into a dashed circle, and every entry
        // in gridLines is drawn whatever the current scale.
        for (var n = 0; n < resolution; n++)
          grid[i].Add(t, 1);
        curveGrid[i] = graphPane.AddCurve("", grid[i], Color.Black, SymbolType.None);
        curveGrid[i].Line.IsSmooth = true;
        curveGrid[i].Line.SmoothTension = 0.6f;
        curveGrid[i].Line.Style = System.Drawing.Drawing2D.DashStyle.Custom;
        curveGrid[i].Line.DashOff = 2;
        curveGrid[i].Line.DashOn = 4;

        if (t > lightWindPercentage)
        {
          // Labels sit along a fixed 55 degree line from the positive x axis. Each shows the
          // ring's radius minus the inner radius, rounded.
          var angle = 0.95993108859688094; // 55 degrees

          var xDist = t * System.Math.Cos(angle);
          var yDist = t * System.Math.Sin(angle);
          var text = new TextObj(System.Math.Round(t - lightWindPercentage) + "%", xDist, yDist);

          text.ZOrder = ZOrder.E_BehindCurves;

          text.FontSpec.Border.IsVisible = false;

          graphPane.GraphObjList.Add(text);
        }
      }

      // ChartFraction coordinates run from 0 to 1 across the chart with y measured downward, so N
      // sits near the top and S near the bottom.
      AddDirection(graphPane, 0.5, 0.03, "N");
      AddDirection(graphPane, 0.97, 0.5, "E");
      AddDirection(graphPane, 0.5, 0.97, "S");
      AddDirection(graphPane, 0.03, 0.5, "W");

			// Add gridlines
      if (showDirectionalGridLinesCheckBox.IsChecked == true)
      {
        // Rays are spaced evenly by sector count; for example, 16 sectors give a ray every 22.5
        // degrees, starting at north.
        var gridLineInterval = 360.0 / WindDistribution.NumSectors;
        for (var i = 0; i < WindDistribution.NumSectors; i++)
        {
          var angleDegrees = gridLineInterval * i;
          AddRay(graphPane, angleDegrees, lightWindPercentage);
        }
      }

      // AxisChange recalculates the layout from the new scales before Refresh repaints the
      // control.
      graphControl.AxisChange();
			graphControl.Refresh();
		}

    /// <summary>
    /// Draws one dashed ray along a compass bearing, from the inner radius out to radius 100. It
    /// uses the same x/y swap as the wind segments, so 0 degrees points up.
    /// </summary>
    private void AddRay(GraphPane myPane, double angleDegrees, double lightWindPercentage)
    {
      var directionRadians = angleDegrees * System.Math.PI / 180.0;

      var x1 = lightWindPercentage * System.Math.Cos(directionRadians);
      var y1 = lightWindPercentage * System.Math.Sin(directionRadians);

      var x2 = 100 * System.Math.Cos(directionRadians);
      var y2 = 100 * System.Math.Sin(directionRadians);
      var ray = new LineObj(Color.Black, y1, x1, y2, x2);
      ray.Line.Style = System.Drawing.Drawing2D.DashStyle.Custom;
      ray.Line.DashOff = 2;
      ray.Line.DashOn = 4;
      myPane.GraphObjList.Add(ray);
    }

    /// <summary>
    /// Places a bold, borderless 20-point letter at a fixed fraction of the chart area, independent
    /// of the data scale.
    /// </summary>
    private static void AddDirection(GraphPane myPane, double x, double y, string text)
		{
			var textObj = new TextObj(text, x, y, CoordType.ChartFraction);
			textObj.FontSpec.Border.IsVisible = false;
			textObj.FontSpec.IsBold = true;
			textObj.FontSpec.Size = 20;
			myPane.GraphObjList.Add(textObj);
		}

    /// <summary>
    /// Redraws with the current distribution so that RefreshChart picks up the checkbox's new
    /// state.
    /// </summary>
    private void showGridLinesCheckBox_Click(object sender, RoutedEventArgs e)
    {
      RefreshChart(WindDistribution);
    }
  }
}
