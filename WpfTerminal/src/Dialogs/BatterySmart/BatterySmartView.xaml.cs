/*
 * Code-behind for the battery smart view; its constructor only loads the XAML.
 */
using System.Windows.Controls;

namespace WpfTerminal.Dialogs.BatterySmart
{
    public partial class BatterySmartView : UserControl
    {
        public BatterySmartView()
        {
            InitializeComponent();
        }
    }
}
