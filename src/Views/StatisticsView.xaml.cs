/*
 * Code-behind for the statistics view; its constructor only loads the XAML-defined layout through
 * InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;
using DataModel.Utilities;
using dorroTix.Models;
using dorroTix.Utilities;
using dorroTix.ViewModels;

namespace dorroTix.Views
{
	/// <summary>
	/// Interaction logic for StatisticsView.xaml
	/// </summary>
	public partial class StatisticsView : System.Windows.Controls.UserControl
	{
		public StatisticsView()
		{
			InitializeComponent();
		}
	}
}
