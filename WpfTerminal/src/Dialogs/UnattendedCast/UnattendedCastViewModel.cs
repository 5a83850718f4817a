using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using WpfTerminal.Command;
using WpfTerminal.Dialogs.DialogService;
using WpfTerminal.Model;
using WpfTerminal.Model.DataModel;
using WpfTerminal.Utils;
using WpfTerminal.ViewModel;
using WpfTerminal.Constants;

namespace WpfTerminal.Dialogs.UnattendedCast
{
    /// <summary>
    /// View model for the unattended cast dialog. It holds the settings of each cast mode as
    /// bindable properties and raises one event per button, so the owner does the actual probe
    /// programming and autonomy calculations.
    /// </summary>
    public sealed class UnattendedCastViewModel : DialogViewModelBase, IDisposable
    {
        /// <summary>
        /// Indica se l'orario e' espresso in UTC.
        /// </summary>
        private bool _isUtcTime;

        /// <summary>
        /// Only mirrors the UTC choice for binding. OnIsUtcTimeCommand writes TimeKind, not this
        /// flag, so the two are set independently.
        /// </summary>
        public bool IsUtcTime
        {
            get { return _isUtcTime; }
            set
            {
                if (_isUtcTime != value)
                {
                    _isUtcTime = value;
                    OnPropertyChanged(nameof(IsUtcTime));
                }
            }
        }

        /// <summary>
        /// Set by OnIsUtcTimeCommand: Utc when the command parameter is true, Local when it is
        /// false. It keeps its previous value for a null or non-bool parameter.
        /// </summary>
        private DateTimeKind _timeKind;
        public DateTimeKind TimeKind
        {
            get { return _timeKind; }
            set
            {
                if (_timeKind != value)
                {
                    _timeKind = value;
                    OnPropertyChanged(nameof(TimeKind));
                }
            }
        }

        /// <summary>
        /// Imposta la visibilita' del pannello di programmazione del timed.
        /// </summary>
        private bool _timedVisible;

        public bool TimedVisible
        {
            get { return _timedVisible; }
            set
            {
                if (_timedVisible != value)
                {
                    _timedVisible = value;
                    OnPropertyChanged(nameof(TimedVisible));
                }
            }
        }

        /// <summary>
        /// Imposta la visibilita' del pannello di programmazione del linear.
        /// </summary>
        private bool _linearVisible;

        public bool LinearVisible
        {
            get { return _linearVisible; }
            set
            {
                if (_linearVisible != value)
                {
                    _linearVisible = value;
                    OnPropertyChanged(nameof(LinearVisible));
                }
            }
        }

        /// <summary>
        /// Imposta la visibilita' del pannello di programmazione del continuous.
        /// </summary>
        private bool _continuousVisible;

        public bool ContinuousVisible
        {
            get { return _continuousVisible; }
            set
            {
                if (_continuousVisible != value)
                {
                    _continuousVisible = value;
                    OnPropertyChanged(nameof(ContinuousVisible));
                }
            }
        }

        /// <summary>
        /// Imposta la visibilita' del pannello di programmazione del conditional.
        /// </summary>
        private bool _conditionalVisible;

        public bool ConditionalVisible
        {
            get { return _conditionalVisible; }
            set
            {
                if (_conditionalVisible != value)
                {
                    _conditionalVisible = value;
                    OnPropertyChanged(nameof(ConditionalVisible));
                }
            }
        }

        /// <summary>
        /// Imposta la visibilita' del pannello di programmazione esecuzione del burst sampling.
        /// </summary>
        private bool _burstVisible;

        public bool BurstVisible
        {
            get { return _burstVisible; }
            set
            {
                if (_burstVisible != value)
                {
                    _burstVisible = value;
                    OnPropertyChanged(nameof(BurstVisible));
                }
            }
        }

        /// <summary>
        /// Indica se la rosetta e' presente o no
        /// </summary>
        private bool _rosetteIsPresent;

