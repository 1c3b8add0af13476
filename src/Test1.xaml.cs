using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace Garredex
{
    /// <summary>
    /// Interaction logic for Test1.xaml
    /// </summary>
    public partial class Test1 : Window
    {
        public Test1()
        {
            InitializeComponent();
            var Drinks = new[] { "Coke", "Pepsi", "Mountain Dew" };
            this.ExampleComboBox.ItemsSource = Drinks;
            // The timer is held only by this local and is stopped when the window closes; the
            // first tick comes one second after Start, so the text block stays empty until then.
            DispatcherTimer RealTime = new DispatcherTimer();
            RealTime.Tick += new EventHandler(UpdateTimer_Tick);
            RealTime.Interval = TimeSpan.FromSeconds(1);
            RealTime.Start();
            this.Closed += (sender, e) => RealTime.Stop();
        }

        void UpdateTimer_Tick(object sender, EventArgs e)
        {
            // "D" and "T" are the long date and long time patterns of the current culture.
            this.DisplayDateTextBlock.Text = DateTime.Now.ToString("D") + "\n" + DateTime.Now.ToString("T");
        }

        private void TestingButton_Click(object sender, RoutedEventArgs e)
        {
            MessageBox.Show("You clicked on the button!");
        }

        private void UploadButton_Click(object sender, RoutedEventArgs e)
        {

        }

        private void ExampleComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectedItem is read without a null check, so clearing the selection would throw
            // here.
            MessageBox.Show(this.ExampleComboBox.SelectedItem.ToString());
        }
    }
}
