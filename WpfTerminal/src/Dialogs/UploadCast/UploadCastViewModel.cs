/*
 * Holds the state an upload dialog binds to: the casts in device memory, the user's selected
 * subset, per-cast dataset progress counters, a summary of casts to upload, uploaded and failed,
 * and several enable and visibility flags. The Upload, Stop and Close commands only raise events,
 * and Close also closes the window with an Ok result. The owner fills the list with
 * SetMemoryCastStatus and reports progress with SetUploadingCastData and SetUploadCastSummary. Any
 * change to SelectedItems recomputes IsCastSelected and resets both progress and summary to zero.
 * Dispose unhooks that selection handler, and the finalizer calls Dispose.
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
using WpfTerminal.Properties;

namespace WpfTerminal.Dialogs.UploadCast
{
   public sealed class UploadCastViewModel : DialogViewModelBase, IDisposable
   {
      #region Fields
      /// <summary>
      /// The command fields are assigned in Initialize without going through the notifying setters.
      /// </summary>
      private ICommand _browseButtonCommand = null;
      private ICommand _uploadCommand = null;
      private ICommand _stopCommand = null;
      private ICommand _closeCommand = null;
      private Dispatcher _dispatcher = null;
      /// <summary>
      /// The string fields start empty, not null.
      /// </summary>
      private string _targetFolder = string.Empty;
      private string _castName = string.Empty;
      private bool _isCastSelected = false;
      private bool _selectionIsEnabled = true;
      /// <summary>
      /// All counters stay at zero until SetUploadingCastData or SetUploadCastSummary supplies
      /// values, and every selection change sets them back to zero.
      /// </summary>
      private int _castDatasetNumber = 0;
      private int _castDatasetRemaining = 0;
      private int _castDatasetUploaded = 0;
      private int _castToUploadNumber = 0;
      private int _uploadedCastNumber = 0;
      private int _failedCastNumber = 0;
      /// <summary>
      /// No method in this class changes these flags, so only outside callers enable Stop or
      /// disable Close.
      /// </summary>
      private bool _stopBtnIsEnabled = false;
      private bool _closeBtnIsEnabled = true;
      private bool _rAWDataIsEnabled = false;
      private bool _cSVIsEnabled = false;
      private bool _highSpeedIsEnabled = false;
      private bool _highSpeedIsEditable = false;
      private bool _highSpeedIsVisible = false;
      /// <summary>
      /// LightGray is also the brush that every selection change restores.
      /// </summary>
      private Brush _uploadingProgressBrush = Brushes.LightGray;
      #endregion

      #region Properties
      public ICommand BrowseButtonCommand { get { return _browseButtonCommand; } set { this.SetPropertyAndNotify(ref _browseButtonCommand, value, nameof(BrowseButtonCommand)); } }
      public ICommand UploadCommand { get { return _uploadCommand; } set { this.SetPropertyAndNotify(ref _uploadCommand, value, nameof(UploadCommand)); } }
      public ICommand StopCommand { get { return _stopCommand; } set { this.SetPropertyAndNotify(ref _stopCommand, value, nameof(StopCommand)); } }
      public ICommand CloseCommand { get { return _closeCommand; } set { this.SetPropertyAndNotify(ref _closeCommand, value, nameof(CloseCommand)); } }
      /// <summary>
      /// Initialize creates both collections, and the selection handler is attached to the instance
      /// it created. Change their contents rather than assigning new collections, because the plain
      /// setters raise no notification and the handler would stay on the old instance.
      /// </summary>
      public ObservableCollection<DeviceCastStatusData> DeviceMemoryCastStatusList { get; set; }
      public ObservableCollection<DeviceCastStatusData> SelectedItems { get; set; }

      private void OnBrowseButtonClicked(object parameter)
      {

      }
      /// <summary>
      /// Upload and Stop only raise their events; this view model performs no transfer itself.
      /// </summary>
      private void OnUploadButtonClicked(object parameter)
      {
         UploadClicked?.Invoke(this, EventArgs.Empty);
      }
      private void OnStopButtonClicked(object parameter)
      {
         StopClicked?.Invoke(this, EventArgs.Empty);

      }
      private void OnCloseButtonClicked(object parameter)
      {
         CloseClicked?.Invoke(this, EventArgs.Empty);
         // Close always reports Ok, regardless of whether an upload ran.
         CloseDialogWithResult(parameter as Window, DialogResult.Ok);
      }

      /// <summary>
      /// Normally kept in step with SelectedItems by the collection handler, although the public
      /// setter lets callers override it.
      /// </summary>
      public bool IsCastSelected
      {
         get { return _isCastSelected; }
         set
         {
            if (_isCastSelected != value)
            {
               _isCastSelected = value;
               OnPropertyChanged(nameof(IsCastSelected));
            }
         }
      }

      /// <summary>
      /// Each setter from here on compares first and raises PropertyChanged only on a real change.
      /// For example, a reset that writes 0 over 0 notifies nothing.
      /// </summary>
      public string TargetFolder
      {
         get { return _targetFolder; }
         set
         {
            if (_targetFolder != value)
            {
               _targetFolder = value;
               OnPropertyChanged(nameof(TargetFolder));
            }
         }
      }

      public string CastName
      {
         get { return _castName; }
         set
         {
            if (_castName != value)
            {
               _castName = value;
               OnPropertyChanged(nameof(CastName));
            }
         }
      }

      public int CastDatasetNumber
      {
         get { return _castDatasetNumber; }
         set
         {
            if (_castDatasetNumber != value)
            {
               _castDatasetNumber = value;
               OnPropertyChanged(nameof(CastDatasetNumber));
            }
         }
      }

      /// <summary>
      /// Values are stored as given; nothing checks that uploaded plus remaining equals the dataset
      /// number.
      /// </summary>
      public int CastDatasetRemaining
      {
         get { return _castDatasetRemaining; }
         set
         {
            if (_castDatasetRemaining != value)
            {
               _castDatasetRemaining = value;
               OnPropertyChanged(nameof(CastDatasetRemaining));
            }
         }
      }

      public int CastDatasetUploaded
      {
         get { return _castDatasetUploaded; }
         set
         {
            if (_castDatasetUploaded != value)
            {
               _castDatasetUploaded = value;
               OnPropertyChanged(nameof(CastDatasetUploaded));
            }
         }
      }

      public int CastToUploadNumber
      {
         get { return _castToUploadNumber; }
         set
         {
            if (_castToUploadNumber != value)
            {
               _castToUploadNumber = value;
               OnPropertyChanged(nameof(CastToUploadNumber));
            }
         }
      }

      public int UploadedCastNumber
      {
         get { return _uploadedCastNumber; }
         set
         {
            if (_uploadedCastNumber != value)
            {
               _uploadedCastNumber = value;
               OnPropertyChanged(nameof(UploadedCastNumber));
            }
         }
      }

      public int FailedCastNumber
      {
         get { return _failedCastNumber; }
         set
         {
            if (_failedCastNumber != value)
            {
               _failedCastNumber = value;
               OnPropertyChanged(nameof(FailedCastNumber));
            }
         }
      }

      public bool SelectionIsEnabled
      {
         get
         {
            return _selectionIsEnabled;
         }
         set
         {
            if (_selectionIsEnabled != value)
            {
               _selectionIsEnabled = value;
               OnPropertyChanged(nameof(SelectionIsEnabled));
            }
         }
      }

      public bool StopBtnIsEnabled
      {
         get
         {
            return _stopBtnIsEnabled;
         }
         set
         {
            if (_stopBtnIsEnabled != value)
            {
               _stopBtnIsEnabled = value;
               OnPropertyChanged(nameof(StopBtnIsEnabled));
            }
         }
      }

      public bool CloseBtnIsEnabled
      {
         get
         {
            return _closeBtnIsEnabled;
         }
         set
         {
            if (_closeBtnIsEnabled != value)
            {
               _closeBtnIsEnabled = value;
               OnPropertyChanged(nameof(CloseBtnIsEnabled));
            }
         }
      }

      public bool RAWDataIsEnabled
      {
         get
         {
            return _rAWDataIsEnabled;
         }
         set
         {
            if (_rAWDataIsEnabled != value)
            {
               _rAWDataIsEnabled = value;
               OnPropertyChanged(nameof(RAWDataIsEnabled));
            }
         }
      }

      public bool CSVIsEnabled
      {
         get
         {
            return _cSVIsEnabled;
         }
         set
         {
            if (_cSVIsEnabled != value)
            {
               _cSVIsEnabled = value;
               OnPropertyChanged(nameof(CSVIsEnabled));
            }
         }
      }

      public bool HighSpeedIsEnabled
      {
         get
         {
            return _highSpeedIsEnabled;
         }
         set
         {
            if (_highSpeedIsEnabled != value)
            {
               _highSpeedIsEnabled = value;
               OnPropertyChanged(nameof(HighSpeedIsEnabled));
            }
         }
      }

      public bool HighSpeedIsEditable
      {
         get
         {
            return _highSpeedIsEditable;
         }
         set
         {
            if (_highSpeedIsEditable != value)
            {
               _highSpeedIsEditable = value;
               OnPropertyChanged(nameof(HighSpeedIsEditable));
            }
         }
      }

      public bool HighSpeedIsVisible
      {
         get
         {
            return _highSpeedIsVisible;
         }
         set
         {
            if (_highSpeedIsVisible != value)
            {
               _highSpeedIsVisible = value;
               OnPropertyChanged(nameof(HighSpeedIsVisible));
            }
         }
      }

      public Brush UploadingProgressBrush
      {
         get
         {
            return _uploadingProgressBrush;
         }
         set
         {
            // Brush has no equality overload, so this is a reference comparison, and a new brush
            // of the same colour still counts as a change.
            if (_uploadingProgressBrush != value)
            {
               _uploadingProgressBrush = value;
               OnPropertyChanged(nameof(UploadingProgressBrush));
            }
         }
      }
      #endregion

      #region Events
      /// <summary>
      /// Each event starts with an empty handler, so it is never null even with no subscribers.
      /// </summary>
      public event EventHandler UploadClicked = (c, d) => { };
      public event EventHandler StopClicked = (c, d) => { };
      public event EventHandler CloseClicked = (c, d) => { };
      #endregion

      #region Constructors
      public UploadCastViewModel(string dialogCaption, string message) : base(dialogCaption, message)
      {
         // Captures the dispatcher of the thread that constructs the view model.
         this._dispatcher = Dispatcher.CurrentDispatcher;
         Initialize();
      }
      ~UploadCastViewModel() { Dispose(); }
      #endregion

      #region Methods
      /// <summary>
      /// Removing a handler that is not attached is a no-op, so calling Dispose again, including
      /// from the finalizer, is harmless.
      /// </summary>
      public void Dispose()
      {
         SelectedItems.CollectionChanged -= SelectedItems_CollectionChanged;
      }

      private void Initialize()
      {
         _browseButtonCommand = new RelayCommand<object>(OnBrowseButtonClicked, x => true);
         _uploadCommand = new RelayCommand<object>(OnUploadButtonClicked, x => true);
         _stopCommand = new RelayCommand<object>(OnStopButtonClicked, x => true);
         _closeCommand = new RelayCommand<object>(OnCloseButtonClicked, x => true);

         // Both collections exist before the handler is attached, so the first change to
         // SelectedItems is already observed.
         DeviceMemoryCastStatusList = new ObservableCollection<DeviceCastStatusData>();
         SelectedItems = new ObservableCollection<DeviceCastStatusData>();
         SelectedItems.CollectionChanged += SelectedItems_CollectionChanged;
      }
      private void SelectedItems_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
      {
         // The sender is SelectedItems. For example, adding one cast gives Count 1 and true, while
         // Clear leaves Count 0 and false.
         if (sender is System.Collections.IList list && list.Count > 0)
         {
            IsCastSelected = true;
         }
         else
         {
            IsCastSelected = false;
         }

         // Every add, remove or clear zeroes the progress counters and the summary, re-enables
         // selection and restores the gray brush, even in the middle of a running upload.
         SetUploadingCastData(0, 0, 0, true, Brushes.LightGray);
         SetUploadCastSummary(0, 0, 0);
      }
      /// <summary>
      /// Clearing the selection first raises CollectionChanged and resets progress. The given
      /// list replaces the entries already shown. A null list throws only after the selection and
      /// the entries have been cleared.
      /// </summary>
      public void SetMemoryCastStatus(List<DeviceCastStatusData> castStatusList)
      {
         SelectedItems.Clear();
         DeviceMemoryCastStatusList.Clear();

         // Items are added one at a time, so the list raises one Add notification per entry.
         foreach (DeviceCastStatusData status in castStatusList)
         {
            DeviceMemoryCastStatusList.Add(status);
         }
      }
      /// <summary>
      /// The three counts are stored as given, with no range or consistency check, and each one
      /// notifies separately.
      /// </summary>
      public void SetUploadCastSummary(int castToUploadNumber, int uploadedCastNumber, int failedCastNumber)
      {
         CastToUploadNumber = castToUploadNumber;
         UploadedCastNumber = uploadedCastNumber;
         FailedCastNumber = failedCastNumber;
      }
      /// <summary>
      /// The values are applied in parameter order, and each changed property raises its own
      /// notification.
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
