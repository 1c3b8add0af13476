/*
 * Modal license-key dialog: Activate saves the trimmed, upper-cased text box contents and closes
 * with a true result, while Cancel closes with false.
 */
using System.Windows;

namespace Garredex;

public partial class LicenseDialog : Window
{
    public string LicenseKey { get; private set; } = "";

    public LicenseDialog() => InitializeComponent();

    private void ActivateClick(object sender, RoutedEventArgs e)
    {
        // Read LicenseKey after ShowDialog returns true; it stays empty if the dialog was
        // cancelled.
        LicenseKey = KeyBox.Text.Trim().ToUpper();
        DialogResult = true;
    }

    private void CancelClick(object sender, RoutedEventArgs e)
    {
        DialogResult = false;
    }
}
