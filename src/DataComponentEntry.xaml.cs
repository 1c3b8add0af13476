/*
 * A WPF form for entering numeric, text and date-time components. Each section has its own clear
 * button, which empties that section's name, value and verification boxes. Picking a date copies
 * it as text into the date-time value box.
 */
using System.Windows;
using System.Windows.Controls;

namespace Garredex
{
    /// <summary>
    /// Interaction logic for DataComponentEntry.xaml
    /// </summary>
    public partial class dataComponentEntry : Window
    {
        public dataComponentEntry()
        {
            InitializeComponent();
        }

        private void NumericClearButton_Click(object sender, RoutedEventArgs e)
        {
            NumericComponentName.Text = "";
            NumericComponentValue.Text = "";
            Units.Text = "";
            NumericComponentVerificationBox.Text = "";
        }

        private void TextClearButton_Click(object sender, RoutedEventArgs e)
        {
            TextComponentName.Text = "";
            TextComponentContent.Text = "";
            TextComponentVerificationBox.Text = "";
        }

        private void DateTimeClearButton_Click(object sender, RoutedEventArgs e)
        {
            DateTimeComponentName.Text = "";
            DateTimeComponentValue.Text = "";
            DateTimeComponentVerificationBox.Text = "";
        }

        private void datePicker1_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectedDate is a nullable DateTime: when the selection is cleared it is null and
            // ToString returns an empty string, which blanks the box; a set date is formatted for
            // the current culture.
            DateTimeComponentValue.Text = datePicker1.SelectedDate.ToString();
        }
    }
}
