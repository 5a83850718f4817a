/*
 * Holds a log file name and an append flag for a dialog, and turns three bound commands into
 * actions. The browse command opens a save-file dialog and stores the chosen path. The OK and
 * cancel commands raise their own event, then close the window passed as the command parameter
 * with an Ok or Cancel result. Property setters raise PropertyChanged only when the value really
 * changes. Dispose has an empty body, and the finalizer calls it.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using WpfTerminal.Command;
using WpfTerminal.Dialogs.DialogService;
using WpfTerminal.Properties;

namespace WpfTerminal.Dialogs.CaptureToLog
{
   public sealed class CaptureToLogViewModel : DialogViewModelBase, IDisposable
   {
      #region Fields
      /// <summary>
      /// The command fields are assigned directly in Initialize, bypassing the setters, so
      /// construction raises no change notifications.
      /// </summary>
      private ICommand _browseCommand;
      private ICommand _okCommand;
      private ICommand _cancelCommand;
      private Dispatcher _dispatcher;
      /// <summary>
      /// Kept as the file name until Browse returns a confirmed, non-empty path.
      /// </summary>
      private string _captureToLogFilename = "CaptureLogFile.txt";
      private bool _appendToLogFile = false;
      #endregion

      #region Properties
      public ICommand BrowseCommand { get { return _browseCommand; } set { this.SetPropertyAndNotify(ref _browseCommand, value, nameof(BrowseCommand)); } }
      public ICommand OKCommand { get { return _okCommand; } set { this.SetPropertyAndNotify(ref _okCommand, value, nameof(OKCommand)); } }
      public ICommand CancelCommand { get { return _cancelCommand; } set { this.SetPropertyAndNotify(ref _cancelCommand, value, nameof(CancelCommand)); } }

      private void OnBrowseClicked(object param)
      {
         // Any exception from creating or showing the save dialog is caught and ignored, so the
         // current file name stays as it was.
         try
         {
            Microsoft.Win32.SaveFileDialog saveFileDialog = new Microsoft.Win32.SaveFileDialog();
            saveFileDialog.FileName = "CaptureToLog";
            saveFileDialog.DefaultExt = ".txt";
            saveFileDialog.Filter = "Capture To Log Files (.txt)|*.txt";

            // ShowDialog returns a nullable bool. Only true counts as a confirmed choice; false or
            // null leaves the name unchanged.
            bool? result = saveFileDialog.ShowDialog();
            if (result == true)
            {
               string filename = saveFileDialog.FileName;
               // Assigning through the property rather than the field raises PropertyChanged, so
               // the bound text updates.
               if (!string.IsNullOrEmpty(filename)) { this.CaptureToLogFilename = filename; }

            }
         }
         catch (Exception)
         {
         }
      }
      private void OnOKClicked(object parameter)
      {
         // Handlers run before the window is closed, while both properties still hold the user's
         // choices.
         OKClicked?.Invoke(this, EventArgs.Empty);
         // A command parameter that is not a Window arrives here as null.
         CloseDialogWithResult(parameter as Window, DialogResult.Ok);
      }
      private void OnCancelClicked(object parameter)
      {
         CancelClicked?.Invoke(this, EventArgs.Empty);
         CloseDialogWithResult(parameter as Window, DialogResult.Cancel);
      }

      public string CaptureToLogFilename
      {
         get { return _captureToLogFilename; }
         set
         {
            if (_captureToLogFilename != value)
            {
               _captureToLogFilename = value;
               OnPropertyChanged(nameof(CaptureToLogFilename));
            }
         }
      }

      public bool AppendToLogFile
      {
         get { return _appendToLogFile; }
         set
         {
            if (_appendToLogFile != value)
            {
               _appendToLogFile = value;
               OnPropertyChanged(nameof(AppendToLogFile));
            }
         }
      }
      #endregion

      #region Events
      /// <summary>
      /// Each event starts with an empty handler, so it is never null even with no subscribers.
      /// </summary>
      public event EventHandler OKClicked = (c, d) => { };
      public event EventHandler CancelClicked = (c, d) => { };
      #endregion

      #region Constructors
      public CaptureToLogViewModel(string dialogCaption, string message) : base(dialogCaption, message)
      {
         this._dispatcher = Dispatcher.CurrentDispatcher;
         Initialize();
      }
      ~CaptureToLogViewModel() { Dispose(); }
      #endregion

      #region Methods
      /// <summary>
      /// Every CanExecute returns true, so the three commands are always enabled.
      /// </summary>
      private void Initialize()
      {
         this._browseCommand = new RelayCommand<object>(OnBrowseClicked, x => true);
         this._okCommand = new RelayCommand<object>(OnOKClicked, x => true);
         this._cancelCommand = new RelayCommand<object>(OnCancelClicked, x => true);
      }

      public void Dispose()
      {
      }
      #endregion
   }
}
