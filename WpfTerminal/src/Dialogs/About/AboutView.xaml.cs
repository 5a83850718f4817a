/*
 * Code-behind for the about box's view; its constructor just loads the XAML.
 */
using System.Windows.Controls;

namespace WpfTerminal.Dialogs.About
{
    public partial class AboutView : UserControl
    {
        public AboutView()
        {
            InitializeComponent();
        }
    }
}
