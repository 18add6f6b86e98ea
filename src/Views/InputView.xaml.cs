using System.Windows.Controls;

namespace dorroTix.Views
{
    /// <summary>
    /// Interaction logic for InputView.xaml
    /// </summary>
    public partial class InputView : UserControl
    {
        /// <summary>
        /// The view holds no logic; its behaviour lives in the bound view model.
        /// </summary>
        public InputView()
        {
            InitializeComponent();
        }
    }
}