        public bool RosetteIsPresent
        {
            get { return _rosetteIsPresent; }
            set
            {
                if (_rosetteIsPresent != value)
                {
                    _rosetteIsPresent = value;
                    OnPropertyChanged(nameof(RosetteIsPresent));
                }
            }
        }

        /// <summary>
        /// Plain public field, not a property, so it raises no change notification and a WPF
        /// binding to it will not work.
        /// </summary>
        public int MaxSampleRate;

        /// <summary>
        /// Orario di inzio prova.
        /// </summary>        
        private string _timedStartTime = "13:30:00";

        /// <summary>
        /// Times and intervals are kept as "hh:mm:ss" strings and are not parsed or validated here,
        /// so whoever reads them must handle malformed text.
        /// </summary>
        public string TimedStartTime
        {
            get { return _timedStartTime; }
            set
            {
                if (_timedStartTime != value)
                {
                    _timedStartTime = value;
                    OnPropertyChanged(nameof(TimedStartTime));
                }
            }
        }

        /// <summary>
        /// Intervallo di tempo tra ogni acquisizione del timed.
        /// </summary> 
        private string _timedTimeInterval = "00:10:00";

        public string TimedTimeInterval
        {
            get { return _timedTimeInterval; }
            set
            {
                if (_timedTimeInterval != value)
                {
                    _timedTimeInterval = value;
                    OnPropertyChanged(nameof(TimedTimeInterval));
                }
            }
        }

        /// <summary>
        /// Numero di campioni da acquisire per ogni profilo del timed.
        /// </summary>   
        private int _timedNumSamples = Convert.ToInt32(CONSTANTS.DEFAULT_UNATTENDEDCAST_TIMEDNUMSAMPLES, CultureInfo.InvariantCulture);

        /// <summary>
        /// Defaults are parsed from the invariant-culture constants, so they match plain numbers:
        /// 1 sample and 2000 acquisitions.
        /// </summary>
        public int TimedNumSamples
        {
            get { return _timedNumSamples; }
            set
            {
                if (_timedNumSamples != value)
                {
                    _timedNumSamples = value;
                    OnPropertyChanged(nameof(TimedNumSamples));
                }
            }
        }

        /// <summary>
        /// Numero totale di campioni da acquisire per ogni profilo del timed.
        /// </summary> 
        private int _timedNumAcquisitions = Convert.ToInt32(CONSTANTS.DEFAULT_UNATTENDEDCAST_TIMEDNUMACQUISITIONS, CultureInfo.InvariantCulture);

        public int TimedNumAcquisitions
        {
            get { return _timedNumAcquisitions; }
            set
            {
                if (_timedNumAcquisitions != value)
                {
                    _timedNumAcquisitions = value;
                    OnPropertyChanged(nameof(TimedNumAcquisitions));
                }
            }
        }

        /// <summary>
        /// Abilitazione switch off del timed.
        /// </summary> 
        private bool _timedSwitchOff = Convert.ToBoolean(CONSTANTS.DEFAULT_UNATTENDEDCAST_TIMEDSWITCHOFF);

        /// <summary>
        /// Convert.ToBoolean compares the text case-insensitively with "True", so "TRUE" gives
        /// true.
        /// </summary>
        public bool TimedSwitchOff
        {
            get { return _timedSwitchOff; }
            set
            {
                if (_timedSwitchOff != value)
                {
                    _timedSwitchOff = value;
                    OnPropertyChanged(nameof(TimedSwitchOff));
                }
            }
        }

        /// <summary>
        /// Indica se l'utente pilota le bottiglie della rosetta
        /// </summary>
        private bool _enableRosetteTimed;
        public bool EnableRosetteTimed
        {
            get { return _enableRosetteTimed; }
            set
            {
                if (_enableRosetteTimed != value)
                {
                    _enableRosetteTimed = value;
                    OnPropertyChanged(nameof(EnableRosetteTimed));
                }
            }
        }


