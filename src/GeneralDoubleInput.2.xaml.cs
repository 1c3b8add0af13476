/*
 * Code-behind for a WPF window defined in XAML, with two text-change handlers whose bodies are
 * empty.
 */
using System.Windows;
using System.Windows.Controls;

namespace Garredex
{
    public partial class GeneralDoubleInput : Window
    {
        public GeneralDoubleInput()
        {
            // Loads the XAML and attaches its event handlers.
            InitializeComponent();
        }

        private void GeneralDoubleInput1_TextChanged(object sender, TextChangedEventArgs e)
        {
        }

        private void GeneralDoubleInput2_TextChanged(object sender, TextChangedEventArgs e)
        {
        }
    }
}
