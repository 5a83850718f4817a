/*
 * Holds four figures that are set from outside, each announcing its change to the bound view, and
 * a Close command that ends the dialog with Ok.
 */
using System.Windows;
using System.Windows.Input;
using WpfTerminal.Command;
using WpfTerminal.Dialogs.DialogService;

namespace WpfTerminal.Dialogs.InfoSendCmd
{
    /// <summary>
    /// The state of the command queue of the connected source, as it was when the dialog opened;
    /// Close closes it.
    /// </summary>
    public sealed class InfoSendCmdViewModel : DialogViewModelBase
    {
        #region Fields

        /// <summary>
        /// The strings start null, so their bound texts stay blank until set; the counts start at
        /// 0.
        /// </summary>
        private string _cmdSending;
        private int _numberRetry;
        private int _cmdInQueque;
        private string _statusCmd;

        #endregion // Fields

        #region Constructor

        public InfoSendCmdViewModel(string dialogCaption, string message) : base(dialogCaption, message)
        {
            // Always executable; when the parameter is a Window, that window's DialogResult is set
            // to true, which closes it.
            CloseCommand = new RelayCommand<object>(p => CloseDialogWithResult(p as Window, DialogResult.Ok), x => true);
        }

        #endregion // Constructor

        #region Properties

        public string CmdSending
        {
            get { return _cmdSending; }
            set { SetPropertyAndNotify(ref _cmdSending, value); }
        }

        public int NumberRetry
        {
            get { return _numberRetry; }
            set { SetPropertyAndNotify(ref _numberRetry, value); }
        }

        /// <summary>
        /// A plain count; nothing in this class refreshes it while the dialog stays open.
        /// </summary>
        public int CmdInQueque
        {
            get { return _cmdInQueque; }
            set { SetPropertyAndNotify(ref _cmdInQueque, value); }
        }

        public string StatusCmd
        {
            get { return _statusCmd; }
            set { SetPropertyAndNotify(ref _statusCmd, value); }
        }

        public ICommand CloseCommand { get; private set; }

        #endregion // Properties
    }
}
