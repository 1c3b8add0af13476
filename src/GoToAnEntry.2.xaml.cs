/*
 * Code-behind for a WPF window defined in XAML; its single text-change handler has an empty body.
 */
using System.Windows;
using System.Windows.Controls;

namespace Garredex
{
    public partial class GoToAnEntry : Window
    {
        public GoToAnEntry()
        {
            InitializeComponent();
        }

        private void GoToEntryNumber_TextChanged(object sender, TextChangedEventArgs e)
        {
        }
    }
}
