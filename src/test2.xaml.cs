/*
 * Code-behind for a WPF window whose constructor only loads its markup-defined content.
 */
using System.Windows;

namespace Garredex
{
    public partial class Test2 : System.Windows.Window
    {
        public Test2()
        {
            InitializeComponent();
        }
    }
}
