using WpfTerminal.Dialogs.DialogService;

namespace WpfTerminal.Dialogs.AspectSetup
{
    public sealed class AspectSetupViewModel : DialogViewModelBase
    {
        public AspectSetupViewModel(string dialogCaption, string message) : base(dialogCaption, message)
        {
        }
    }
}
