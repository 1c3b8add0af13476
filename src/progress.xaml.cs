using System.Windows;

namespace Garredex
{
    /// <summary>
    /// Interaction logic for progress.xaml
    /// </summary>
    public partial class progress : System.Windows.Controls.UserControl
    {
        public progress()
        {
            // Builds the empty Grid from progress.xaml; call before touching any content.
            InitializeComponent();
        }
    }
}
