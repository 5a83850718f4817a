/*
 * Code-behind for the status info view; its constructor just loads the XAML.
 */
using System.Windows.Controls;

namespace WpfTerminal.Dialogs.StatusInfo
{
    public partial class StatusInfoView : UserControl
    {
        public StatusInfoView()
        {
            InitializeComponent();
        }
    }
}