        /// <summary>
        /// Indica se la modalita' timed ha un orario di avvio o no.
        /// </summary>
        private bool _enableStartTime = true;
        public bool EnableStartTime
        {
            get { return _enableStartTime; }
            set
            {
                if (_enableStartTime != value)
                {
                    _enableStartTime = value;
                    OnPropertyChanged(nameof(EnableStartTime));
                }
            }
        }

        /// <summary>
        /// Setta la charge della batteria.
        /// </summary>
        private string _battCharge = "Not available";

        /// <summary>
        /// The battery and autonomy texts start as "Not available" and are only ever replaced from
        /// outside, typically by handlers of the CalcAutonomy events.
        /// </summary>
        public string BattCharge
        {
            get { return _battCharge; }
            set
            {
                if (_battCharge != value)
                {
                    _battCharge = value;
                    OnPropertyChanged(nameof(BattCharge));
                }
            }
        }

        /// <summary>
        /// Setta la capacita' totale delle batterie.
        /// </summary>
        private string _battCapacity = "Not available";

        public string BattCapacity
        {
            get { return _battCapacity; }
            set
            {
                if (_battCapacity != value)
                {
                    _battCapacity = value;
                    OnPropertyChanged(nameof(BattCapacity));
                }
            }
        }

        /// <summary>
        /// Setta l'autonomia della batteria per la programmazione del timed.
        /// </summary>
        /// <returns>Autonomia timed.</returns>
        private string _battAutonomyTimed = "Not available";

        public string BattAutonomyTimed
        {
            get { return _battAutonomyTimed; }
            set
            {
                if (_battAutonomyTimed != value)
                {
                    _battAutonomyTimed = value;
                    OnPropertyChanged(nameof(BattAutonomyTimed));
                }
            }
        }

        /// <summary>
        /// Setta l'autonomia della batteria per la programmazione del burst.
        /// </summary>
        /// <returns>Autonomia burst.</returns>
        private string _battAutonomyBurst = "Not available";

        public string BattAutonomyBurst
        {
            get { return _battAutonomyBurst; }
            set
            {
                if (_battAutonomyBurst != value)
                {
                    _battAutonomyBurst = value;
                    OnPropertyChanged(nameof(BattAutonomyBurst));
                }
            }
        }

        /// <summary>
        /// Setta l'autonomia della batteria nel caso rosetta e timed siano entrambi on e si
        /// scatti una bottiglia per ognuno.
        /// </summary>
        /// <returns>Autonomia con timed e rosetta.</returns>
        private string _battAutonomyAllON = "Not available";

        /// <summary>
        /// Autonomy when both timed acquisition and rosette are on and one bottle is fired for
        /// each.
        /// </summary>
        public string BattAutonomyAllON
        {
            get { return _battAutonomyAllON; }
            set
            {
                if (_battAutonomyAllON != value)
                {
                    _battAutonomyAllON = value;
                    OnPropertyChanged(nameof(BattAutonomyAllON));
                }
            }
        }

        /// <summary>
        /// Tempo in cui si scatta una bottiglia della rosetta.
        /// </summary> 
        private string _rosetteTimeFactor = "00:10:00";

        public string RosetteTimeFactor
        {
            get { return _rosetteTimeFactor; }
            set
            {
                if (_rosetteTimeFactor != value)
                {
                    _rosetteTimeFactor = value;
                    OnPropertyChanged(nameof(RosetteTimeFactor));
                }
            }
        }

        /// <summary>
        /// Numero totali di bottiglie della rosetta.
        /// </summary>   
        private int _rosetteNumBottles = Convert.ToInt32(CONSTANTS.DEFAULT_UNATTENDEDCAST_ROSETTENUMBOTTLES, CultureInfo.InvariantCulture);

        public int RosetteNumBottles
        {
            get { return _rosetteNumBottles; }
            set
            {
                if (_rosetteNumBottles != value)
                {
                    _rosetteNumBottles = value;
                    OnPropertyChanged(nameof(RosetteNumBottles));
                }
            }
        }

