/*
 * Code-behind for a WPF window that loads its XAML-declared layout when it is constructed.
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
            // Builds the controls declared in the XAML, so none of them can be used before this
            // call.
            InitializeComponent();
        }

        private void EditEntryNumber_TextChanged(object sender, TextChangedEventArgs e)
        {
        }
    }
}
