/*
 * Code-behind for a WPF window whose constructor builds its XAML-declared controls through
 * InitializeComponent before the window can be used.
 */
using System.Windows;

namespace Garredex
{
    /// <summary>
    /// Interaction logic for GeneralSingleInput.xaml
    /// </summary>
    public partial class GeneralSingleInput : Window
    {
        public GeneralSingleInput()
        {
            InitializeComponent();
        }

        private void GeneralSingleInput_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {

        }
    }
}
