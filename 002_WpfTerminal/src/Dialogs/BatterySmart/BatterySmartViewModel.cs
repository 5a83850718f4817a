using WpfTerminal.Dialogs.DialogService;

namespace WpfTerminal.Dialogs.BatterySmart
{
    public sealed class BatterySmartViewModel : DialogViewModelBase
    {
        public BatterySmartViewModel(string dialogCaption, string message) : base(dialogCaption, message)
        {
        }
    }
}
