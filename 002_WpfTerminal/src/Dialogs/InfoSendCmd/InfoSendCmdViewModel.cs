using WpfTerminal.Dialogs.DialogService;

namespace WpfTerminal.Dialogs.InfoSendCmd
{
    public sealed class InfoSendCmdViewModel : DialogViewModelBase
    {
        public InfoSendCmdViewModel(string dialogCaption, string message) : base(dialogCaption, message)
        {
        }
    }
}
