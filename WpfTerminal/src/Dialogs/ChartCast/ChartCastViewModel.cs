/*
 * Holds the bindable state for the chart-cast dialog; each property setter raises
 * OnPropertyChanged only when the value really changes. The commands forward button clicks as
 * UploadClicked, StopClicked and CloseClicked events, and the Close command also shuts the window
 * it receives. Callers fill the status list through SetMemoryCastStatus and report progress
 * through SetUploadingCastData. Once SeriesCast holds data, CreateChart builds a new
 * CartesianChart whose X axis counts 30 ms steps. Any change to SelectedItems updates
 * IsCastSelected and resets the progress counters, and AxisOnRangeChanged calls ClearZoom when the
 * X axis moves past the data range that CreateChart recorded.
 */
using LiveCharts;
using LiveCharts.Configurations;
using LiveCharts.Defaults;
using LiveCharts.Geared;
using LiveCharts.Wpf;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using WpfTerminal.Command;
using WpfTerminal.Dialogs.DialogService;
using WpfTerminal.Model.DataSourceModel;

namespace WpfTerminal.Dialogs.ChartCast
{
    public sealed class ChartCastViewModel : DialogViewModelBase, IDisposable
    {
        #region Properties

        private SeriesCollection _seriesCollection = new SeriesCollection();
        public SeriesCollection SeriesCollection
        {
            get => _seriesCollection;
            set
            {
                if (_seriesCollection != value)
                {
                    _seriesCollection = value;
                    OnPropertyChanged("SeriesCollection");
                }
            }
        }

        private string _targetFolder = string.Empty;
        public string TargetFolder
        {
            get => _targetFolder;
            set
            {
                if (_targetFolder != value)
                {
                    _targetFolder = value;
                    OnPropertyChanged("TargetFolder");
                }
            }
        }
        private string _txtFileName = string.Empty;
        public string TxtFileName
        {
            get => _txtFileName;
            set
            {
                if (_txtFileName != value)
                {
                    _txtFileName = value;
                    OnPropertyChanged("TxtFileName");
                }
            }
        }

