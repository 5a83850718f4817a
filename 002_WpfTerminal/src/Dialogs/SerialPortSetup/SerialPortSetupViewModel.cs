using WpfTerminal.Dialogs.DialogService;

namespace WpfTerminal.Dialogs.SerialPortSetup
{
    public sealed class SerialPortSetupViewModel : DialogViewModelBase
    {
        public SerialPortSetupViewModel(string dialogCaption, string message) : base(dialogCaption, message)
        {
        }
    }
}