        /// <summary>
        /// Bottiglia che verra' fatta scattare all'avvio del master.
        /// </summary>   
        private int _rosetteBottleFire = Convert.ToInt32(CONSTANTS.DEFAULT_UNATTENDEDCAST_ROSETTEBOTTLEFIRE, CultureInfo.InvariantCulture);

        /// <summary>
        /// The setter does not check this value against RosetteNumBottles, so any int is accepted
        /// here.
        /// </summary>
        public int RosetteBottleFire
        {
            get { return _rosetteBottleFire; }
            set
            {
                if (_rosetteBottleFire != value)
                {
                    _rosetteBottleFire = value;
                    OnPropertyChanged(nameof(RosetteBottleFire));
                }
            }
        }

        /// <summary>
        /// Profondita' iniziale alla quale i campionatori della rosetta, dovranno 
        /// avvicinarsi alla testa di cattura dallo stesso lato di provenienza.
        /// </summary> 
        private double _rosetteReverseDepth = Convert.ToDouble(CONSTANTS.DEFAULT_UNATTENDEDCAST_ROSETTEREVERSEDEPTH, CultureInfo.InvariantCulture);

        public double RosetteReverseDepth
        {
            get { return _rosetteReverseDepth; }
            set
            {
                if (_rosetteReverseDepth != value)
                {
                    _rosetteReverseDepth = value;
                    OnPropertyChanged(nameof(RosetteReverseDepth));
                }
            }
        }

        /// <summary>
        /// Delta di profondita' dopo il quale dovra' essere presa un'altra bottiglia della rosetta
        /// e avvicinata alla testa di cattura.
        /// </summary>
        private double _rosetteDepthStep = Convert.ToDouble(CONSTANTS.DEFAULT_UNATTENDEDCAST_ROSETTEDEPTHSTEP, CultureInfo.InvariantCulture);

        public double RosetteDepthStep
        {
            get { return _rosetteDepthStep; }
            set
            {
                if (_rosetteDepthStep != value)
                {
                    _rosetteDepthStep = value;
                    OnPropertyChanged(nameof(RosetteDepthStep));
                }
            }
        }

        /// <summary>
        /// Numero di campioni da acquisire per ogni profilo del linear.
        /// </summary>   
        private int _linearNumSamples = Convert.ToInt32(CONSTANTS.DEFAULT_UNATTENDEDCAST_LINEARNUMSAMPLES, CultureInfo.InvariantCulture);

        public int LinearNumSamples
        {
            get { return _linearNumSamples; }
            set
            {
                if (_linearNumSamples != value)
                {
                    _linearNumSamples = value;
                    OnPropertyChanged(nameof(LinearNumSamples));
                }
            }
        }

        /// <summary>
        /// Setta la pressione del linear.
        /// </summary>
        private double _pressureStep = Convert.ToDouble(CONSTANTS.DEFAULT_UNATTENDEDCAST_PRESSURESTEP, CultureInfo.InvariantCulture);

        public double PressureStep
        {
            get { return _pressureStep; }
            set
            {
                if (_pressureStep != value)
                {
                    _pressureStep = value;
                    OnPropertyChanged(nameof(PressureStep));
                }
            }
        }

        /// <summary>
        /// Indica se l'utente pilota le bottiglie della rosetta
        /// </summary>
        private bool _enableRosetteLinear;
        public bool EnableRosetteLinear
        {
            get { return _enableRosetteLinear; }
            set
            {
                if (_enableRosetteLinear != value)
                {
                    _enableRosetteLinear = value;
                    OnPropertyChanged(nameof(EnableRosetteLinear));
                }
            }
        }

        /// <summary>
        /// Tempo di attesa per raccogliere dati da un sensore prima di eseguire il confronto del
        /// valore.
        /// </summary>       
        private double _measureForSec = Convert.ToInt32(CONSTANTS.DEFAULT_UNATTENDEDCAST_MEASURESFORSEC, CultureInfo.InvariantCulture);

