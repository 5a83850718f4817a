using System.Windows;
using System.Windows.Input;
using WpfTerminal.Command;
using WpfTerminal.Dialogs.DialogService;

namespace WpfTerminal.Dialogs.ProbeSetTime
{
    /// <summary>
    /// Chooses whether the probe clock is set to UTC or to local time; Set closes with Ok.
    /// </summary>
    public sealed class ProbeSetTimeViewModel : DialogViewModelBase
    {
        #region Fields

        private bool _isUtcTime;

        #endregion // Fields

        #region Constructor

        public ProbeSetTimeViewModel(string dialogCaption, string message) : base(dialogCaption, message)
        {
            SetCommand = new RelayCommand<object>(p => CloseDialogWithResult(p as Window, DialogResult.Ok), x => true);
        }

        #endregion // Constructor

        #region Properties

        public bool IsUtcTime
        {
            get { return _isUtcTime; }
            set { SetPropertyAndNotify(ref _isUtcTime, value); }
        }

        public ICommand SetCommand { get; private set; }

        #endregion // Properties
    }
}
