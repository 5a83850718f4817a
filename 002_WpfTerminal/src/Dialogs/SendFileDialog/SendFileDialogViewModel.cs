using WpfTerminal.Dialogs.DialogService;

namespace WpfTerminal.Dialogs.SendFileDialog
{
    public sealed class SendFileDialogViewModel : DialogViewModelBase
    {
        public SendFileDialogViewModel(string dialogCaption, string message) : base(dialogCaption, message)
        {
        }
    }
}
