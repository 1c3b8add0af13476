/*
 * Shows a trial-period notice with the day count pluralised, so 1 gives "1 day remaining" and 3
 * gives "3 days remaining"; the OK button closes it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace Garredex
{
    /// <summary>
    /// Interaction logic for TrialNoticeDialog.xaml
    /// </summary>
    public partial class TrialNoticeDialog : Window
    {
        public TrialNoticeDialog(int daysLeft)
        {
            InitializeComponent();
            DaysRemainingText.Text = $"Trial Period: {daysLeft} day{(daysLeft == 1 ? "" : "s")} remaining";

        }
        private void OKClick(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
