/*
 * Backs the SVP profiler dialog. Its commands only raise events for an outside controller, and
 * that controller pushes back cast lists and upload progress through three public setter methods.
 * The Close and Set commands also close the window passed as the command parameter; Set does so
 * only when MainViewModel.ProgramUnattendedOK is true after its subscribers run. Any change to
 * SelectedItems recomputes IsCastSelected and zeroes the upload progress and summary, so refilling
 * the list through SetMemoryCastStatus resets them too. Most properties raise PropertyChanged only
 * on an actual change, while SetButtonClicked and ProbeSensors raise nothing.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using WpfTerminal.Command;
using WpfTerminal.Dialogs.DialogService;
using WpfTerminal.Model.DataSourceModel;
using WpfTerminal.ViewModel;
using WpfTerminal.Constants;

namespace WpfTerminal.Dialogs.SVPProfiler
{
    /// <summary>
    /// Dispose unsubscribes the selection handler, and the finalizer calls Dispose as well.
    /// </summary>
    public sealed class SVPProfilerViewModel : DialogViewModelBase, IDisposable
    {
        #region IO and Events handling
        /// <summary>
        /// Each event starts with an empty delegate, so raising it never needs a null check, even
        /// with no subscribers.
        /// </summary>
        public event EventHandler UploadClicked = delegate { };
        public event EventHandler StopClicked = delegate { };
        public event EventHandler CloseClicked = delegate { };
        public event EventHandler SetClicked = delegate { };
        public event EventHandler CalcBatClicked = delegate { };

        /// <summary>
        /// Command setters notify through SetPropertyAndNotify, but Initialize assigns these
        /// backing fields directly, before any binding exists.
        /// </summary>
        private ICommand _browseButtonCommand;
        public ICommand BrowseButtonCommand
        {
            get { return _browseButtonCommand; }
            set { SetPropertyAndNotify(ref _browseButtonCommand, value, "BrowseButtonCommand"); }
        }

        private ICommand _uploadCommand;
        public ICommand UploadCommand
        {
            get { return _uploadCommand; }
            set { SetPropertyAndNotify(ref _uploadCommand, value, "UploadCommand"); }
        }

        private ICommand _stopCommand;
        public ICommand StopCommand
        {
            get { return _stopCommand; }
            set { SetPropertyAndNotify(ref _stopCommand, value, "StopCommand"); }
        }

        private ICommand _closeCommand;
        public ICommand CloseCommand
        {
            get { return _closeCommand; }
            set { SetPropertyAndNotify(ref _closeCommand, value, "CloseCommand"); }
        }

        private ICommand _setCommand;
        public ICommand SetCommand
        {
            get { return _setCommand; }
            set { SetPropertyAndNotify(ref _setCommand, value, "SetCommand"); }
        }

        private ICommand _calcBatCommand;
        public ICommand CalcBatCommand
        {
            get { return _calcBatCommand; }
            set { SetPropertyAndNotify(ref _calcBatCommand, value, "CalcBatCommand"); }
        }

        private Dispatcher _dispatcher;

        /// <summary>
        /// Runs once from the constructor. Every command's can-execute predicate returns true, so
        /// the commands never report themselves unavailable. The collections are created here and
        /// the selection handler is hooked; Dispose later undoes that hook.
        /// </summary>
        private void Initialize()
        {
            _browseButtonCommand = new RelayCommand<object>(OnBrowseButtonClicked, x => true);
            _uploadCommand = new RelayCommand<object>(OnUploadButtonClicked, x => true);
            _stopCommand = new RelayCommand<object>(OnStopButtonClicked, x => true);
            _closeCommand = new RelayCommand<object>(OnCloseButtonClicked, x => true);
            _setCommand = new RelayCommand<object>(OnSetButtonClicked, x => true);
            _calcBatCommand = new RelayCommand<object>(OnCalcBatButtonClicked, x => true);

            DeviceMemoryCastStatusList = new ObservableCollection<DeviceCastStatusData>();
            SelectedItems = new ObservableCollection<DeviceCastStatusData>();
            SelectedItems.CollectionChanged += SelectedItems_CollectionChanged;
        }

        private void OnBrowseButtonClicked(object parameter)
        {
        }

        /// <summary>
        /// Forwards the click only. The upload itself is done by whatever subscribes to
        /// UploadClicked.
        /// </summary>
        private void OnUploadButtonClicked(object parameter)
        {
            UploadClicked(this, System.EventArgs.Empty);
        }

        /// <summary>
        /// Forwards only; this method changes no property itself.
        /// </summary>
        private void OnStopButtonClicked(object parameter)
        {
            StopClicked(this, System.EventArgs.Empty);
        }

        /// <summary>
        /// Forwards only. The battery properties below keep their text until a caller assigns new
        /// values.
        /// </summary>
        private void OnCalcBatButtonClicked(object parameter)
        {
            CalcBatClicked(this, System.EventArgs.Empty);
        }

        /// <summary>
        /// Subscribers run synchronously before the window closes. A parameter that is not a Window
        /// reaches CloseDialogWithResult as null.
        /// </summary>
        private void OnCloseButtonClicked(object parameter)
        {
            CloseClicked(this, System.EventArgs.Empty);
            CloseDialogWithResult(parameter as Window, DialogResult.Ok);
        }

        /// <summary>
        /// SetClicked handlers run first, so the flag read afterwards reflects anything they
        /// changed. When the flag is not true, the dialog stays open.
        /// </summary>
        private void OnSetButtonClicked(object parameter)
        {
            SetClicked(this, System.EventArgs.Empty);
            if (MainViewModel.ProgramUnattendedOK == true)
            {
                CloseDialogWithResult(parameter as Window, DialogResult.Ok);
            }
        }

        /// <summary>
        /// This auto-property raises no PropertyChanged when it is reassigned, so the list is
        /// refilled in place by SetMemoryCastStatus.
        /// </summary>
        public ObservableCollection<DeviceCastStatusData> DeviceMemoryCastStatusList { get; set; }

        /// <summary>
        /// The sender is SelectedItems, read as an IList. A non-empty list sets IsCastSelected; an
        /// empty list or a non-list sender clears it. Every add, remove or reset, including the
        /// Clear in SetMemoryCastStatus, then zeroes the dataset counters, re-enables selection,
        /// paints the progress gray and zeroes the summary.
        /// </summary>
        private void SelectedItems_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            System.Collections.IList collection = sender as System.Collections.IList;

            if ((collection != null) && (collection.Count > 0))
            {
                IsCastSelected = true;
            }
            else
            {
                IsCastSelected = false;
            }

            SetUploadingCastData(0, 0, 0, true, Brushes.LightGray);
            SetUploadCastSummary(0, 0, 0);
        }

        /// <summary>
        /// Its CollectionChanged drives IsCastSelected and the progress reset. Assigning a new
        /// collection leaves the handler attached to the old one.
        /// </summary>
        public ObservableCollection<DeviceCastStatusData> SelectedItems { get; set; }

        private bool _isCastSelected;
        /// <summary>
        /// Kept equal to "SelectedItems is non-empty" by the selection handler. The public setter
        /// can still change it directly.
        /// </summary>
        public bool IsCastSelected
        {
            get { return _isCastSelected; }
            set
            {
                if (_isCastSelected != value)
                {
                    _isCastSelected = value;
                    OnPropertyChanged("IsCastSelected");
                }
            }
        }


        /// <summary>
        /// Starts null, unlike CastName, which starts empty.
        /// </summary>
        private string _targetFolder;
        public string TargetFolder
        {
            get { return _targetFolder; }
            set
            {
                if (_targetFolder != value)
                {
                    _targetFolder = value;
                    OnPropertyChanged("TargetFolder");
                }
            }
        }

        private string _castName = string.Empty;
        public string CastName
        {
            get { return _castName; }
            set
            {
                if (_castName != value)
                {
                    _castName = value;
                    OnPropertyChanged("CastName");
                }
            }
        }

        /// <summary>
        /// These three per-cast counters are set together by SetUploadingCastData. Nothing here
        /// checks that uploaded plus remaining equals the total.
        /// </summary>
        private int _castDatasetNumber;
        public int CastDatasetNumber
        {
            get { return _castDatasetNumber; }
            set
            {
                if (_castDatasetNumber != value)
                {
                    _castDatasetNumber = value;
                    OnPropertyChanged("CastDatasetNumber");
                }
            }
        }

        private int _castDatasetRemaining;
        public int CastDatasetRemaining
        {
            get { return _castDatasetRemaining; }
            set
            {
                if (_castDatasetRemaining != value)
                {
                    _castDatasetRemaining = value;
                    OnPropertyChanged("CastDatasetRemaining");
                }
            }
        }

        private int _castDatasetUploaded;
        public int CastDatasetUploaded
        {
            get { return _castDatasetUploaded; }
            set
            {
                if (_castDatasetUploaded != value)
                {
                    _castDatasetUploaded = value;
                    OnPropertyChanged("CastDatasetUploaded");
                }
            }
        }

        /// <summary>
        /// These three summary counters are set together by SetUploadCastSummary and zeroed on
        /// every selection change.
        /// </summary>
        private int _castToUploadNumber;
        public int CastToUploadNumber
        {
            get { return _castToUploadNumber; }
            set
            {
                if (_castToUploadNumber != value)
                {
                    _castToUploadNumber = value;
                    OnPropertyChanged("CastToUploadNumber");
                }
            }
        }

        private int _uploadedCastNumber;
        public int UploadedCastNumber
        {
            get { return _uploadedCastNumber; }
            set
            {
                if (_uploadedCastNumber != value)
                {
                    _uploadedCastNumber = value;
                    OnPropertyChanged("UploadedCastNumber");
                }
            }
        }


        private int _failedCastNumber;
        public int FailedCastNumber
        {
            get { return _failedCastNumber; }
            set
            {
                if (_failedCastNumber != value)
                {
                    _failedCastNumber = value;
                    OnPropertyChanged("FailedCastNumber");
                }
            }
        }

        /// <summary>
        /// Starts true, and the selection handler sets it back to true on every selection change.
        /// </summary>
        private bool _selectionIsEnabled = true;
        public bool SelectionIsEnabled
        {
            get { return _selectionIsEnabled; }
            set
            {
                if (_selectionIsEnabled != value)
                {
                    _selectionIsEnabled = value;
                    OnPropertyChanged("SelectionIsEnabled");
                }
            }
        }

        /// <summary>
        /// Pressure defaults are converted from CONSTANTS when the object is built; the view's
        /// LostFocus handlers reformat the text later.
        /// </summary>
        private double _pressureStart = System.Convert.ToDouble(CONSTANTS.DEFAULT_SVPPROFILING_PRESSURESTART);
        public double PressureStart
        {
            get { return _pressureStart; }
            set
            {
                if (_pressureStart != value)
                {
                    _pressureStart = value;
                    OnPropertyChanged("PressureStart");
                }
            }
        }

        private double _pressureStop = System.Convert.ToDouble(CONSTANTS.DEFAULT_SVPPROFILING_PRESSURESTOP);
        public double PressureStop
        {
            get { return _pressureStop; }
            set
            {
                if (_pressureStop != value)
                {
                    _pressureStop = value;
                    OnPropertyChanged("PressureStop");
                }
            }
        }

        private double _pressureStep = System.Convert.ToDouble(CONSTANTS.DEFAULT_SVPPROFILING_PRESSURESTEP);
        public double PressureStep
        {
            get { return _pressureStep; }
            set
            {
                if (_pressureStep != value)
                {
                    _pressureStep = value;
                    OnPropertyChanged("PressureStep");
                }
            }
        }

        /// <summary>
        /// Direction and format flags are independent booleans; nothing here stops both, or
        /// neither, from being set.
        /// </summary>
        private bool _upwardProfiling = System.Convert.ToBoolean(CONSTANTS.DEFAULT_SVPPROFILING_UPWARD);
        public bool UpwardProfiling
        {
            get { return _upwardProfiling; }
            set
            {
                if (_upwardProfiling != value)
                {
                    _upwardProfiling = value;
                    OnPropertyChanged("UpwardProfiling");
                }
            }
        }

        private bool _downwardProfiling = System.Convert.ToBoolean(CONSTANTS.DEFAULT_SVPPROFILING_DOWNWARD);
        public bool DownwardProfiling
        {
            get { return _downwardProfiling; }
            set
            {
                if (_downwardProfiling != value)
                {
                    _downwardProfiling = value;
                    OnPropertyChanged("DownwardProfiling");
                }
            }
        }

        private bool _svpFormat = System.Convert.ToBoolean(CONSTANTS.DEFAULT_SVPPROFILING_SVPFORMAT);
        public bool SVPFormat
        {
            get { return _svpFormat; }
            set
            {
                if (_svpFormat != value)
                {
                    _svpFormat = value;
                    OnPropertyChanged("SVPFormat");
                }
            }
        }

        private bool _asvpFormat = System.Convert.ToBoolean(CONSTANTS.DEFAULT_SVPPROFILING_ASVPFORMAT);
        public bool AsvpFormat
        {
            get { return _asvpFormat; }
            set
            {
                if (_asvpFormat != value)
                {
                    _asvpFormat = value;
                    OnPropertyChanged("AsvpFormat");
                }
            }
        }

        /// <summary>
        /// Coordinates and radius are kept as raw strings; nothing in this class parses or
        /// range-checks them.
        /// </summary>
        private string _latitude = "45.548518";
        public string Latitude
        {
            get { return _latitude; }
            set
            {
                if (_latitude != value)
                {
                    _latitude = value;
                    OnPropertyChanged("Latitude");
                }
            }
        }

        private string _longitude = "9.284633";
        public string Longitude
        {
            get { return _longitude; }
            set
            {
                if (_longitude != value)
                {
                    _longitude = value;
                    OnPropertyChanged("Longitude");
                }
            }
        }

        private string _radii = "1";
        public string Radii
        {
            get { return _radii; }
            set
            {
                if (_radii != value)
                {
                    _radii = value;
                    OnPropertyChanged("Radii");
                }
            }
        }

        /// <summary>
        /// Shows "Not available" until a caller assigns a battery figure, and the same holds for
        /// capacity and autonomy.
        /// </summary>
        private string _battCharge = "Not available";
        public string BattCharge
        {
            get { return _battCharge; }
            set
            {
                if (_battCharge != value)
                {
                    _battCharge = value;
                    OnPropertyChanged("BattCharge");
                }
            }
        }

        private string _battCapacity = "Not available";
        public string BattCapacity
        {
            get { return _battCapacity; }
            set
            {
                if (_battCapacity != value)
                {
                    _battCapacity = value;
                    OnPropertyChanged("BattCapacity");
                }
            }
        }

        private string _battAutonomy = "Not available";
        public string BattAutonomy
        {
            get { return _battAutonomy; }
            set
            {
                if (_battAutonomy != value)
                {
                    _battAutonomy = value;
                    OnPropertyChanged("BattAutonomy");
                }
            }
        }

        /// <summary>
        /// Stop starts enabled and Close starts disabled. Nothing in this class changes either
        /// flag, so only callers toggle them.
        /// </summary>
        private bool _stopBtnIsEnabled = true;
        public bool StopBtnIsEnabled
        {
            get { return _stopBtnIsEnabled; }
            set
            {
                if (_stopBtnIsEnabled != value)
                {
                    _stopBtnIsEnabled = value;
                    OnPropertyChanged("StopBtnIsEnabled");
                }
            }
        }

        private bool _closeBtnIsEnabled;
        public bool CloseBtnIsEnabled
        {
            get { return _closeBtnIsEnabled; }
            set
            {
                if (_closeBtnIsEnabled != value)
                {
                    _closeBtnIsEnabled = value;
                    OnPropertyChanged("CloseBtnIsEnabled");
                }
            }
        }

        /// <summary>
        /// Compared by reference, so assigning a different Brush instance of the same colour still
        /// notifies.
        /// </summary>
        private Brush _uploadingProgressBrush = Brushes.LightGray;
        public Brush UploadingProgressBrush
        {
            get { return _uploadingProgressBrush; }
            set
            {
                if (_uploadingProgressBrush != value)
                {
                    _uploadingProgressBrush = value;
                    OnPropertyChanged("UploadingProgressBrush");
                }
            }
        }

        /// <summary>
        /// Unlike most properties, this setter raises no PropertyChanged, so it serves callers as a
        /// plain stored flag.
        /// </summary>
        private bool _setButtonClicked = false;
        public bool SetButtonClicked
        {
            get { return _setButtonClicked; }
            set
            {
                if (_setButtonClicked != value)
                {
                    _setButtonClicked = value;
                }
            }
        }

        /// <summary>
        /// Also silent on change. The list reference is stored as given, so later edits to that
        /// list show through.
        /// </summary>
        private List<string> _probeSensors;
        public List<string> ProbeSensors
        {
            get { return _probeSensors; }
            set
            {
                if (_probeSensors != value)
                {
                    _probeSensors = value;
                }
            }
        }

        /// <summary>
        /// Captures Dispatcher.CurrentDispatcher, the dispatcher of the thread that creates the
        /// view model, before building the commands and collections.
        /// </summary>
        public SVPProfilerViewModel(string dialogCaption, string message) : base(dialogCaption, message)
        {
            _dispatcher = Dispatcher.CurrentDispatcher;

            Initialize();
        }

        /// <summary>
        /// Lets the unsubscribe also happen when the object is collected without an explicit
        /// Dispose call.
        /// </summary>
        ~SVPProfilerViewModel()
        {
            Dispose();
        }

        /// <summary>
        /// Removing a handler that is not attached does nothing, so a second call, for example from
        /// the finalizer, has no effect.
        /// </summary>
        public void Dispose()
        {
            SelectedItems.CollectionChanged -= SelectedItems_CollectionChanged;
        }

        /// <summary>
        /// Clearing the selection first resets the upload figures through the selection handler.
        /// The given list replaces the entries already shown. A null list throws only after the
        /// selection and the entries are already cleared.
        /// </summary>
        public void SetMemoryCastStatus(List<DeviceCastStatusData> castStatusList)
        {
            SelectedItems.Clear();
            DeviceMemoryCastStatusList.Clear();
            // Items are added one at a time, so each one raises its own Add notification on the
            // shown list.
            foreach (var item in castStatusList)
            {
                DeviceMemoryCastStatusList.Add(item);
            }
        }

        /// <summary>
        /// Each counter notifies only if it changed. Passing all zeros, as the selection handler
        /// does, clears the summary.
        /// </summary>
        public void SetUploadCastSummary(int castToUploadNumber, int uploadedCastNumber, int failedCastNumber)
        {
            CastToUploadNumber = castToUploadNumber;
            UploadedCastNumber = uploadedCastNumber;
            FailedCastNumber = failedCastNumber;
        }

        /// <summary>
        /// Sets the per-cast progress in one call. For example, (10, 4, 6, false, Brushes.Green)
        /// stores 10, 4 and 6 and turns SelectionIsEnabled off. The selection handler instead
        /// passes zeros, true and LightGray.
        /// </summary>
        public void SetUploadingCastData(int castDatasetNumber, int castDatasetUploaded, int castDatasetRemaining, bool selectionIsEnabled, Brush uploadingProgressBrush)
        {
            CastDatasetNumber = castDatasetNumber;
            CastDatasetUploaded = castDatasetUploaded;
            CastDatasetRemaining = castDatasetRemaining;
            SelectionIsEnabled = selectionIsEnabled;
            UploadingProgressBrush = uploadingProgressBrush;
        }
        #endregion
    }
}
