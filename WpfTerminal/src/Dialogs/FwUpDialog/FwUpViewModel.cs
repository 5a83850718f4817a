/*
 * Holds the bindable state for a dialog that shows write and check progress, a bin path, a log
 * text and flags that enable the close and upload actions. Each property setter raises
 * OnPropertyChanged only when its value changes. The Browse and Upload commands only raise
 * BrowseBinClicked and UploadClicked for subscribers to handle. The Cancel command raises
 * CancelClicked and then closes the window passed as its parameter with a Cancel result. The class
 * itself never updates the counters, the path or the log; callers set them.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using WpfTerminal.Command;
using WpfTerminal.Dialogs.DialogService;

namespace WpfTerminal.Dialogs.FwUpDialog
{
    public sealed class FwUpViewModel : DialogViewModelBase, IDisposable
    {
        

        #region Properties

        /// <summary>
        /// This value and the two counters after it are set only by callers; the class keeps no
        /// rule that ties progress, done and remaining together.
        /// </summary>
        private int _progressWrite = 0;
        public int ProgressWrite
        {
            get => _progressWrite;
            set
            {
                if(_progressWrite != value)
                {
                    _progressWrite = value;
                    OnPropertyChanged("ProgressWrite");
                }
            }
        }

        private int _writeDone = 0;
        public int WriteDone
        {
            get => _writeDone;
            set
            {
                if(_writeDone != value)
                {
                    _writeDone = value;
                    OnPropertyChanged("WriteDone");
                }
            }
        }

        private int _writeRemain = 0;
        public int WriteRemain
        {
            get => _writeRemain;
            set
            {
                if (_writeRemain != value)
                {
                    _writeRemain = value;
                    OnPropertyChanged("WriteRemain");
                }
            }
        }

        /// <summary>
        /// The check counters follow the same pattern as the write counters, and nothing here keeps
        /// them in step with each other.
        /// </summary>
        private int _progressCheck = 0;
        public int ProgressCheck
        {
            get => _progressCheck;
            set
            {
                if (_progressCheck != value)
                {
                    _progressCheck = value;
                    OnPropertyChanged("ProgressCheck");
                }
            }
        }

        private int _checkDone = 0;
        public int CheckDone
        {
            get => _checkDone;
            set
            {
                if (_checkDone != value)
                {
                    _checkDone = value;
                    OnPropertyChanged("CheckDone");
                }
            }
        }

        private int _checkRemain = 0;
        public int CheckRemain
        {
            get => _checkRemain;
            set
            {
                if (_checkRemain != value)
                {
                    _checkRemain = value;
                    OnPropertyChanged("CheckRemain");
                }
            }
        }


        #endregion

        #region Commad

        /// <summary>
        /// The command backing fields are assigned directly in Initialize, so building the object
        /// raises no change notification for them.
        /// </summary>
        private ICommand _cancelCommand;
        public ICommand CancelCommand
        {
            get => _cancelCommand;
            set => SetPropertyAndNotify(ref _cancelCommand, value, () => CancelCommand);
        }

        private ICommand _browseButtonCommand;
        public ICommand BrowseButtonCommand
        {
            get => _browseButtonCommand;
            set => SetPropertyAndNotify(ref _browseButtonCommand, value, () => BrowseButtonCommand);
        }

        private ICommand _uploadCommand;
        public ICommand UploadCommand
        {
            get => _uploadCommand;
            set => SetPropertyAndNotify(ref _uploadCommand, value, () => UploadCommand);
        }

        /// <summary>
        /// Browsing only raises BrowseBinClicked; this class never writes BinPath itself.
        /// </summary>
        private void OnBrowseButtonClicked(object parameter)
        {
            BrowseBinClicked(this, EventArgs.Empty);
        }

        private void OnUploadButtonClicked(object parameter)
        {
            UploadClicked(this, EventArgs.Empty);
        }

        /// <summary>
        /// Each event starts with an empty delegate, so raising it with no subscribers does not
        /// throw.
        /// </summary>
        public event EventHandler CancelClicked = delegate { };

        public event EventHandler UploadClicked = delegate { };

        public event EventHandler BrowseBinClicked = delegate { };

        private string _binPath = string.Empty;
        public string BinPath
        {
            get => _binPath;
            set
            {
                if (_binPath != value)
                {
                    _binPath = value;
                    OnPropertyChanged("BinPath");
                }
            }
        }

        /// <summary>
        /// LogInfo starts empty and is set only from outside this class.
        /// </summary>
        private string _logInfo = string.Empty;
        public string LogInfo
        {
            get => _logInfo;
            set
            {
                if (_logInfo != value)
                {
                    _logInfo = value;
                    OnPropertyChanged("LogInfo");
                }
            }
        }

        /// <summary>
        /// EnableClose and EnableUpload both start true, and nothing in this class changes them.
        /// </summary>
        private bool _enableClose = true;
        public bool EnableClose
        {
            get => _enableClose;
            set
            {
                if (_enableClose != value)
                {
                    _enableClose = value;
                    OnPropertyChanged("EnableClose");
                }
            }
        }

        private bool _enableUpload = true;
        public bool EnableUpload
        {
            get => _enableUpload;
            set
            {
                if (_enableUpload != value)
                {
                    _enableUpload = value;
                    OnPropertyChanged("EnableUpload");
                }
            }
        }

        /// <summary>
        /// CancelClicked is raised before the window is closed, so its handlers run while the
        /// dialog is still open.
        /// </summary>
        public void OnCancelClicked(object parameter)
        {
            CancelClicked(this, EventArgs.Empty);

            // !!!CAUTION!!!
            // OnCancelClicked is action for designated ICommand Object in constructor.
            // So you should pass commandParameter so as to get the reference to window.
            CloseDialogWithResult(parameter as Window, DialogResult.Cancel);
        }

        #endregion

        private Dispatcher _dispatcher;
        public FwUpViewModel(string dialogCaption, string message)
            : base(dialogCaption, message)
        {
            _dispatcher = Dispatcher.CurrentDispatcher;
            Initialize();
        }


        /// <summary>
        /// All three commands can always execute (x =&gt; true), so callers gate the buttons
        /// through EnableClose and EnableUpload.
        /// </summary>
        private void Initialize()
        {
            // Setup commands
            _cancelCommand = new RelayCommand<object>(
                OnCancelClicked,
                x => true);

            _browseButtonCommand = new RelayCommand<object>(
                OnBrowseButtonClicked,
                x => true);

            _uploadCommand = new RelayCommand<object>(
                OnUploadButtonClicked,
                x => true);
        }

        #region IDisposable implementation
        ~FwUpViewModel() { Dispose(); }

        /// <summary>
        /// The class holds no subscriptions or resources, so this method and the finalizer that
        /// calls it do nothing.
        /// </summary>
        public void Dispose()
        {

        }
        #endregion
    }
}