        /// <summary>
        /// Although it is a double, the default is parsed as the integer 10 and widened to 10.0
        /// seconds.
        /// </summary>
        public double MeasureForSec
        {
            get { return _measureForSec; }
            set
            {
                if (_measureForSec != value)
                {
                    _measureForSec = value;
                    OnPropertyChanged(nameof(MeasureForSec));
                }
            }
        }

        /// <summary>
        /// Sensore sonda da monitorare.
        /// </summary>      
        private ConditionalCastSensor _sensorSelect = new ConditionalCastSensor(-1, "", "");

        /// <summary>
        /// A null assignment is ignored, so a cleared ComboBox selection keeps the last sensor.
        /// Sensors are compared only by Code, so a different object with the same Code is not
        /// stored and raises no notification.
        /// </summary>
        public ConditionalCastSensor SensorSelect
        {
            get { return _sensorSelect; }
            set
            {
                if (value != null)
                {
                    // The initial placeholder has Code -1, which no probe sensor has.
                    if (_sensorSelect.Code != value.Code)
                    {
                        _sensorSelect = value;
                        OnPropertyChanged(nameof(SensorSelect));
                    }
                }
            }
        }

        /// <summary>
        /// Setta la lista di tutti i sensori della sonda connessa.
        /// </summary>
        public ObservableCollection<ConditionalCastSensor> ListProbeSensors { get; set; }

        /// <summary>
        /// Indica il tempo massimo per eseguire il monitoraggio.
        /// </summary>       
        private string _monitoringTimeout = "00:10:00";

        public string MonitoringTimeout
        {
            get { return _monitoringTimeout; }
            set
            {
                if (_monitoringTimeout != value)
                {
                    _monitoringTimeout = value;
                    OnPropertyChanged(nameof(MonitoringTimeout));
                }
            }
        }

        /// <summary>
        /// Trigger del valore del sensore selezionato per determinare se spegnere o no gli strumenti.
        /// </summary>      
        private double _trigger = Convert.ToDouble(CONSTANTS.DEFAULT_UNATTENDEDCAST_TRIGGER, CultureInfo.InvariantCulture);

        public double Trigger
        {
            get { return _trigger; }
            set
            {
                if (_trigger != value)
                {
                    _trigger = value;
                    OnPropertyChanged(nameof(Trigger));
                }
            }
        }

        /// <summary>
        /// Orario di inzio prova.
        /// </summary>        
        private string _burstStartTime = "13:30:00";

        public string BurstStartTime
        {
            get { return _burstStartTime; }
            set
            {
                if (_burstStartTime != value)
                {
                    _burstStartTime = value;
                    OnPropertyChanged(nameof(BurstStartTime));
                }
            }
        }

        /// <summary>
        /// Intervallo di tempo tra ogni acquisizione del burst sampling.
        /// </summary> 
        private string _burstTimeInterval = "00:10:00";

        public string BurstTimeInterval
        {
            get { return _burstTimeInterval; }
            set
            {
                if (_burstTimeInterval != value)
                {
                    _burstTimeInterval = value;
                    OnPropertyChanged(nameof(BurstTimeInterval));
                }
            }
        }

        /// <summary>
        /// Numero di cicli da eseguire nel burst sampling.
        /// </summary>   
        private int _burstNumCycles = Convert.ToInt32(CONSTANTS.DEFAULT_UNATTENDEDCAST_BURSTNUMCYCLES, CultureInfo.InvariantCulture);

        public int BurstNumCycles
        {
            get { return _burstNumCycles; }
            set
            {
                if (_burstNumCycles != value)
                {
                    _burstNumCycles = value;
                    OnPropertyChanged(nameof(BurstNumCycles));
                }
            }
        }

