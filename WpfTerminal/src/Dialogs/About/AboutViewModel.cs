/*
 * The view binds Version and CloseCommand; the caption and message pass through the base class
 * constructor.
 */
using System.Reflection;
using System.Windows;
using System.Windows.Input;
using WpfTerminal.Command;
using WpfTerminal.Dialogs.DialogService;

namespace WpfTerminal.Dialogs.About
{
    /// <summary>
    /// The program's version for the about box; Close closes it.
    /// </summary>
    public sealed class AboutViewModel : DialogViewModelBase
    {
        #region Constructor

        public AboutViewModel(string dialogCaption, string message) : base(dialogCaption, message)
        {
            // Always executable; it records Ok and, when the command parameter is a Window, sets
            // that window's DialogResult to true, which closes it.
            CloseCommand = new RelayCommand<object>(p => CloseDialogWithResult(p as Window, DialogResult.Ok), x => true);
        }

        #endregion // Constructor

        #region Properties

        public string Version
        {
            // Read again on each get from the assembly running this code, in
            // Major.Minor.Build.Revision form.
            get { return Assembly.GetExecutingAssembly().GetName().Version.ToString(); }
        }

        public ICommand CloseCommand { get; private set; }

        #endregion // Properties
    }
}
