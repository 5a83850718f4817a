/*
 * Code-behind for the aspect setup view; its constructor only loads the XAML content.
 */
using System.Windows.Controls;

namespace WpfTerminal.Dialogs.AspectSetup
{
    public partial class AspectSetupView : UserControl
    {
        public AspectSetupView()
        {
            InitializeComponent();
        }
    }
}