        /// <summary>
        /// Numero di profili da acquisire prima di switchare le bottiglie della
        /// rosetta nel burst sampling
        /// </summary>   
        private int _burstNumSamples = Convert.ToInt32(CONSTANTS.DEFAULT_UNATTENDEDCAST_BURSTNUMSAMPLES, CultureInfo.InvariantCulture);

        public int BurstNumSamples
        {
            get { return _burstNumSamples; }
            set
            {
                if (_burstNumSamples != value)
                {
                    _burstNumSamples = value;
                    OnPropertyChanged(nameof(BurstNumSamples));
                }
            }
        }

        /// <summary>
        /// Back button command on view.
        /// </summary>
        private ICommand _closeCommand;

        public ICommand CloseCommand
        {
            get { return _closeCommand; }
            set { SetPropertyAndNotify(ref _closeCommand, value); }
        }

        /// <summary>
        /// Command risponsabile del tipo di tempo scelto su UTC o indipendente.
        /// </summary>
        private ICommand _isUtcTimeCommand;

        public ICommand IsUtcTimeCommand
        {
            get { return _isUtcTimeCommand; }
            set { SetPropertyAndNotify(ref _isUtcTimeCommand, value); }
        }

        /// <summary>
        /// Start timed command on view.
        /// </summary>
        private ICommand _timedAcqCommand;
        public ICommand TimedAcqCommand
        {
            get { return _timedAcqCommand; }
            set { SetPropertyAndNotify(ref _timedAcqCommand, value); }
        }

        /// <summary>
        /// Start linear command on view.
        /// </summary>
        private ICommand _linearProfilesCommand;
        public ICommand LinearProfilesCommand
        {
            get { return _linearProfilesCommand; }
            set { SetPropertyAndNotify(ref _linearProfilesCommand, value); }
        }

        /// <summary>
        /// Start continuous command on view.
        /// </summary>
        private ICommand _continuousAcqCommand;
        public ICommand ContinuousAcqCommand
        {
            get { return _continuousAcqCommand; }
            set { SetPropertyAndNotify(ref _continuousAcqCommand, value); }
        }

        /// <summary>
        /// Start conditional command on view.
        /// </summary>
        private ICommand _conditionalAcqCommand;
        public ICommand ConditionalAcqCommand
        {
            get { return _conditionalAcqCommand; }
            set { SetPropertyAndNotify(ref _conditionalAcqCommand, value); }
        }

        /// <summary>
        /// Start burst sampling command on view.
        /// </summary>
        private ICommand _burstSamplingCommand;

        public ICommand BurstSamplingCommand
        {
            get { return _burstSamplingCommand; }
            set { SetPropertyAndNotify(ref _burstSamplingCommand, value); }
        }

        /// <summary>
        /// Start calcola autonomia timed command on view.
        /// </summary>        
        private ICommand _calcAutonomyTimedCommand;

        public ICommand CalcAutonomyTimedCommand
        {
            get { return _calcAutonomyTimedCommand; }
            set { SetPropertyAndNotify(ref _calcAutonomyTimedCommand, value); }
        }

        private ICommand _calcAutonomyBurstCommand;
        public ICommand CalcAutonomyBurstCommand
        {
            get { return _calcAutonomyBurstCommand; }
            set { SetPropertyAndNotify(ref _calcAutonomyBurstCommand, value); }
        }

        /// <summary>
        /// Start calcola autonomia con timed e rosetta command on view.
        /// </summary>        
        private ICommand _calcAutonomyAllONCommand;

        public ICommand CalcAutonomyAllONCommand
        {
            get { return _calcAutonomyAllONCommand; }
            set { SetPropertyAndNotify(ref _calcAutonomyAllONCommand, value); }
        }

        /// <summary>
        /// Close window event handler.
        /// </summary>
        public event EventHandler CloseClicked = (c, d) => { };

        /// <summary>
        /// Start timed event handler.
        /// </summary>
        public event EventHandler TimedAcqClicked = (object c, EventArgs d) => { };

