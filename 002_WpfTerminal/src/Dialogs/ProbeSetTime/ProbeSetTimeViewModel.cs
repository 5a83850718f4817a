using WpfTerminal.Dialogs.DialogService;

namespace WpfTerminal.Dialogs.ProbeSetTime
{
    public sealed class ProbeSetTimeViewModel : DialogViewModelBase
    {
        public ProbeSetTimeViewModel(string dialogCaption, string message) : base(dialogCaption, message)
        {
        }
    }
}
