/*
 * Code-behind for a WPF window defined in XAML, with one text-change handler whose body is empty.
 */
using System.Windows;
using System.Windows.Controls;

namespace Garredex
{
    public partial class GeneralSingleInput : Window
    {
        public GeneralSingleInput()
        {
            // Builds the controls declared in the XAML.
            InitializeComponent();
        }

        private void GeneralSingleInput_TextChanged(object sender, TextChangedEventArgs e)
        {
        }
    }
}
