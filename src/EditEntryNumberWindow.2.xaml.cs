/*
 * Code-behind for a WPF window that builds its markup-declared controls; its text-change handler
 * does nothing.
 */
using System.Windows;
using System.Windows.Controls;

namespace Garredex
{
    /// <summary>
    /// Interaction logic for EditEntryNumberWindow.xaml
    /// </summary>
    public partial class EditEntryNumberWindow : Window
    {
        public EditEntryNumberWindow()
        {
            // It creates the window's named controls, so it must run before any of them is
            // touched.
            InitializeComponent();
        }

        private void EditEntryNumber_TextChanged(object sender, TextChangedEventArgs e)
        {

        }
    }
}
