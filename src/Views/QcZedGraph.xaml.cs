/*
 * A WPF user control hosting a ZedGraph chart. It plots two chosen quantities from one day of a
 * SurfaceFile as hourly bars: Axis1 in blue on the left Y axis and Axis2 in red on the right Y2
 * axis. All four dependency properties share the Update callback, so changing Axis1, Axis2, Date
 * or SurfaceFile rebuilds the whole pane through UpdateZedGraph. GetValueForAxis chooses the row
 * field for each axis and turns certain sentinel readings into missing points.
 */
using dorroTix.Models;
using dorroTix.ViewModels;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using QColors = System.Windows.Media.Colors;
using GColors = System.Drawing.Color;

namespace dorroTix.Views
{
  /// <summary>
  /// Interaction logic for QcZedGraph.xaml
  /// </summary>
  public partial class QcZedGraph : UserControl
  {
    #region Fields

    #endregion

    #region Properties

    #region DependencyProperty: Axis1

    public static readonly DependencyProperty Axis1Property = DependencyProperty.Register("Axis1", typeof(QcAxis), typeof(QcZedGraph), new UIPropertyMetadata(QcAxis.PBL, Update));
    public QcAxis Axis1
    {
      get { return (QcAxis)GetValue(Axis1Property); }
      set { SetValue(Axis1Property, value); }
    }

    #endregion

    #region DependencyProperty: Axis2

    public static readonly DependencyProperty Axis2Property = DependencyProperty.Register("Axis2", typeof(QcAxis), typeof(QcZedGraph), new UIPropertyMetadata(QcAxis.SBL, Update));
    public QcAxis Axis2
    {
      get { return (QcAxis)GetValue(Axis2Property); }
      set { SetValue(Axis2Property, value); }
    }

    #endregion

    #region DependencyProperty: Date

    public static readonly DependencyProperty DateProperty = DependencyProperty.Register("Date", typeof(DateTime), typeof(QcZedGraph), new UIPropertyMetadata(DateTime.MinValue, Update));
    public DateTime Date
    {
      get { return (DateTime)GetValue(DateProperty); }
      set { SetValue(DateProperty, value); }
    }

    #endregion

    #region DependencyProperty: SurfaceFile

    public static readonly DependencyProperty SurfaceFileProperty = DependencyProperty.Register("SurfaceFile", typeof(SurfaceFile), typeof(QcZedGraph), new UIPropertyMetadata(null, Update));
    public SurfaceFile SurfaceFile
    {
      get { return (SurfaceFile)GetValue(SurfaceFileProperty); }
      set { SetValue(SurfaceFileProperty, value); }
    }

    #endregion

    #endregion

    #region Internal

