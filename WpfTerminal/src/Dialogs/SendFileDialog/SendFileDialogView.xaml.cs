/*
 * Code-behind for the send file progress view; its constructor only loads the XAML.
 */
using System.Windows.Controls;

namespace WpfTerminal.Dialogs.SendFileDialog
{
    public partial class SendFileDialogView : UserControl
    {
        public SendFileDialogView()
        {
            InitializeComponent();
        }
    }
}
