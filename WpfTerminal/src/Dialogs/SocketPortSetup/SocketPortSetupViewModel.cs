/*
 * Holds the socket address and port that the user edits as text. It closes the dialog window
 * passed as the command parameter with Ok or Cancel, and records the choice in UserDialogResult.
 */
using System.Windows;
using System.Windows.Input;
using WpfTerminal.Command;
using WpfTerminal.Dialogs.DialogService;
using WpfTerminal.ViewModel;

namespace WpfTerminal.Dialogs.SocketPortSetup
{
    /// <summary>
    /// The socket address and port as text; OK is enabled only while the port is in range, the
    /// owner stores the settings on OK.
    /// </summary>
    public sealed class SocketPortSetupViewModel : DialogViewModelBase
    {
        #region Fields

        private string _ipAddress;
        private string _ipPort;

        #endregion // Fields

        #region Constructor

        public SocketPortSetupViewModel(string dialogCaption, string message) : base(dialogCaption, message)
        {
            // OK's enabled state comes from MainViewModel's range check on the port text. It is
            // re-evaluated whenever WPF requeries commands, so typing a port updates the button
            // without any explicit notification.
            OKCommand = new RelayCommand<object>(p => CloseDialogWithResult(p as Window, DialogResult.Ok), x => MainViewModel.IsSocketPortInRange(IPPort));
            CancelCommand = new RelayCommand<object>(p => CloseDialogWithResult(p as Window, DialogResult.Cancel), x => true);
        }

        #endregion // Constructor

        #region Properties

        public string IPAddress
        {
            get { return _ipAddress; }
            set { SetPropertyAndNotify(ref _ipAddress, value); }
        }

        public string IPPort
        {
            get { return _ipPort; }
            set { SetPropertyAndNotify(ref _ipPort, value); }
        }

        public ICommand OKCommand { get; private set; }
        public ICommand CancelCommand { get; private set; }

        #endregion // Properties
    }
}
