/*
 * Code-behind for the serial port setup view; its constructor only loads the XAML.
 */
using System.Windows.Controls;

namespace WpfTerminal.Dialogs.SerialPortSetup
{
    public partial class SerialPortSetupView : UserControl
    {
        public SerialPortSetupView()
        {
            InitializeComponent();
        }
    }
}
