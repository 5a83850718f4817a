using System.Windows;
using System.Windows.Input;
using WpfTerminal.Command;
using WpfTerminal.Dialogs.DialogService;
using WpfTerminal.Model.DataModel;

namespace WpfTerminal.Dialogs.SendFileDialog
{
    /// <summary>
    /// Shows the progress of a file being sent to the probe; Close ends the dialog, and with it
    /// the sending.
    /// </summary>
    public sealed class SendFileDialogViewModel : DialogViewModelBase
    {
        #region Fields

        private SendFileDialogData _sendFileData;

        #endregion // Fields

        #region Constructor

        public SendFileDialogViewModel(string dialogCaption, string message) : base(dialogCaption, message)
        {
            CloseCommand = new RelayCommand<object>(p => CloseDialogWithResult(p as Window, DialogResult.Ok), x => true);
        }

        #endregion // Constructor

        #region Properties

        /// <summary>
        /// Replaced as a whole at each step, so every figure bound to it refreshes.
        /// </summary>
        public SendFileDialogData SendFileData
        {
            get { return _sendFileData; }
            set { SetPropertyAndNotify(ref _sendFileData, value); }
        }

        public ICommand CloseCommand { get; private set; }

        #endregion // Properties
    }
}
