/*
 * Code-behind for a WPF window whose constructor loads its XAML-declared layout and controls
 * through InitializeComponent before it is shown.
 */
using System.Windows;

namespace Garredex
{
    /// <summary>
    /// Interaction logic for GoToAnEntry.xaml
    /// </summary>
    public partial class GoToAnEntry : Window
    {
        public GoToAnEntry()
        {
            InitializeComponent();
        }

        private void GoToEntryNumber_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {

        }
    }
}
