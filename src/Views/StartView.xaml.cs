/*
 * Code-behind for the start view; its constructor only loads the content defined in markup.
 */
using System.Windows;
using System.Windows.Controls;
using dorroTix.Utilities;
using dorroTix.Properties;

namespace dorroTix.Views
{
    /// <summary>
    /// Interaction logic for StartView.xaml
    /// </summary>
    public partial class StartView : UserControl
    {
        public StartView()
        {
            InitializeComponent();
        }
    }
}
