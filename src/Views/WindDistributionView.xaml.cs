/*
 * Code-behind for the wind distribution view; the constructor only builds the XAML-defined content
 * through InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;
using dorroTix.Models;
using dorroTix.ViewModels;

namespace dorroTix.Views
{
	/// <summary>
	/// Interaction logic for WindDistributionView.xaml
	/// </summary>
	public partial class WindDistributionView : UserControl
	{
		public WindDistributionView()
		{
			InitializeComponent();
		}
	}
}
