/*
 * Code-behind for the command queue info view; its constructor only loads the XAML.
 */
using System.Windows.Controls;

namespace WpfTerminal.Dialogs.InfoSendCmd
{
    public partial class InfoSendCmdView : UserControl
    {
        public InfoSendCmdView()
        {
            InitializeComponent();
        }
    }
}
