using WpfTerminal.Dialogs.DialogService;

namespace WpfTerminal.Dialogs.About
{
    public sealed class AboutViewModel : DialogViewModelBase
    {
        public AboutViewModel(string dialogCaption, string message) : base(dialogCaption, message)
        {
        }
    }
}
