using WpfTerminal.Dialogs.DialogService;

namespace WpfTerminal.Dialogs.StatusInfo
{
    public sealed class StatusInfoViewModel : DialogViewModelBase
    {
        public StatusInfoViewModel(string dialogCaption, string message) : base(dialogCaption, message)
        {
        }
    }
}
