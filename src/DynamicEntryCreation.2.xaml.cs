/*
 * Code-behind for a WPF window whose constructor only builds the layout declared in its markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace Garredex
{
    /// <summary>
    /// Interaction logic for DynamicEntryCreation.xaml
    /// </summary>
    public partial class DynamicEntryCreation : Window
    {
        public DynamicEntryCreation()
        {
            InitializeComponent();
           
        }
    }
}
