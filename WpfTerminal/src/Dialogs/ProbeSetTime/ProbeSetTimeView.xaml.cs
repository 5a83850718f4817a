/*
 * Code-behind for the probe time setting view; its constructor only loads the XAML.
 */
using System.Windows.Controls;

namespace WpfTerminal.Dialogs.ProbeSetTime
{
    public partial class ProbeSetTimeView : UserControl
    {
        public ProbeSetTimeView()
        {
            InitializeComponent();
        }
    }
}
