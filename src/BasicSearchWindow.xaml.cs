/*
 * A WPF window for basic searching whose code-behind only loads its markup; both of its event
 * handlers have empty bodies.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Garredex
{
    /// <summary>
    /// Interaction logic for BasicSearchWindow.xaml
    /// </summary>
    public partial class BasicSearchWindow : Window
    {
        public BasicSearchWindow()
        {
            // Builds the controls declared in the XAML and attaches the handlers named there.
            InitializeComponent();
        }

        private void Find_TextChanged(object sender, TextChangedEventArgs e) { }

        private void SearchWindowClosed(object sender, EventArgs e) { }
    }
}
