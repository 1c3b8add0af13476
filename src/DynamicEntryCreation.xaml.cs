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
            // Loads the XAML; named elements exist only after this call.
            InitializeComponent();
        }
    }
}
