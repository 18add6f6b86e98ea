using System.Windows;
using System.Windows.Controls;

namespace dorroTix.Views
{
    /// <summary>
    /// Interaction logic for HelpView.xaml
    /// </summary>
    public partial class HelpView : UserControl
    {
        /// <summary>
        /// Layout and bindings live in HelpView.xaml; there is no extra logic here.
        /// </summary>
        public HelpView()
        {
            InitializeComponent();
        }
    }
}
