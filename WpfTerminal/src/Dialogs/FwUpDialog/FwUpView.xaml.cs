using System.Windows.Controls;

namespace WpfTerminal.Dialogs.FwUpDialog
{
    /// <summary>
    /// The firmware upgrade dialog: everything it shows is bound to FwUpViewModel.
    /// </summary>
    public partial class FwUpView : UserControl
    {
        public FwUpView()
        {
            InitializeComponent();
        }
    }
}