        /// <summary>
        /// Start linear event handler.
        /// </summary>
        public event EventHandler LinearProfilesClicked = (c, d) => { };

        /// <summary>
        /// Start continuous event handler.
        /// </summary>
        public event EventHandler ContinuousAcqClicked = (c, d) => { };

        /// <summary>
        /// Start conditional event handler.
        /// </summary>
        public event EventHandler ConditionalAcqClicked = (c, d) => { };

        /// <summary>
        /// Start burst sampling event handler.
        /// </summary>
        public event EventHandler BurstSamplingClicked = (c, d) => { };

        /// <summary>
        /// Start calcola autonomia timed event handler.
        /// </summary>  
        public event EventHandler CalcAutonomyTimedClicked = (c, d) => { };

        /// <summary>
        /// Start calcola autonomia burst sampling event handler.
        /// </summary>  
        public event EventHandler CalcAutonomyBurstClicked = (c, d) => { };

        /// <summary>
        /// Start calcola autonomia con timed e rosetta event handler.
        /// </summary>  
        public event EventHandler CalcAutonomyAllONClicked = (c, d) => { };

        private readonly Dispatcher _dispatcher;
        
        /// <summary>
        /// Constructor of <see cref="UnattendedCastViewModel"/>
        /// </summary>
        /// <param name="dialogCaption">Setta il titolo della finestra di dialogo.</param>
        /// <param name="message">Messaggio della finestra di dialogo.</param>
        public UnattendedCastViewModel(string dialogCaption, string message) : base(dialogCaption, message)
        {            
            // Captures the dispatcher of the creating thread, normally the UI thread, for later
            // marshalling.
            _dispatcher = Dispatcher.CurrentDispatcher;
            Initialize();
        }

        /// <summary>
        /// The finalizer calls Dispose, which currently does nothing, so finalization has no effect
        /// on cleanup.
        /// </summary>
        ~UnattendedCastViewModel()
        {
            Dispose();
        }

        /// <summary>
        /// Dispose this <see cref="UnattendedCastViewModel"/>
        /// </summary>
        public void Dispose()
        {
        }

        /// <summary>
        /// Inizializza le componenti del viewmodel.
        /// </summary>
        private void Initialize()
        {
            // Commands are assigned to their backing fields, so no PropertyChanged is raised. That
            // is fine because this runs in the constructor, before any binding exists.
            ListProbeSensors = new ObservableCollection<ConditionalCastSensor>();

            _closeCommand = new RelayCommand<object>(OnCloseClicked, x => true);
            _timedAcqCommand = new RelayCommand<object>(OnTimedAcqClicked, x => true);
            _continuousAcqCommand = new RelayCommand<object>(OnContinuousAcqClicked, x => true);
            _conditionalAcqCommand = new RelayCommand<object>(OnConditionalAcqClicked, x => true);
            _linearProfilesCommand = new RelayCommand<object>(OnLinearProfilesClicked, x => true);
            _burstSamplingCommand = new RelayCommand<object>(OnBurstSamplingClicked, x => true);
            _calcAutonomyTimedCommand = new RelayCommand<object>(OnCalcAutonomyTimedClicked, x => true);
            _calcAutonomyBurstCommand = new RelayCommand<object>(OnCalcAutonomyBurstClicked, x => true);
            _calcAutonomyAllONCommand = new RelayCommand<object>(OnCalcAutonomyAllONClicked, x => true);
            _isUtcTimeCommand = new RelayCommand<object>(OnIsUtcTimeCommand, x => true);
        }

        /// <summary>
        /// Converte il tipo di dato.
        /// </summary>
        /// <param name="parameter">Parametro</param>
        private void OnIsUtcTimeCommand(object parameter)
        {
            if (parameter != null)
            {
                if (parameter is bool value)
                {
                    TimeKind = value ? DateTimeKind.Utc : DateTimeKind.Local;
                }
            }
        }

