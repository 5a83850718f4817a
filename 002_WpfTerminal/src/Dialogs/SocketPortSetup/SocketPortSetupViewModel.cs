using WpfTerminal.Dialogs.DialogService;

namespace WpfTerminal.Dialogs.SocketPortSetup
{
    public sealed class SocketPortSetupViewModel : DialogViewModelBase
    {
        public SocketPortSetupViewModel(string dialogCaption, string message) : base(dialogCaption, message)
        {
        }
    }
}
