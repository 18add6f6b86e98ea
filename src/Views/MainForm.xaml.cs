using System.Windows;
using System.Windows.Controls;

namespace dorroTix.Views
{
    /// <summary>
    /// Interaction logic for MainForm.xaml: the tabs are selected, shown and hidden by index, in
    /// the order MainForm.xaml gives them.
    /// </summary>
    public partial class MainForm : Window
    {
        public MainForm()
        {
            InitializeComponent();
        }

        public void SelectTab(int index)
        {
            tabControl.SelectedIndex = index;
        }

        public void SelectLastTab()
        {
            tabControl.SelectedIndex = tabControl.Items.Count - 1;
        }

        public void ShowTab(int index)
        {
            ((TabItem)tabControl.Items[index]).Visibility = Visibility.Visible;
        }

        public void HideTab(int index)
        {
            ((TabItem)tabControl.Items[index]).Visibility = Visibility.Collapsed;
        }
    }
}