        /// <summary>
        /// Close the userControl without any command.
        /// </summary>
        /// <param name="parameter">Parametro di chiusura della view.</param>
        private void OnCloseClicked(object parameter)
        {
            // Subscribers run before the dialog closes, so they can still read the current
            // settings.
            CloseClicked(this, EventArgs.Empty);

            // The Close button also reports Ok. A parameter that is not a Window is passed on as
            // null.
            CloseDialogWithResult(parameter as Window, DialogResult.Ok);
        }

        /// <summary>
        /// Start timed command click.
        /// </summary>
        /// <param name="parameter">Parametro di chiusura della view.</param>        
        private void OnTimedAcqClicked(object parameter)
        {
            // Subscribers are expected to program the probe synchronously and set
            // MainViewModel.ProgramUnattendedOK. If it is false, the dialog stays open so the user
            // can correct the settings. The same pattern applies to the other start commands
            // below.
            TimedAcqClicked(this, EventArgs.Empty);

            // The static flag is read only after the event returns. A value left over from an
            // earlier attempt would close the dialog if no subscriber resets it.
            if (MainViewModel.ProgramUnattendedOK)
            {
                CloseDialogWithResult(parameter as Window, DialogResult.Ok);                
            }
        }

        /// <summary>
        /// Start continuous command click.
        /// </summary>
        /// <param name="parameter">Parametro di chiusura della view.</param>        
        private void OnContinuousAcqClicked(object parameter)
        {
            ContinuousAcqClicked(this, EventArgs.Empty);

            if (MainViewModel.ProgramUnattendedOK)
            {
                CloseDialogWithResult(parameter as Window, DialogResult.Ok);
            }
        }

        /// <summary>
        /// Start conditional command click.
        /// </summary>
        /// <param name="parameter">Parametro di chiusura della view.</param>        
        private void OnConditionalAcqClicked(object parameter)
        {
            ConditionalAcqClicked(this, EventArgs.Empty);

            if (MainViewModel.ProgramUnattendedOK)
            {
                CloseDialogWithResult(parameter as Window, DialogResult.Ok);
            }
        }

        /// <summary>
        /// Start linear command click.
        /// </summary>
        /// <param name="parameter">Parametro di chiusura della view.</param>        
        private void OnLinearProfilesClicked(object parameter)
        {
            LinearProfilesClicked(this, EventArgs.Empty);

            if (MainViewModel.ProgramUnattendedOK)
            {
                CloseDialogWithResult(parameter as Window, DialogResult.Ok);
            }
        }

        /// <summary>
        /// Start burst sampling command click.
        /// </summary>
        /// <param name="parameter">Parametro di chiusura della view.</param>        
        private void OnBurstSamplingClicked(object parameter)
        {
            BurstSamplingClicked(this, EventArgs.Empty);

            if (MainViewModel.ProgramUnattendedOK)
            {
                CloseDialogWithResult(parameter as Window, DialogResult.Ok);
            }
        }

        /// <summary>
        /// Start calcola autonomia timed command click.
        /// </summary>
        /// <param name="parameter">Parametro di chiusura della view.</param>        
        private void OnCalcAutonomyTimedClicked(object parameter)
        {
            // Autonomy commands only raise the event and never close the dialog, so the results
            // can be shown in place.
            CalcAutonomyTimedClicked(this, EventArgs.Empty);
        }

        /// <summary>
        /// Start calcola autonomia burst sampling command click.
        /// </summary>
        /// <param name="parameter">Parametro di chiusura della view.</param>        
        private void OnCalcAutonomyBurstClicked(object parameter)
        {
            CalcAutonomyBurstClicked(this, EventArgs.Empty);
        }

        /// <summary>
        /// Start calcola autonomia timed e rosetta command click.
        /// </summary>
        /// <param name="parameter">Parametro di chiusura della view.</param>        
        private void OnCalcAutonomyAllONClicked(object parameter)
        {
            CalcAutonomyAllONClicked(this, EventArgs.Empty);
        }
    }
}
