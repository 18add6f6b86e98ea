/*
 * WPF user control that draws a WindDistribution's speed-category totals as a horizontal stacked
 * bar chart with ZedGraph. Setting the WindDistribution dependency property runs
 * OnWindDistributionChanged, which redraws through RefreshChart; a null value clears the bars and
 * leaves empty, titled axes.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using dorroTix.Models;
using ZedGraph;

namespace dorroTix.Views
{
    public partial class WindDistributionBarChart : UserControl
    {
        /// <summary>
        /// Null by default; WPF calls OnWindDistributionChanged whenever the bound value changes.
        /// </summary>
        public static readonly DependencyProperty WindDistributionProperty = DependencyProperty.Register
            ("WindDistribution", typeof (WindDistribution), typeof (WindDistributionBarChart),
             new UIPropertyMetadata(null, OnWindDistributionChanged));

        public WindDistribution WindDistribution
        {
            get { return (WindDistribution) GetValue(WindDistributionProperty); }
            set { SetValue(WindDistributionProperty, value); }
        }

        public WindDistributionBarChart()
        {
            InitializeComponent();
        }

        static void OnWindDistributionChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var windDistribution = (WindDistribution)e.NewValue;
            var windDistChart = (WindDistributionBarChart)d;

            windDistChart.RefreshChart(windDistribution);
        }

        public void RefreshChart(WindDistribution windDistribution)
        {
            GraphPane myPane = graphControl.GraphPane;
            // Old bars are removed so a redraw does not stack new bars on top of earlier ones.
            myPane.CurveList.Clear();

            // Set the titles and axis labels
            myPane.Title.IsVisible = false;
            myPane.Legend.IsVisible = false;
            myPane.YAxis.Title.Text = "Wind Speed (m/s)";
            myPane.XAxis.Title.Text = "Frequency (%)";

            if (windDistribution == null)
            {
                graphControl.Refresh();
                return;
            }

            // Six colours, one per speed category; colors[i] is indexed by category, so more than
            // six categories would run past the array.
            var colors = new Color[]
                             {
                                 Color.LightSalmon, Color.LightSkyBlue, Color.LightGreen, Color.PaleGoldenrod,
                                 Color.PaleVioletRed, Color.OrangeRed
                             };

            // Each category gets its own series that is zero everywhere except its own slot; with
            // six categories, series 2 is {0, 0, f2, 0, 0, 0}, so stacking shows one coloured bar
            // per row.
            for (int i = 0; i < windDistribution.SpeedCategories.Count; i++)
            {
                var values = new double[windDistribution.SpeedCategories.Count];
                for (int j = 0; j < windDistribution.SpeedCategories.Count; j++)
                {
                    values[j] = 0;
                }

                values[i] = windDistribution.SpeedFrequencies[i];

                // Add a bar at the specified interval position to the curvelist
                var bar = myPane.AddBar("", values, null, colors[i]);
                bar.Bar.Fill = new Fill(colors[i]);
            }

            myPane.YAxis.MajorTic.IsBetweenLabels = false;
            // The Y axis shows the category labels as text, in SpeedCategories order.
            myPane.YAxis.Type = AxisType.Text;
            myPane.YAxis.Scale.TextLabels = windDistribution.SpeedCategories.Select(p => p.Item3).ToArray();
            // Stacking on a Y base makes the bars grow horizontally along the frequency axis.
            myPane.BarSettings.Type = BarType.Stack;
            myPane.BarSettings.Base = BarBase.Y;

            // AxisChange recomputes the axis ranges for the new data before Refresh repaints the
            // control.
            graphControl.AxisChange();
            graphControl.Refresh();
        }
    }
}