    /// <summary>
    /// This static change callback is shared by all four dependency properties; it recovers the
    /// control instance from the sender and redraws it.
    /// </summary>
    private static void Update(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
    {
      var control = (QcZedGraph)dependencyObject;
      control.UpdateZedGraph();
    }

    #endregion

    #region Constructors

    public QcZedGraph()
    {
      InitializeComponent();
      // Drawing after InitializeComponent ensures zedGraphControl exists. With the defaults (PBL,
      // SBL, DateTime.MinValue and a null file), the chart shows titles and axes but no bars.
      UpdateZedGraph();
    }

    #endregion

    #region Methods

    #region Private

    private void UpdateZedGraph()
    {
      var myPane = zedGraphControl.GraphPane;

      // Set the Titles
      myPane.Border.IsVisible = false;
      myPane.Title.Text = Axis1 + " & " + Axis2 + " for " + Date.ToShortDateString();
      myPane.Title.FontSpec.Size = 12f;

      // Legend
      myPane.Legend.IsVisible = true;
      myPane.Legend.Position = ZedGraph.LegendPos.TopCenter;

      myPane.Legend.Border.IsVisible = false;
      myPane.Legend.FontSpec.Size = 10f;

      // Hours
      myPane.XAxis.Title.Text = "Hour";
      myPane.XAxis.Title.FontSpec.Size = 10f;

      // A range of 0.5–24.5 with steps of 1 centres one bar slot on each hour from 1 to 24.
      myPane.XAxis.Scale.Min = 0.5;
      myPane.XAxis.Scale.Max = 24.5;
      myPane.XAxis.Scale.BaseTic = 1;
      myPane.XAxis.Scale.MajorStep = 1;
      myPane.XAxis.Scale.MinorStep = 1;
      myPane.XAxis.Scale.FontSpec.Size = 10f;

      // Axis1
      myPane.YAxis.Title.Text = Axis1.ToString();
      myPane.YAxis.IsVisible = true;
      myPane.YAxis.Title.FontSpec.Size = 10f;
      myPane.YAxis.Scale.FontSpec.Size = 10f;
      myPane.YAxis.MajorTic.IsOpposite = false;
      myPane.YAxis.MinorTic.IsOpposite = false;

      // Axis2
      myPane.Y2Axis.Title.Text = Axis2.ToString();
      myPane.Y2Axis.IsVisible = true;
      myPane.Y2Axis.Title.FontSpec.Size = 10f;
      myPane.Y2Axis.Scale.FontSpec.Size = 10f;
      myPane.Y2Axis.MajorTic.IsOpposite = false;
      myPane.Y2Axis.MinorTic.IsOpposite = false;

      var pointPairListAxis1 = new ZedGraph.PointPairList();
      var pointPairListAxis2 = new ZedGraph.PointPairList();
      if (SurfaceFile != null)
      {
        // Only the calendar part of Date is compared, so any time of day in Date is ignored.
        var windInfos = SurfaceFile.Rows.Where(p => p.Year == Date.Year && p.Month == Date.Month && p.Day == Date.Day).ToList();
        if (windInfos.Any())
        {
          for (var hour = 0; hour < 24; hour++)
          {
            // File hours run from 1 to 24, so loop index hour reads file hour hour+1. With
            // duplicate hours, the first row is used. The explicit cast requires the row to be a
            // SurfaceFileEntry.
            var windInfo = (SurfaceFileEntry)(windInfos.FirstOrDefault(p => p.Hour == hour + 1));
            if (windInfo != null)
            {
              // A missing value drops only that axis's point, so the two series can have different
              // gaps.
              var valueAxis1 = GetValueForAxis(windInfo, Axis1);
              if (valueAxis1.HasValue)
                pointPairListAxis1.Add(new ZedGraph.PointPair(hour + 1, valueAxis1.Value));
              var valueAxis2 = GetValueForAxis(windInfo, Axis2);
              if (valueAxis2.HasValue)
                pointPairListAxis2.Add(new ZedGraph.PointPair(hour + 1, valueAxis2.Value));
            }
          }
        }
      }

      // clear existing curves
      myPane.CurveList.Clear();

      // add bars for Axis1
      var barAxis1 = myPane.AddBar(Axis1.ToString(), pointPairListAxis1, System.Drawing.Color.Blue);
      // Axis1 bars scale against the left Y axis; Axis2 bars below are tied to Y2, so the two
      // quantities keep independent ranges.
      barAxis1.IsY2Axis = false;

      // add bars for Axis2
      var barAxis2 = myPane.AddBar(Axis2.ToString(), pointPairListAxis2, System.Drawing.Color.Red);
      barAxis2.IsY2Axis = true;

      // ResetAutoScale needs a Graphics to measure text; it recomputes both Y ranges from the bars
      // just added.
      using (var graphics = zedGraphControl.CreateGraphics())
      {
        myPane.YAxis.ResetAutoScale(myPane, graphics);
        myPane.Y2Axis.ResetAutoScale(myPane, graphics);
      }
      zedGraphControl.Refresh();
      zedGraphControl.AxisChange();
    }

    private double? GetValueForAxis(SurfaceFileEntry row, QcAxis axis)
    {
      switch (axis)
      {
        case QcAxis.SHeatFlux:
          return row.SensibleHeatFlux;
        case QcAxis.Ustar:
          return row.SurfaceFrictionVelocity;
        case QcAxis.Wstar:
          // The values -9, -999 and -99999 are treated as no reading for these three fields and
          // become gaps; every other field is plotted as stored.
          return (row.ConvectiveVelocityScale == -9d)
                   ? (double?)(null)
                   : row.ConvectiveVelocityScale;
        case QcAxis.PBL:
          return (row.ConvectiveMixingHeight == -999d)
                   ? (double?)(null)
                   : row.ConvectiveMixingHeight;
        case QcAxis.SBL:
          return row.MechanicalMixingHeight;
        case QcAxis.MOL:
          return (row.MoninObukhovLength == -99999d)
                   ? (double?)(null)
                   : row.MoninObukhovLength;
        case QcAxis.WS:
          return row.WindSpeed;
        case QcAxis.KTEMP:
          // Subtracting 273.15 converts Kelvin to Celsius: 293.15 is plotted as 20.
          return row.SurfaceTemperature - 273.15;
        case QcAxis.FCLD:
          return row.CloudCover;
        default:
          // An enum value with no case here throws instead of plotting.
          throw new ArgumentOutOfRangeException("axis");
      }
    }

    #endregion
    #endregion
  }
}
