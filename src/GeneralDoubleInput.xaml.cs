/*
 * Code-behind for a WPF window; the constructor calls InitializeComponent, which builds the
 * controls and event hookups declared in the window's XAML, and must run before the window is
 * shown.
 */
using System.Windows;

namespace Garredex
{
    /// <summary>
    /// Interaction logic for GeneralDoubleInput.xaml
    /// </summary>
    public partial class GeneralDoubleInput : Window
    {
        public GeneralDoubleInput()
        {
            InitializeComponent();
        }

        private void GeneralDoubleInput1_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {

        }

        private void GeneralDoubleInput2_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {

        }
    }
}