        /// <summary>
        /// This flag is true while SelectedItems holds at least one entry; it is written only by
        /// SelectedItems_CollectionChanged.
        /// </summary>
        private bool _isCastSelected = false;
        public bool IsCastSelected
        {
            get => _isCastSelected;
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
        /// This counter and the two after it are written together by SetUploadingCastData, and
        /// every change to SelectedItems sets all three back to 0.
        /// </summary>
        private int _castDatasetNumber = 0;
        public int CastDatasetNumber
        {
            get => _castDatasetNumber;
            set
            {
                if (_castDatasetNumber != value)
                {
                    _castDatasetNumber = value;
                    OnPropertyChanged("CastDatasetNumber");
                }
            }
        }

        private int _castDatasetRemaining = 0;
        public int CastDatasetRemaining
        {
            get => _castDatasetRemaining;
            set
            {
                if (_castDatasetRemaining != value)
                {
                    _castDatasetRemaining = value;
                    OnPropertyChanged("CastDatasetRemaining");
                }
            }
        }


        private int _castDatasetUploaded = 0;
        public int CastDatasetUploaded
        {
            get => _castDatasetUploaded;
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
        /// This flag is set back to true on every change to SelectedItems.
        /// </summary>
        private bool _selectionIsEnabled = true;
        public bool SelectionIsEnabled
        {
            get => _selectionIsEnabled;
            set
            {
                if (_selectionIsEnabled != value)
                {
                    _selectionIsEnabled = value;
                    OnPropertyChanged("SelectionIsEnabled");
                }
            }
        }

        private bool _stopBtnIsEnabled;
        public bool StopBtnIsEnabled
        {
            get => _stopBtnIsEnabled;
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
            get => _closeBtnIsEnabled;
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
        /// LightGray is both the starting brush and the brush restored on every change to
        /// SelectedItems.
        /// </summary>
        private Brush _uploadingProgressBrush = Brushes.LightGray;
        public Brush UploadingProgressBrush
        {
            get => _uploadingProgressBrush;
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
        /// CreateChart replaces this with a fresh instance each time it runs; the view reads this
        /// property to print the chart and to set the Y axis title.
        /// </summary>
        private CartesianChart _chart = new CartesianChart();
        public CartesianChart Chart
        {
            get => _chart;
            set
            {
                if (_chart != value)
                {
                    _chart = value;
                    OnPropertyChanged("Chart");
                }
            }
        }

        /// <summary>
        /// CreateChart casts each item to GLineSeries and reads its Values as DateTimePoint, so it
        /// needs at least one series with at least one point, in time order for From and To to be
        /// right.
        /// </summary>
        private SeriesCollection _seriesCast = new SeriesCollection();
        public SeriesCollection SeriesCast
        {
            get => _seriesCast;
            set
            {
                if (_seriesCast != value)
                {
                    _seriesCast = value;
                    OnPropertyChanged("SeriesCast");
                }
            }
        }

        /// <summary>
        /// From and To are measured in 30 ms steps, that is DateTime ticks divided by 300,000, and
        /// they include a 5 second margin on each side of the data.
        /// </summary>
        private double _from;
        public double From
        {
            get { return _from; }
            set
            {
                if (_from != value)
                {
                    _from = value;

                    OnPropertyChanged("From");
                }

            }
        }

        private double _to;
        public double To
        {
            get => _to;
            set
            {
                if (_to != value)
                {
                    _to = value;
                    OnPropertyChanged("To");
                }
            }
        }


        /// <summary>
        /// CreateChart sets this to true, and the view's series list sets it back to false once a
        /// series has been shown.
        /// </summary>
        private bool _tabChartEnabled;
        public bool TabChartEnabled
        {
            get => _tabChartEnabled;
            set
            {
                if (_tabChartEnabled != value)
                {
                    _tabChartEnabled = value;
                    OnPropertyChanged("TabChartEnabled");
                }
            }
        }

        /// <summary>
        /// This formatter turns an X axis value back into a time of day by multiplying it by
        /// 300,000 ticks.
        /// </summary>
        private Func<double, string> _formatter;
        public Func<double, string> Formatter
        {
            get => _formatter;
            set
            {
                if (_formatter != value)
                {
                    _formatter = value;
                    OnPropertyChanged("Formatter");
                }
            }
        }

        /// <summary>
        /// CreateChart sets this to the same rounding formatter it puts on the Y axis.
        /// </summary>
        private Func<double, string> _formatterY;
        public Func<double, string> FormatterY
        {
            get => _formatterY;
            set
            {
                if (_formatterY != value)
                {
                    _formatterY = value;
                    OnPropertyChanged("FormatterY");
                }
            }
        }

        /// <summary>
        /// Filled only by SetMemoryCastStatus, which replaces the entries.
        /// </summary>
        public ObservableCollection<DeviceCastStatusData> DeviceMemoryCastStatusList { get; set; }
        /// <summary>
        /// Every add, remove or clear on this collection runs SelectedItems_CollectionChanged.
        /// </summary>
        public ObservableCollection<DeviceCastStatusData> SelectedItems { get; set; }

        #endregion
        #region Command

        /// <summary>
        /// The command backing fields are assigned directly in Initialize, so no change
        /// notification is raised while the object is being built.
        /// </summary>
        private ICommand _uploadCommand;
        public ICommand UploadCommand
        {
            get => _uploadCommand;
            set => SetPropertyAndNotify(ref _uploadCommand, value, () => UploadCommand);
        }

        private ICommand _stopCommand;
        public ICommand StopCommand
        {
            get => _stopCommand;
            set => SetPropertyAndNotify(ref _stopCommand, value, () => StopCommand);
        }

        private ICommand _closeCommand;
        public ICommand CloseCommand
        {
            get => _closeCommand;
            set => SetPropertyAndNotify(ref _closeCommand, value, () => CloseCommand);
        }

        private ICommand _axis_OnRangeChanged;
        public ICommand Axis_OnRangeChanged
        {
            get => _axis_OnRangeChanged;
            set => SetPropertyAndNotify(ref _axis_OnRangeChanged, value, () => Axis_OnRangeChanged);
        }

        /// <summary>
        /// Each event starts with an empty delegate, so raising it with no subscribers does not
        /// throw.
        /// </summary>
        public event EventHandler UploadClicked = delegate { };

        public event EventHandler StopClicked = delegate { };

        public event EventHandler CloseClicked = delegate { };


        private void OnUploadButtonClicked(object parameter)
        {
            UploadClicked(this, EventArgs.Empty);
        }

        private void OnStopButtonClicked(object parameter)
        {
            StopClicked(this, EventArgs.Empty);
        }
        /// <summary>
        /// CloseClicked is raised before the window is closed, so its handlers run while the dialog
        /// is still open.
        /// </summary>
        private void OnCloseButtonClicked(object parameter)
        {
            CloseClicked(this, EventArgs.Empty);
            // Stop operation and close window with dialog result Ok.

            // !!!CAUTION!!!
            // OnCloseButtonClicked is action for designated ICommand Object in constructor.
            // So you should pass commandParameter so as to get the reference to window.
            CloseDialogWithResult(parameter as System.Windows.Window, DialogResult.Ok);
        }

        /// <summary>
        /// MinValue and MaxValue copy From and To when CreateChart runs; both stay 0 until it is
        /// called.
        /// </summary>
        private double MaxValue;
        private double MinValue;
        /// <summary>
        /// The axis is checked against its recorded bounds: with MinValue 100, moving the axis
        /// minimum to 95 calls ClearZoom, while any range inside [MinValue, MaxValue] is left
        /// unchanged.
        /// </summary>
        private void AxisOnRangeChanged(object parameter)
        {
            //Impide que puedas pintar hacia atras o hacia delante
            if (Chart.AxisX[0].MinValue < MinValue)
            {
                Chart.Series.Chart.ClearZoom();
            }
            if (Chart.AxisX[0].MaxValue > MaxValue)
            {
                Chart.Series.Chart.ClearZoom();
            }
        }

        #endregion


        #region class implementation

        private Dispatcher _dispatcher;
        public ChartCastViewModel(string dialogCaption, string message)
            : base(dialogCaption, message)
        {
            _dispatcher = Dispatcher.CurrentDispatcher;
            Initialize();
        }


        /// <summary>
        /// Every command can always execute (x =&gt; true), and both collections are created here
        /// before the selection handler is attached.
        /// </summary>
        private void Initialize()
        {
            // Setup commands

            _uploadCommand = new RelayCommand<object>(
                OnUploadButtonClicked,
                x => true);

            _stopCommand = new RelayCommand<object>(
                OnStopButtonClicked,
                x => true);

            _closeCommand = new RelayCommand<object>(
                OnCloseButtonClicked,
                x => true);

            _axis_OnRangeChanged = new RelayCommand<object>(
                AxisOnRangeChanged,
                x => true);



            DeviceMemoryCastStatusList = new ObservableCollection<DeviceCastStatusData>();
            SelectedItems = new ObservableCollection<DeviceCastStatusData>();
            // Dispose removes this subscription.
            SelectedItems.CollectionChanged += SelectedItems_CollectionChanged;
        }


        /// <summary>
        /// Any change to the selection, whether an add, a removal or a clear, resets the progress
        /// counters to 0, re-enables selection and restores the gray brush, while IsCastSelected
        /// follows whether the collection is non-empty.
        /// </summary>
        private void SelectedItems_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            var collection = sender as System.Collections.IList;
            if (collection != null && collection.Count > 0)
            {
                IsCastSelected = true;
            }
            else
            {
                IsCastSelected = false;
            }
            SetUploadingCastData(castDatasetNumber: 0,
                castDatasetUploaded: 0,
                castDatasetRemaining: 0,
                selectionIsEnabled: true,
                uploadingProgressBrush: Brushes.LightGray);
        }
        /// <summary>
        /// Clearing the selection first raises the reset above, which disables Upload. Incoming
        /// entries replace whatever the list already holds.
        /// </summary>
        public void SetMemoryCastStatus(List<DeviceCastStatusData> castStatusList)
        {
            SelectedItems.Clear();
            DeviceMemoryCastStatusList.Clear();
            foreach (var item in castStatusList)
            {
                DeviceMemoryCastStatusList.Add(item);
            }
        }

        /// <summary>
        /// The fields are assigned in this order, and each setter raises a change only for a value
        /// that actually differs.
        /// </summary>
        public void SetUploadingCastData(int castDatasetNumber, int castDatasetUploaded, int castDatasetRemaining, bool selectionIsEnabled, Brush uploadingProgressBrush)
        {
            CastDatasetNumber = castDatasetNumber;
            CastDatasetUploaded = castDatasetUploaded;
            CastDatasetRemaining = castDatasetRemaining;
            SelectionIsEnabled = selectionIsEnabled;
            UploadingProgressBrush = uploadingProgressBrush;
        }
        /// <summary>
        /// SeriesCast must hold at least one series with points before this is called, since its
        /// first and last values are read by index.
        /// </summary>
        public void CreateChart()
        {
            Chart = new CartesianChart();
            Func<double, string> YFormatter;
            
            // TimeSpan.FromMilliseconds(30).Ticks is 300,000, and the long division truncates; a
            // first point whose time minus 5 s comes to 3,000,150,000 ticks gives From = 10,000.
            From = (SeriesCast[0].Values[0] as DateTimePoint).DateTime.AddSeconds(-5).Ticks / TimeSpan.FromMilliseconds(30).Ticks;
            To = (SeriesCast[0].Values[SeriesCast[0].Values.Count - 1] as DateTimePoint).DateTime.AddSeconds(5).Ticks / TimeSpan.FromMilliseconds(30).Ticks;
            // These copies are the bounds that AxisOnRangeChanged checks when the axis range
            // changes.
            MaxValue = To;
            MinValue = From;

            // For example, a value of 100 becomes 30,000,000 ticks, which is 3 seconds after
            // DateTime.MinValue, and is shown as "00:00:03.00".
            Formatter = value =>
            {
                return new DateTime((long)(value * TimeSpan.FromMilliseconds(30).Ticks)).ToString("HH:mm:ss.ff");
            };

            // The value is written to text and parsed back under the current culture, then rounded
            // to 4 decimals, so 1.234567 shows as "1.2346".
            YFormatter = value =>
            {
                return Math.Round(double.Parse(value.ToString()), 4).ToString();
            };
            FormatterY = YFormatter;

            Chart.LegendLocation = LegendLocation.None;
            // MinRange is 60,000,000 / 300,000 = 200 steps, so zooming stops at a 6 second window,
            // while MaxRange is the full span from From to To.
            Chart.AxisX.Add(new Axis
            {
                Title = "Date Time",
                LabelFormatter = Formatter,
                Separator = new LiveCharts.Wpf.Separator { Stroke = Brushes.Black, StrokeThickness = 0.3 },
                Foreground = Brushes.Black,
                FontSize = 14,
                MaxValue = To,
                MinValue = From,
                MinRange = TimeSpan.FromSeconds(6).Ticks / TimeSpan.FromMilliseconds(30).Ticks,
                MaxRange = To - From,
                LabelsRotation = 13,
                RangeChangedCommand = Axis_OnRangeChanged
            });
            Chart.AxisY.Add(new Axis
            {
                LabelFormatter = YFormatter,
                Separator = new LiveCharts.Wpf.Separator { Stroke = Brushes.Black, StrokeThickness = 0.3 },
                Foreground = Brushes.Black,
                FontSize = 14,
            });

            // The chart is given the same SeriesCast collection, so the visibility changes the
            // view makes to SeriesCast items show up on this chart.
            Chart.Series = SeriesCast;
            // All series start hidden, and one appears only when it is picked in the view's series
            // list.
            foreach (GLineSeries item in SeriesCast)
            {
                item.Visibility = System.Windows.Visibility.Hidden;
            }

            // Zooming is limited to the X axis, and hovering and animations are turned off.
            Chart.Zoom = ZoomingOptions.X;
            Chart.ZoomingSpeed = 0.95;
            Chart.Hoverable = false;
            Chart.DisableAnimations = true;
            TabChartEnabled = true;
        }
        #endregion

        #region IDisposable implementation
        /// <summary>
        /// The finalizer runs the same Dispose, which only detaches the SelectedItems handler.
        /// </summary>
        ~ChartCastViewModel() { Dispose(); }

        /// <summary>
        /// Dispose only removes the CollectionChanged subscription made in Initialize; the chart
        /// and the collections are left as they are.
        /// </summary>
        public void Dispose()
        {
           
            SelectedItems.CollectionChanged -= SelectedItems_CollectionChanged;
        }
        #endregion
    }


}
