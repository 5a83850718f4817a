/*
 * Holds a view model class with no members beyond an empty constructor.
 */
namespace WpfTerminal.ViewModel
{
    class BatterySmartPartialViewModel
    {
        public BatterySmartPartialViewModel()
        {
        }
    }
}
