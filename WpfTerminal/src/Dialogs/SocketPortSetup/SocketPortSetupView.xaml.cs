/*
 * Code-behind for the socket port setup view; its constructor only loads the XAML.
 */
using System.Windows.Controls;

namespace WpfTerminal.Dialogs.SocketPortSetup
{
    public partial class SocketPortSetupView : UserControl
    {
        public SocketPortSetupView()
        {
            InitializeComponent();
        }
    }
}
