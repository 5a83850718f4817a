/*
 * Estimates how long a battery can power a probe. ReadConfig loads batteries, probes and sensors
 * from configuration files. The user then picks a probe, a housing, a battery and extra sensors,
 * and each choice narrows the next list and clears whatever depends on it. Whenever the probe, the
 * battery or the configured sensors change, standby and run values are recomputed from the probe's
 * 12V or 3V figures plus the added sensors, and written into two editable boxes. Calculate_Click
 * reads those boxes, the battery boxes and the acquisition settings and turns them into days and
 * hours of autonomy. All state lives in the window's fields and the controls' text, which every
 * event handler shares.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.IO;
using System.Threading;
using System.Windows.Media.Imaging;
using System.Windows.Controls;

namespace CalriRen
{
    public partial class MainWindow : Window
    {
        //BATTERIES LIST
        List<BatteryModel> BatteriesList = new List<BatteryModel>();

        //PROBE LIST
        List<ProbeModel> ProbesList = new List<ProbeModel>();
        //SELECTED PROBE
        ProbeModel SelectedProbeModel = null;

        //SENSOR LIST
        List<SensorModel> SensorsList = new List<SensorModel>();

        //AVAILABLE HOUSING TYPES
        List<string> HousingsList = new List<string>();

        //SELECTED HOUSING TYPE
        BatteryModel.Housing SelectedHousing = BatteryModel.Housing._0;

        //COMPATIBLE BATTERIES LIST
        List<BatteryModel> CompatibleBatteryList = new List<BatteryModel>();
        //SELECTED BATTERY
        BatteryModel SelectedBatteryModel = null;

        //COMPATIBLE SENSORS LIST
        List<SensorModel> CompatibleSensorList = new List<SensorModel>();
        //SELECTED SENSOR
        SensorModel SelectedSensor = null;

        //CONFIGURED SENSOR LIST
        List<SensorModel> ConfiguredSensorList = new List<SensorModel>();
        /// <summary>
        /// Last item picked in the configured sensor list, which Remove_Click removes; it is set
        /// only by lbSensorAddedList_SelectionChanged and is not cleared anywhere in this class.
        /// </summary>
        SensorModel RemovedSensor = null;

        //SELECTED ACQUISITION TYPE
        AcquisitionTypes SelectedAcquisition = AcquisitionTypes.Continuous;
        //AVAILABLE ACQUISITION TYPE
        List<string> AcquisitionTypeList = new List<string>();

        //SELECTED ACQUISITION TIME INTERVAL
        int SelectedTimeInterval = 10;

        //SELECTED PROBE ON TIME BEFORE SAMPLING
        int SelectedProbeOnTime = 7;

        //SELECTED UVLed ON TIME
        int SelectedUVOnTime = 7;

        //CALCULATED RUN CONSUMPTION
        double CalcRunAh = 0;

        //CALCULATED STANDBY CONSUMPTION
        double CalcStandbyAh = 0;

        //SELECTED TIME UNIT
        TimeUnit SelectedTimeUnit = TimeUnit.mins;
        //AVAILABLE TIME UNIT
        List<string> TimeUnitList = new List<string>();

        /// <summary>
        /// Folder holding the Configuration subfolder that ReadConfig reads; the constructor sets
        /// it once, before ReadConfig runs.
        /// </summary>
        string ApplicationPath = string.Empty;

        //ENGLISH CULTURE INFO
        System.Globalization.CultureInfo ci = new System.Globalization.CultureInfo("en-US");

        public MainWindow()
        {
            // GetCommandLineArgs puts the executable path at index 0, so a user argument starts at
            // index 1; that is why at least two entries are required before args[1] is read.
            string[] args = Environment.GetCommandLineArgs();
            // Without the exact argument, or with any other first argument, the current directory
            // itself is used.
            if (args.Count() >= 2)
            {
                // if launched with the WTerm argument
                if (args[1] == "WTerm")
                    ApplicationPath = Directory.GetCurrentDirectory() + "\\Tools";
                else
                    ApplicationPath = Directory.GetCurrentDirectory();
            }
            else
                ApplicationPath = Directory.GetCurrentDirectory();

            // The controls must exist before ReadConfig, which binds lbProbeList, and before
            // StartDefaultView, which fills the combo boxes and text boxes.
            InitializeComponent();

            // The en-US culture is set before ReadConfig, so the TryParse calls there, and the
            // later parse and ToString calls that pass no culture, use a dot as decimal separator;
            // for example "4.5" parses as 4.5.
            Thread.CurrentThread.CurrentCulture = ci;
            Thread.CurrentThread.CurrentUICulture = ci;

            ReadConfig();

            StartDefaultView();
        }

        /// <summary>
        /// Reads three comma-separated files from the Configuration folder, one record per line,
        /// and fills BatteriesList, ProbesList and SensorsList. A missing file is skipped without
        /// any message. A line with too few fields, or with any field that fails to parse, is
        /// dropped silently.
        /// </summary>
        void ReadConfig()
        {
            // One try covers all three files, so an exception in an earlier file stops the later
            // files from being read.
            try
            {
                //BATTERY LIST------------------------------------------------
                if (File.Exists(ApplicationPath + "\\Configuration\\Battery_List.txt"))
                {
                    // Lines are read as UTF-8. An empty line splits into a single field and so
                    // fails the length check below.
                    string[] file = File.ReadAllLines(ApplicationPath + "\\Configuration\\Battery_List.txt", System.Text.Encoding.UTF8);
                    if (file != null)
                    {
                        foreach (var item in file)
                        {
                            // Split does no quoting, so a comma inside a value shifts every later
                            // field and usually makes the row fail to parse.
                            string[] fields = item.Split(',');
                            // Indexes up to 6 are read, so a row needs all 7 fields; shorter rows
                            // are skipped.
                            if (fields.Length > 6)
                            {
                                float _voltage, _capacity;
                                BatteryModel.Housing min_housing;
                                int _self_discharge;

                                // Fields 1, 2, 5 and 6 must parse as voltage, capacity, housing
                                // enum name and whole-number self discharge; fields 0, 3 and 4 are
                                // passed through as text. This Enum.TryParse overload is
                                // case-sensitive and also accepts a numeric string for the
                                // housing.
                                if (float.TryParse(fields[1], out _voltage)
                                    && float.TryParse(fields[2], out _capacity)
                                    && Enum.TryParse(fields[5], out min_housing)
                                    && int.TryParse(fields[6], out _self_discharge))
                                {
                                    // The capacity field is shown as Ah.
                                    BatteriesList.Add(new BatteryModel(fields[0], fields[3], _voltage, _capacity, fields[4], min_housing, _self_discharge));
                                }
                            }
                        }
                    }
                    else
                    {
                        MessageBox.Show("Empty battery list! Please check the file Battery_List.txt", "Warning", MessageBoxButton.OK, MessageBoxImage.Warning);
                    }

                    //ADD A CUSTOM BATTERY ITEM
                    BatteriesList.Add(new BatteryModel("Custom", "Custom Battery", 4.5f, 14.4f, "OS316Plus/OS320Plus/OS310/OS308/OS316S", BatteryModel.Housing._0, 0));
                }
                //BATTERY LIST------------------------------------------------
                //PROBE LIST--------------------------------------------------
                if (File.Exists(ApplicationPath + "\\Configuration\\Probe_List.txt"))
                {
                    // Probe rows need six fields. Fields 1 to 4 are the standby and run figures
                    // for 12V and then for 3V, and field 5 is the minimum housing enum name; field
                    // 0 is passed through as text.
                    string[] file = File.ReadAllLines(ApplicationPath + "\\Configuration\\Probe_List.txt", System.Text.Encoding.UTF8);
                    if (file != null)
                    {
                        foreach (var item in file)
                        {
                            string[] fields = item.Split(',');
                            // More than five fields means at least six, so index 5 exists; any
                            // extra trailing fields are ignored.
                            if (fields.Length > 5)
                            {
                                float _standbyConsumption12V, _runConsumption12V, _standbyConsumption3V, _runConsumption3V;
                                BatteryModel.Housing min_housing;

                                if (float.TryParse(fields[1], out _standbyConsumption12V)
                                    && float.TryParse(fields[2], out _runConsumption12V)
                                    && float.TryParse(fields[3], out _standbyConsumption3V)
                                    && float.TryParse(fields[4], out _runConsumption3V)
                                    && Enum.TryParse(fields[5], out min_housing))
                                {
                                    // Only rows that parse here become selectable probes. The list
                                    // is bound to lbProbeList right after this loop, so a file
                                    // with no valid row leaves the probe list empty and no other
                                    // control can be filled.
                                    ProbesList.Add(new ProbeModel(fields[0], _standbyConsumption12V, _runConsumption12V, _standbyConsumption3V, _runConsumption3V, min_housing));
                                }
                            }
                        }

                        //ADD ALL PROBES TO LIST
                        lbProbeList.ItemsSource = ProbesList;
                    }
                    else
                    {
                        MessageBox.Show("Empty probe list! Please check the file Probe_List.txt", "Warning", MessageBoxButton.OK, MessageBoxImage.Warning);
                    }

                }
                //PROBE LIST--------------------------------------------------

                //SENSOR LIST-------------------------------------------------
                if (File.Exists(ApplicationPath + "\\Configuration\\Sensor_List.txt"))
                {
                    string[] file = File.ReadAllLines(ApplicationPath + "\\Configuration\\Sensor_List.txt", System.Text.Encoding.UTF8);
                    if (file != null)
                    {
                        foreach (var item in file)
                        {
                            string[] fields = item.Split(',');
                            // Sensor rows need four fields. Field 1 must parse as a float and
                            // field 2 as a SensorPosition name; fields 0 and 3 are passed through
                            // as text.
                            if (fields.Length > 3)
                            {
                                float _consumption;
                                SensorPosition _position;

                                // Sensor fields: model, consumption, position, supported probes.
                                if (float.TryParse(fields[1], out _consumption)
                                    && Enum.TryParse(fields[2], out _position))
                                {
                                    // SensorsList is not shown directly;
                                    // lbProbeList_SelectionChanged filters it for the chosen
                                    // probe.
                                    SensorsList.Add(new SensorModel(fields[0], _position, _consumption, fields[3]));
                                }
                            }
                        }
                    }
                    else
                    {
                        MessageBox.Show("Empty sensor list! Please check the file Sensor_List.txt", "Warning", MessageBoxButton.OK, MessageBoxImage.Warning);
                    }
                }
                //SENSOR LIST-------------------------------------------------
            }
            catch (Exception mex)
            {
                // Shows the exception text. The lists keep whatever was added before the failure,
                // so a partial configuration can remain in use.
                MessageBox.Show(mex.Message, "Exception", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Fills the acquisition type and time unit combo boxes from their enum names and writes
        /// the default interval, warm-up and UV on-time into their boxes.
        /// </summary>
        void StartDefaultView()
        {
            //AVAILABLE ACQUISITION TYPES
            foreach (var n in Enum.GetNames(typeof(AcquisitionTypes)))
            {
                AcquisitionTypeList.Add(n);
            }
            cbAcqType.ItemsSource = AcquisitionTypeList;
            // First would throw if no name matched, but the name searched for comes from the same
            // enum the list was built from, so a match exists.
            cbAcqType.SelectedItem = AcquisitionTypeList.First((x) => { return x == AcquisitionTypes.Continuous.ToString(); });

            //AVAILABLE TIME UNITS
            foreach (var n in Enum.GetNames(typeof(TimeUnit)))
            {
                TimeUnitList.Add(n);
            }
            cbTimeUnit.ItemsSource = TimeUnitList;
            cbTimeUnit.SelectedItem = TimeUnitList.First((x) => { return x == TimeUnit.mins.ToString(); });

            // The defaults 10, 7 and 7 are written through ci so they match the en-US formatting
            // used everywhere else.
            txtIntervalMeas.Text = SelectedTimeInterval.ToString(ci);
            txtProbeOnTime.Text = SelectedProbeOnTime.ToString(ci);
            txtUVOnTime.Text = SelectedUVOnTime.ToString(ci);
        }


        /// <summary>
        /// Picking a probe rebuilds everything that depends on it: the housing options, the
        /// compatible sensors, and the configured list reset to its three default entries. It also
        /// clears the battery selection, the battery boxes and the computed values. No consumption
        /// is computed here, because no battery is selected afterwards.
        /// </summary>
        void lbProbeList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ListBox lb = sender as ListBox;

            if (lb.SelectedItem != null)
            {
                //GET THE SELECTED PROBE
                SelectedProbeModel = lb.SelectedItem as ProbeModel;
                // A null selection is ignored above, so SelectedProbeModel is only replaced when
                // an actual item is picked.
                txtProbeModel.Text = SelectedProbeModel.Model;

                //HOUSING
                List<string> tempHousingList = new List<string>();

                foreach (var n in Enum.GetNames(typeof(BatteryModel.Housing)))
                {
                    // Housing enum names are an underscore followed by digits. Trimming the
                    // underscore and converting gives the number, so _0 becomes 0 and the combo
                    // item "0mm". Convert.ToInt32 throws on a name that isn't all digits after
                    // trimming.
                    int cur_h = Convert.ToInt32(n.Trim(new char[] { '_' }));
                    int sel_h = Convert.ToInt32(SelectedProbeModel.MinHousing.ToString().Trim(new char[] { '_' }));
                    if (cur_h >= sel_h)
                    {
                        string h = n.Trim(new char[] { '_' }) + "mm";
                        tempHousingList.Add(h);
                    }
                }
                // A housing is offered only when its number is at least the number in the probe's
                // MinHousing name.
                cbHousing.ItemsSource = tempHousingList;

                //COMPATIBLE SENSORS
                CompatibleSensorList.Clear();
                foreach (var s in SensorsList)
                {
                    // A sensor counts as compatible when its ProbeSupported text contains the
                    // probe's Model as a substring; no splitting on separators and no exact
                    // matching is done.
                    if (s.ProbeSupported.Contains(SelectedProbeModel.Model))
                    {
                        CompatibleSensorList.Add(s);
                    }
                }
                // Assigning an empty list first and then the real one makes the ListBox drop and
                // reload its items. Assigning the same List instance again would not refresh the
                // view, because List<T> raises no change notifications. Every list box in this
                // window uses the same pattern.
                lbSensorList.ItemsSource = new List<object>();
                lbSensorList.ItemsSource = CompatibleSensorList;

                //CONFIGURED SENSORS
                lbSensorAddedList.ItemsSource = new List<object>();
                ConfiguredSensorList.Clear();
                // Every configuration starts with these three zero-consumption entries. The
                // consumption sums skip these model names and Remove_Click refuses to remove them;
                // they leave the list only through the 0.01% pressure swap in Add_Click.
                ConfiguredSensorList.Add(new SensorModel("Pressure 0.05%", SensorPosition.Internal, 0, "OS316Plus/OS320Plus/OS310/OS308/OS316S"));
                ConfiguredSensorList.Add(new SensorModel("Temperature", SensorPosition.Internal, 0, "OS316Plus/OS320Plus/OS310/OS308/OS316S"));
                ConfiguredSensorList.Add(new SensorModel("Conductivity", SensorPosition.Internal, 0, "OS316Plus/OS320Plus/OS310/OS308/OS316S"));
                lbSensorAddedList.ItemsSource = ConfiguredSensorList;

                //RESET RELATED THINGS
                SelectedSensor = null;
                // Clearing the housing leaves the battery list empty until a housing is chosen
                // again, because cbHousing_SelectionChanged ignores a null selection.
                cbHousing.SelectedItem = null;
                lbBatteryList.ItemsSource = new List<object>();
                txtBattModel.Text = null;
                txtBattAh.Text = null;
                txtBattVdc.Text = null;
                txtSelfDischarge.Text = null;
                txtRunAh.Text = null;
                CalcRunAh = 0;
                CalcStandbyAh = 0;
                txtStandbyAh.Text = null;
                SelectedBatteryModel = null;
                SelectedHousing = BatteryModel.Housing._0;
                //HIDE UVLED ON TIME, THE NEW PROBE HAS NO UV SENSOR YET
                lbUVOnTime.Visibility = System.Windows.Visibility.Hidden;
                lbUVOnTimeUnit.Visibility = System.Windows.Visibility.Hidden;
                txtUVOnTime.Visibility = System.Windows.Visibility.Hidden;
                // Matches the three default entries just added.
                txtSensorCount.Text = "3";
            }
        }

        /// <summary>
        /// Turns the housing text back into the enum, then lists the batteries whose ProbeSupported
        /// text contains the selected probe's Model and whose minimum housing is not above the
        /// chosen one. It clears any previous battery choice before binding the new list.
        /// </summary>
        void cbHousing_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboBox cb = sender as ComboBox;
            if (cb.SelectedItem != null)
            {
                BatteryModel.Housing h;
                // The item text is rebuilt into an enum name: "0mm" with trailing 'm' removed
                // gives "0", and "_0" parses to Housing._0. If parsing fails, h keeps the enum's
                // zero value.
                Enum.TryParse<BatteryModel.Housing>("_" + cb.SelectedItem.ToString().TrimEnd(new char[] { 'm' }), out h);
                SelectedHousing = h;

                if (SelectedProbeModel != null)
                {
                    CompatibleBatteryList.Clear();
                    foreach (var b in BatteriesList)
                    {
                        if (b.ProbeSupported.Contains(SelectedProbeModel.Model))
                        {
                            // This compares the enum's underlying values, whereas the housing list
                            // is filtered by the numbers written in the names. The two give the
                            // same order only while the members are declared from smallest to
                            // largest.
                            if (b.Min_Housing <= SelectedHousing)
                            {
                                CompatibleBatteryList.Add(b);
                            }
                        }
                    }

                    //RESET RELATED THINGS
                    lbBatteryList.ItemsSource = new List<object>();
                    txtBattModel.Text = null;
                    txtBattAh.Text = null;
                    txtBattVdc.Text = null;
                    txtSelfDischarge.Text = null;
                    txtRunAh.Text = null;
                    txtStandbyAh.Text = null;
                    // Clearing the battery does not reset CalcRunAh and CalcStandbyAh; they are
                    // replaced when the next battery is picked.
                    SelectedBatteryModel = null;

                    //FINALY UPDATE THE LIST
                    lbBatteryList.ItemsSource = CompatibleBatteryList;
                }
            }

        }

        /// <summary>
        /// Copies the selected battery's capacity, voltage and self discharge into the boxes and,
        /// when a probe is chosen, recomputes the standby and run values. The probe's 12V figures
        /// are used when the battery voltage is at least 12, and its 3V figures otherwise.
        /// </summary>
        void lbBatteryList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ListBox lb = sender as ListBox;

            if (lb.SelectedItem != null)
            {
                // The as-cast yields null only for non-battery items, and lbBatteryList is only
                // ever given BatteryModel lists or empty lists.
                SelectedBatteryModel = lb.SelectedItem as BatteryModel;
                txtBattModel.Text = SelectedBatteryModel.Model;
                txtBattAh.Text = SelectedBatteryModel.Capacity.ToString(ci);
                txtBattVdc.Text = SelectedBatteryModel.Voltage.ToString(ci);
                txtSelfDischarge.Text = SelectedBatteryModel.SelfDischarge.ToString(ci);

                //I HAVE ALL SO I CAN CALCULATE THE APPROX CONSUMPTION
                if (SelectedProbeModel != null)
                {
                    double runAh = 0;

                    if (SelectedBatteryModel.Voltage >= 12f)
                    {
                        // Standby figures are divided by one million and run figures by one
                        // thousand, so the file's standby figures are taken in a unit a thousand
                        // times smaller. For example, a standby of 40 becomes 0.000040 and a run
                        // of 50 becomes 0.050.
                        CalcStandbyAh = SelectedProbeModel.StandbyConsumption12V / 1000000f;
                        runAh = SelectedProbeModel.RunConsumption12V / 1000f;
                    }
                    else
                    {
                        CalcStandbyAh = SelectedProbeModel.StandbyConsumption3V / 1000000f;
                        runAh = SelectedProbeModel.RunConsumption3V / 1000f;
                    }

                    // Each extra sensor adds its consumption divided by 1000. The amount is taken
                    // as is when the battery is at least 12V and the sensor is external, and
                    // multiplied by 1.5 otherwise. The copper antifouling sensor goes to the
                    // standby total and every other sensor to the run total. For example, a sensor
                    // with consumption 20 adds 0.020 when external on a 12V battery and 0.030 on a
                    // 3V battery. Add_Click and Remove_Click repeat this same calculation, so all
                    // three must change together.
                    foreach (var s in ConfiguredSensorList)
                    {
                        if (s.Model != "Pressure 0.05%" && s.Model != "Temperature" && s.Model != "Conductivity")
                        {
                            //IF THE BATTERY IS MEDIUM OR LARGE THEN ADD LARGER SENSORS TO THE STANDBY CONSUMPTION
                            if (SelectedBatteryModel.Voltage >= 12f && s.Position == SensorPosition.External)
                            {
                                if (s.Model == "Jaldabex Copper Antifouling")
                                    CalcStandbyAh += s.Consumption / 1000f;
                                else
                                    runAh += (s.Consumption / 1000f);
                            }
                            else
                            {
                                if (s.Model == "Jaldabex Copper Antifouling")
                                    CalcStandbyAh += (s.Consumption / 1000f) * 1.5;
                                else
                                    runAh += (s.Consumption / 1000f) * 1.5;
                            }
                        }
                    }
                    // CalcRunAh and CalcStandbyAh are kept so that the LostFocus handlers of the
                    // two boxes can restore them after invalid input.
                    CalcRunAh = runAh;
                    // The run value is shown with three decimals and the standby value with six.
                    // Calculate_Click reads these boxes, not the fields, so any value the user
                    // types here overrides the computed ones.
                    txtRunAh.Text = CalcRunAh.ToString("0.000");
                    txtStandbyAh.Text = CalcStandbyAh.ToString("0.000000");
                }

                // Only the Custom battery lets capacity and voltage be typed in. A typed voltage
                // is stored in the Custom battery, so it makes the 12V/3V choice.
                if (SelectedBatteryModel.Model == "Custom")
                {
                    txtBattAh.IsReadOnly = false;
                    txtBattVdc.IsReadOnly = false;
                }
                else
                {
                    txtBattAh.IsReadOnly = true;
                    txtBattVdc.IsReadOnly = true;
                }
            }
        }

        /// <summary>
        /// Adding requires a selected sensor, probe and battery; if any is missing, nothing
        /// happens. The 0.01% pressure sensor takes the place of the 0.05% entry at the head of the
        /// list, and other sensors go to the end. Afterwards the count and both values are
        /// refreshed.
        /// </summary>
        void Add_Click(object sender, RoutedEventArgs e)
        {
            //CHECK BEFORE IF SELECTIONS ARE OK
            if (SelectedSensor != null && SelectedProbeModel != null && SelectedBatteryModel != null)
            {
                // Emptying ItemsSource before changing the list and rebinding afterwards forces
                // the ListBox to show the new contents.
                lbSensorAddedList.ItemsSource = new List<object>();

                //NO DUPLICATES
                if (!ConfiguredSensorList.Contains(SelectedSensor))
                {
                    if (SelectedSensor.Model == "Jaldabex Pressure 0.01%")
                    {
                        // When the 0.05% entry is already gone, FirstOrDefault returns null and
                        // List.Remove(null) simply returns false without throwing.
                        ConfiguredSensorList.Remove(ConfiguredSensorList.FirstOrDefault((x) => { return x.Model == "Pressure 0.05%"; }));
                        //ADD TO POS 0
                        ConfiguredSensorList.Insert(0, SelectedSensor);
                    }
                    else
                        ConfiguredSensorList.Add(SelectedSensor);

                    // The UV on-time fields are shown here only in Timed mode. If Continuous is
                    // active, cbAcqType_SelectionChanged shows them later, once Timed is chosen
                    // while the UV sensor is configured.
                    if (SelectedSensor.Model == "Jaldabex UV Antifouling" && SelectedAcquisition == AcquisitionTypes.Timed)
                    {
                        //SHOW UVLED ON TIME OPTION
                        lbUVOnTime.Visibility = System.Windows.Visibility.Visible;
                        lbUVOnTimeUnit.Visibility = System.Windows.Visibility.Visible;
                        txtUVOnTime.Visibility = System.Windows.Visibility.Visible;
                    }
                }
                lbSensorAddedList.ItemsSource = ConfiguredSensorList;
                // The count includes the default entries, so after one addition to the three
                // defaults it reads 4.
                txtSensorCount.Text = ConfiguredSensorList.Count().ToString(ci);

                //I HAVE ALL SO I CAN CALCULATE THE APPROX CONSUMPTION
                if (SelectedProbeModel != null)
                {
                    // Same formula as in lbBatteryList_SelectionChanged, applied to the updated
                    // configured list.
                    double runAh = 0;
                    if (SelectedBatteryModel.Voltage >= 12f)
                    {
                        CalcStandbyAh = SelectedProbeModel.StandbyConsumption12V / 1000000f;
                        runAh = SelectedProbeModel.RunConsumption12V / 1000f;
                    }
                    else
                    {
                        CalcStandbyAh = SelectedProbeModel.StandbyConsumption3V / 1000000f;
                        runAh = SelectedProbeModel.RunConsumption3V / 1000f;
                    }

                    foreach (var s in ConfiguredSensorList)
                    {
                        if (s.Model != "Pressure 0.05%" && s.Model != "Temperature" && s.Model != "Conductivity")
                        {
                            //IF THE BATTERY IS MEDIUM OR LARGE THEN ADD LARGER SENSORS TO THE STANDBY CONSUMPTION
                            if (SelectedBatteryModel.Voltage >= 12f && s.Position == SensorPosition.External)
                            {
                                if (s.Model == "Jaldabex Copper Antifouling")
                                    CalcStandbyAh += s.Consumption / 1000f;
                                else
                                    runAh += s.Consumption / 1000f;
                            }
                            else
                            {
                                if (s.Model == "Jaldabex Copper Antifouling")
                                    CalcStandbyAh += (s.Consumption / 1000f) * 1.5;
                                else
                                    runAh += (s.Consumption / 1000f) * 1.5;
                            }
                        }
                    }
                    CalcRunAh = runAh;
                    txtRunAh.Text = CalcRunAh.ToString("0.000");
                    txtStandbyAh.Text = CalcStandbyAh.ToString("0.000000");
                }
            }
        }

        /// <summary>
        /// Only records the pick for Add_Click. lbProbeList_SelectionChanged and Reset_Click set it
        /// back to null.
        /// </summary>
        void lbSensorList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ListBox lb = sender as ListBox;

            if (lb.SelectedItem != null)
            {
                SelectedSensor = lb.SelectedItem as SensorModel;
            }
        }

        /// <summary>
        /// Removal requires a probe and a battery and refuses the three default entries. Removing
        /// the 0.01% pressure sensor first puts a new 0.05% entry back at index 0, so a pressure
        /// entry remains. Removing the UV sensor in Timed mode hides the UV on-time fields.
        /// </summary>
        void Remove_Click(object sender, RoutedEventArgs e)
        {
            //CHECK IF ALL SELECTION ARE VALID
            if (RemovedSensor != null && Convert.ToInt32(txtSensorCount.Text) > 0
                && RemovedSensor.Model != "Pressure 0.05%" && RemovedSensor.Model != "Temperature" && RemovedSensor.Model != "Conductivity"
                && SelectedProbeModel != null && SelectedBatteryModel != null)
            {
                lbSensorAddedList.ItemsSource = new List<object>();

                //AUTO ADD STANDARD PRESSURE SENSOR
                if (RemovedSensor.Model == "Jaldabex Pressure 0.01%")
                    ConfiguredSensorList.Insert(0, new SensorModel("Pressure 0.05%", SensorPosition.Internal, 0, "OS316Plus/OS320Plus/OS310/OS308"));
                if (RemovedSensor.Model == "Jaldabex UV Antifouling" && SelectedAcquisition == AcquisitionTypes.Timed)
                {
                    //HIDE UVLED ON TIME OPTION
                    lbUVOnTime.Visibility = System.Windows.Visibility.Hidden;
                    lbUVOnTimeUnit.Visibility = System.Windows.Visibility.Hidden;
                    txtUVOnTime.Visibility = System.Windows.Visibility.Hidden;
                }

                // List.Remove takes out the first matching entry; if the sensor is no longer in
                // the list, it returns false and the list is unchanged.
                ConfiguredSensorList.Remove(RemovedSensor);
                lbSensorAddedList.ItemsSource = ConfiguredSensorList;
                txtSensorCount.Text = ConfiguredSensorList.Count().ToString(ci);

                //I HAVE ALL SO I CA CALCULATE THE APPROX CONSUMPTION
                if (SelectedProbeModel != null)
                {
                    // Same formula as in lbBatteryList_SelectionChanged, applied to the list after
                    // the removal.
                    double runAh = 0;

                    if (SelectedBatteryModel.Voltage >= 12f)
                    {
                        CalcStandbyAh = SelectedProbeModel.StandbyConsumption12V / 1000000f;
                        runAh = SelectedProbeModel.RunConsumption12V / 1000f;
                    }
                    else
                    {
                        CalcStandbyAh = SelectedProbeModel.StandbyConsumption3V / 1000000f;
                        runAh = SelectedProbeModel.RunConsumption3V / 1000f;
                    }

                    foreach (var s in ConfiguredSensorList)
                    {
                        if (s.Model != "Pressure 0.05%" && s.Model != "Temperature" && s.Model != "Conductivity")
                        {
                            //IF THE BATTERY IS MEDIUM OR LARGE THEN ADD LARGER SENSORS TO THE STANDBY CONSUMPTION
                            if (SelectedBatteryModel.Voltage >= 12f && s.Position == SensorPosition.External)
                            {
                                if (s.Model == "Jaldabex Copper Antifouling")
                                    CalcStandbyAh += s.Consumption / 1000f;
                                else
                                    runAh += s.Consumption / 1000f;
                            }
                            else
                            {
                                if (s.Model == "Jaldabex Copper Antifouling")
                                    CalcStandbyAh += (s.Consumption / 1000f) * 1.5;
                                else
                                    runAh += (s.Consumption / 1000f) * 1.5;
                            }
                        }
                    }

                    CalcRunAh = runAh;
                    txtRunAh.Text = CalcRunAh.ToString("0.000");
                    txtStandbyAh.Text = CalcStandbyAh.ToString("0.000000");
                }
            }
        }

        /// <summary>
        /// Only records the pick; Remove_Click decides whether that entry may be removed.
        /// </summary>
        void lbSensorAddedList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ListBox lb = sender as ListBox;

            if (lb.SelectedItem != null)
            {
                RemovedSensor = lb.SelectedItem as SensorModel;
            }
        }

        /// <summary>
        /// Choosing an acquisition type sets the interval back to 10 in the current unit and shows
        /// or hides the timing fields. Timed shows the warm-up, interval and unit fields, and the
        /// UV on-time only when the UV sensor is configured. Continuous hides all of them, matching
        /// Calculate_Click, which ignores interval and warm-up in Continuous mode.
        /// </summary>
        void cbAcqType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboBox cb = sender as ComboBox;

            if (cb.SelectedItem != null)
            {
                AcquisitionTypes acq;
                // If parsing fails, acq keeps the enum's zero value; the items come from the enum
                // names, so parsing succeeds for them.
                Enum.TryParse<AcquisitionTypes>(cb.SelectedItem.ToString(), out acq);
                SelectedAcquisition = acq;

                //RESET THE INTERVAL
                SelectedTimeInterval = 10;
                txtIntervalMeas.Text = SelectedTimeInterval.ToString(ci);

                //HIDE TIMES INTERVAL SET FOR CONTINUOUS ACQUISITION
                if (SelectedAcquisition == AcquisitionTypes.Timed)
                {
                    //SHOW PROBEONTIME OPTION
                    lbProbeOnTime.Visibility = System.Windows.Visibility.Visible;
                    txtProbeOnTime.Visibility = System.Windows.Visibility.Visible;
                    lbProbeOnTimeUnit.Visibility = System.Windows.Visibility.Visible;
                    //SHOW INTERVAL MEASUREMENT
                    lbIntervalMeas.Visibility = System.Windows.Visibility.Visible;
                    txtIntervalMeas.Visibility = System.Windows.Visibility.Visible;
                    cbTimeUnit.Visibility = System.Windows.Visibility.Visible;
                    //SHOW UVLED ON TIME ONLY WHEN UVLED SENSOR IS SELECTED
                    if (ConfiguredSensorList != null)
                    {
                        // FirstOrDefault returns null when no configured sensor has the UV
                        // antifouling model name, and the fields stay as they were.
                        if (ConfiguredSensorList.FirstOrDefault((x) => { return x.Model == "Jaldabex UV Antifouling"; }) != null)
                        {
                            //SHOW SELECTED UVLED ON TIME
                            lbUVOnTime.Visibility = System.Windows.Visibility.Visible;
                            lbUVOnTimeUnit.Visibility = System.Windows.Visibility.Visible;
                            txtUVOnTime.Visibility = System.Windows.Visibility.Visible;
                        }
                    }
                }
                else if (SelectedAcquisition == AcquisitionTypes.Continuous)
                {
                    //HIDE PROBEONTIME OPTION
                    lbProbeOnTime.Visibility = System.Windows.Visibility.Hidden;
                    txtProbeOnTime.Visibility = System.Windows.Visibility.Hidden;
                    lbProbeOnTimeUnit.Visibility = System.Windows.Visibility.Hidden;
                    //HIDE UVLED ON TIME
                    lbUVOnTime.Visibility = System.Windows.Visibility.Hidden;
                    lbUVOnTimeUnit.Visibility = System.Windows.Visibility.Hidden;
                    txtUVOnTime.Visibility = System.Windows.Visibility.Hidden;
                    //HIDE INTERVAL MEASUREMENT
                    lbIntervalMeas.Visibility = System.Windows.Visibility.Hidden;
                    txtIntervalMeas.Visibility = System.Windows.Visibility.Hidden;
                    cbTimeUnit.Visibility = System.Windows.Visibility.Hidden;
                }
            }

        }

        /// <summary>
        /// Changing the unit checks the stored interval number again, now read in the new unit: 10
        /// means 10, 600 or 36000 seconds for secs, mins or hours. Outside 30 to 86400 seconds it
        /// warns and puts the unit's default, 30 secs, 10 mins or 1 hour, into both the box and
        /// SelectedTimeInterval. For example, 10 mins switched to secs gives 10 s, below 30, so it
        /// becomes 30.
        /// </summary>
        void cbTimeUnit_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboBox cb = sender as ComboBox;

            if (cb.SelectedItem != null)
            {
                TimeUnit timeUnit;
                // If parsing fails, timeUnit keeps the enum's zero value; the items come from the
                // enum names, so parsing succeeds for them.
                Enum.TryParse<TimeUnit>(cb.SelectedItem.ToString(), out timeUnit);

                SelectedTimeUnit = timeUnit;

                int intervalTestSecond = SelectedTimeInterval;
                switch (SelectedTimeUnit)
                {
                    case TimeUnit.secs:
                        intervalTestSecond = SelectedTimeInterval;
                        break;
                    case TimeUnit.mins:
                        intervalTestSecond = SelectedTimeInterval * 60;
                        break;
                    case TimeUnit.hours:
                        intervalTestSecond = SelectedTimeInterval * 60 * 60;
                        break;
                }

                // The accepted range is 30 seconds to 86400 seconds, one day; both limits are
                // included.
                if (intervalTestSecond < 30 || intervalTestSecond > 86400)
                {
                    MessageBox.Show("The measurement interval must be between 30 seconds and 24 hours!", "Warning", MessageBoxButton.OK, MessageBoxImage.Warning);
                    switch (SelectedTimeUnit)
                    {
                        case TimeUnit.secs:
                            txtIntervalMeas.Text = 30.ToString();
                            break;
                        case TimeUnit.mins:
                            txtIntervalMeas.Text = 10.ToString();
                            break;
                        case TimeUnit.hours:
                            txtIntervalMeas.Text = 1.ToString();
                            break;
                    }
                    // Reads back the text just written, so the stored value and the box agree.
                    SelectedTimeInterval = Convert.ToInt32(txtIntervalMeas.Text, ci);
                }
            }
        }

        /// <summary>
        /// Validates the interval when the box loses focus. Non-numeric text falls back to the
        /// unit's default with no message. A number outside 30 s to 24 h warns and falls back. A
        /// valid number is stored. For example, 25 hours is 90000 s, over 86400, so it becomes 1,
        /// while 1440 mins is exactly 86400 and is accepted.
        /// </summary>
        void txtIntervalMeas_LostFocus(object sender, RoutedEventArgs e)
        {
            TextBox txt = sender as TextBox;

            if (txt.Text != null)
            {
                int intervalTime;

                // int.TryParse without a culture uses the current culture set in the constructor;
                // negative numbers parse but fail the range check.
                if (int.TryParse(txt.Text, out intervalTime))
                {
                    int intervalTestSecond = intervalTime;
                    switch (SelectedTimeUnit)
                    {
                        case TimeUnit.secs:
                            intervalTestSecond = intervalTime;
                            break;
                        case TimeUnit.mins:
                            intervalTestSecond = intervalTime * 60;
                            break;
                        case TimeUnit.hours:
                            intervalTestSecond = intervalTime * 60 * 60;
                            break;
                    }

                    // Same bounds as in cbTimeUnit_SelectionChanged; the return leaves the
                    // fallback in place.
                    if (intervalTestSecond < 30 || intervalTestSecond > 86400)
                    {
                        MessageBox.Show("The measurement interval must be between 30 seconds and 24 hours!", "Warning", MessageBoxButton.OK, MessageBoxImage.Warning);
                        switch (SelectedTimeUnit)
                        {
                            case TimeUnit.secs:
                                txtIntervalMeas.Text = 30.ToString();
                                break;
                            case TimeUnit.mins:
                                txtIntervalMeas.Text = 10.ToString();
                                break;
                            case TimeUnit.hours:
                                txtIntervalMeas.Text = 1.ToString();
                                break;
                        }
                        SelectedTimeInterval = Convert.ToInt32(txtIntervalMeas.Text, ci);
                        return;
                    }

                    SelectedTimeInterval = intervalTime;
                    txtIntervalMeas.Text = SelectedTimeInterval.ToString(ci);
                }
                else
                {
                    switch (SelectedTimeUnit)
                    {
                        case TimeUnit.secs:
                            txtIntervalMeas.Text = 30.ToString();
                            break;
                        case TimeUnit.mins:
                            txtIntervalMeas.Text = 10.ToString();
                            break;
                        case TimeUnit.hours:
                            txtIntervalMeas.Text = 1.ToString();
                            break;
                    }
                    SelectedTimeInterval = Convert.ToInt32(txtIntervalMeas.Text, ci);
                }
            }
        }

        /// <summary>
        /// Validates the warm-up when the box loses focus. If any configured sensor model contains
        /// "Turner C3" or "Turner C6", values below 10 become 10. Otherwise the range is 3 to 60
        /// seconds, with 7 as fallback, and 7 is also used for non-numeric text. With such a
        /// sensor, 5 becomes 10, while 70 fails the second check and becomes 7.
        /// </summary>
        void txtProbeOnTime_LostFocus(object sender, RoutedEventArgs e)
        {
            TextBox txt = sender as TextBox;

            if (txt.Text != null)
            {
                int probeOnTime;

                // Only a value that passes both checks reaches SelectedProbeOnTime, which
                // Calculate_Click uses.
                if (int.TryParse(txt.Text, out probeOnTime))
                {
                    //IF HAS C3-C6, PROBE WARM UP IS SET TO 10 SECS
                    if (ConfiguredSensorList != null
                        && ConfiguredSensorList.Where((x) => { return x.Model.Contains("Turner C3") || x.Model.Contains("Turner C6"); }).Count() > 0
                        && probeOnTime < 10)
                    {
                        MessageBox.Show("The presence of the Turner C3/C6 requires a Probe WarmUp of at least 10 seconds!", "Warning", MessageBoxButton.OK, MessageBoxImage.Warning);
                        txtProbeOnTime.Text = 10.ToString();
                        return;
                    }
                    else if (probeOnTime < 3 || probeOnTime > 60)
                    {
                        MessageBox.Show("The Probe WarmUp must be between 3 seconds and 60 seconds!", "Warning", MessageBoxButton.OK, MessageBoxImage.Warning);
                        txtProbeOnTime.Text = 7.ToString();
                        return;
                    }

                    SelectedProbeOnTime = probeOnTime;
                    txtProbeOnTime.Text = SelectedProbeOnTime.ToString(ci);
                }
                else
                    txtProbeOnTime.Text = 7.ToString();
            }
        }

        /// <summary>
        /// Validates the UV on-time when the box loses focus: 3 to 60 seconds are accepted and
        /// stored, and out-of-range or non-numeric text becomes 7.
        /// </summary>
        void txtUVOnTime_LostFocus(object sender, RoutedEventArgs e)
        {
            TextBox txt = sender as TextBox;

            if (txt.Text != null)
            {
                int uvOnTime;

                if (int.TryParse(txt.Text, out uvOnTime))
                {
                    if (uvOnTime < 3 || uvOnTime > 60)
                    {
                        MessageBox.Show("The UVLed On time must be between 3 seconds and 60 seconds!", "Warning", MessageBoxButton.OK, MessageBoxImage.Warning);
                        txtUVOnTime.Text = 7.ToString();
                        return;
                    }

                    SelectedUVOnTime = uvOnTime;
                    txtUVOnTime.Text = SelectedUVOnTime.ToString(ci);
                }
                else
                    txtUVOnTime.Text = 7.ToString();
            }
        }

        /// <summary>
        /// Lets the user override the run value. A number is reformatted to three decimals, and
        /// anything else brings back CalcRunAh. Calculate_Click reads this box, so a typed value is
        /// the one the result uses.
        /// </summary>
        void txtRunAh_LostFocus(object sender, RoutedEventArgs e)
        {
            TextBox txt = sender as TextBox;

            if (txt.Text != null)
            {
                double parsed_value;
                // Parsing and the format string both follow the en-US culture set in the
                // constructor, so 0.05 is shown as 0.050.
                if (double.TryParse(txt.Text, out parsed_value))
                {
                    txtRunAh.Text = parsed_value.ToString("0.000");
                }
                else
                {
                    MessageBox.Show("Please enter a valid number!", "Warning", MessageBoxButton.OK, MessageBoxImage.Warning);
                    txtRunAh.Text = CalcRunAh.ToString("0.000");
                }
            }
        }

        /// <summary>
        /// Any edit to either value clears the result boxes, so a result computed from older values
        /// isn't left on screen.
        /// </summary>
        void txtStandbyAh_TextChanged(object sender, RoutedEventArgs e)
        {
            txtResulDays.Text = "";
            txtResulHours.Text = "";
        }

        void txtRunAh_TextChanged(object sender, RoutedEventArgs e)
        {
            txtResulDays.Text = "";
            txtResulHours.Text = "";
        }

        /// <summary>
        /// Six decimals keep small standby values visible; for example, 0.00004 shows as 0.000040.
        /// </summary>
        void txtStandbyAh_LostFocus(object sender, RoutedEventArgs e)
        {
            TextBox txt = sender as TextBox;

            if (txt.Text != null)
            {
                double parsed_value;
                if (double.TryParse(txt.Text, out parsed_value))
                {
                    txtStandbyAh.Text = parsed_value.ToString("0.000000");
                }
                else
                {
                    MessageBox.Show("Please enter a valid number!", "Warning", MessageBoxButton.OK, MessageBoxImage.Warning);
                    txtStandbyAh.Text = CalcStandbyAh.ToString("0.000000");
                }
            }
        }

        /// <summary>
        /// Only the Custom battery accepts a typed capacity. It is reformatted with one decimal but
        /// not stored in the model: Calculate_Click reads it straight from the box, and
        /// lbBatteryList_SelectionChanged would show the model's capacity again. For example, 20
        /// shows as 20.0, and invalid text brings back the model capacity.
        /// </summary>
        void txtBattAh_LostFocus(object sender, RoutedEventArgs e)
        {
            if (SelectedBatteryModel != null && SelectedBatteryModel.Model == "Custom")
            {
                TextBox txt = sender as TextBox;

                if (txt.Text != null)
                {
                    float parsed_value;
                    if (float.TryParse(txt.Text, out parsed_value))
                    {
                        // "#0.0" keeps at least one integer digit and rounds to one decimal, so
                        // 14.44 shows as 14.4.
                        txtBattAh.Text = parsed_value.ToString("#0.0", ci);
                    }
                    else
                    {
                        MessageBox.Show("Please enter a valid number!", "Warning", MessageBoxButton.OK, MessageBoxImage.Warning);
                        txtBattAh.Text = SelectedBatteryModel.Capacity.ToString(ci);
                    }
                }
            }
        }

        /// <summary>
        /// Unlike capacity, a typed voltage is stored in the model, because it decides whether the
        /// 12V or the 3V probe figures are used.
        /// </summary>
        void txtBattVdc_LostFocus(object sender, RoutedEventArgs e)
        {
            if (SelectedBatteryModel != null && SelectedBatteryModel.Model == "Custom")
            {
                TextBox txt = sender as TextBox;

                if (txt.Text != null)
                {
                    float parsed_value;
                    if (float.TryParse(txt.Text, out parsed_value))
                    {
                        // The consumption is worked out again for the typed voltage; the typed
                        // capacity and self discharge are kept.
                        SelectedBatteryModel.Voltage = parsed_value;
                        string capacity = txtBattAh.Text, selfDischarge = txtSelfDischarge.Text;
                        // The handler is called directly with a null event argument, which it does
                        // not read. It re-reads the model, including the new voltage, and
                        // recomputes both values. It also overwrites the capacity and self
                        // discharge boxes from the model, which is why copies of both were saved
                        // just before.
                        lbBatteryList_SelectionChanged(lbBatteryList, null);
                        txtBattAh.Text = capacity;
                        txtSelfDischarge.Text = selfDischarge;
                        txtBattVdc.Text = parsed_value.ToString("#0.0", ci);
                    }
                    else
                    {
                        MessageBox.Show("Please enter a valid number!", "Warning", MessageBoxButton.OK, MessageBoxImage.Warning);
                        txtBattVdc.Text = SelectedBatteryModel.Voltage.ToString(ci);
                    }
                }
            }
        }

        /// <summary>
        /// Self discharge is used as a percentage of capacity lost. "#0" rounds to a whole number,
        /// so 4.6 shows as 5, and invalid text becomes 5. Only the Custom battery accepts edits.
        /// </summary>
        void txtSelfDischarge_LostFocus(object sender, RoutedEventArgs e)
        {
            if (SelectedBatteryModel != null && SelectedBatteryModel.Model == "Custom")
            {
                TextBox txt = sender as TextBox;

                if (txt.Text != null)
                {
                    float parsed_value;
                    if (float.TryParse(txt.Text, out parsed_value))
                    {
                        txtSelfDischarge.Text = parsed_value.ToString("#0");
                    }
                    else
                    {
                        MessageBox.Show("Please enter a valid number!", "Warning", MessageBoxButton.OK, MessageBoxImage.Warning);
                        txtSelfDischarge.Text = "5";
                    }
                }
            }
        }

        /// <summary>
        /// Computes autonomy when both a probe and a battery are chosen. Usable capacity is the
        /// capacity times (100 minus self discharge) / 100, so 14.4 Ah with 5 gives 13.68 Ah. The
        /// two value boxes are multiplied by seconds and compared with capacity times 3600, so each
        /// acts as a current in amperes and the quotient is in days. Empty or non-numeric box text
        /// makes the Convert calls throw, and nothing catches that here.
        /// </summary>
        void Calculate_Click(object sender, RoutedEventArgs e)
        {
            if (SelectedProbeModel != null && SelectedBatteryModel != null)
            {
                //RUNTIME CURRENT + PROBE POWERUP
                //SELECTED PROBEON SERVICE TO PREVENT EXTRA CONSUMPTION WHEN THE PROBE IS IN STANDBY

                double intervalToS, acquisitionSum, ProbeOnSum, Ah, StandbyCons, SamplingCons, AutonomyDays;
                switch (SelectedAcquisition)
                {
                    //SET ACQUISITION TIMED CALCULATION
                    case AcquisitionTypes.Timed:
                        // For example, 10 mins is 600 s, which gives 144 samples a day. With a 7 s
                        // warm-up that is 1008 s running and 85392 s in standby. Standby 0.000040
                        // gives 3.41568 and run 0.050 gives 50.4, so 13.68 × 3600 = 49248 divided
                        // by 53.81568 is about 915.12 days.
                        intervalToS = SelectedTimeInterval;
                        switch (SelectedTimeUnit)
                        {
                            case TimeUnit.secs:
                                intervalToS = SelectedTimeInterval;
                                break;
                            case TimeUnit.mins:
                                intervalToS = SelectedTimeInterval * 60;
                                break;
                            case TimeUnit.hours:
                                intervalToS = SelectedTimeInterval * 60 * 60;
                                break;
                        }
                        //24 X 60 X 60 = 86400 SECONDS IN ONE DAY, DIVIDE IT BY THE SAMPLING INTERVAL IN SECONDS TO GET THE NUMBER OF SAMPLING MEASURES IN ONE DAY
                        acquisitionSum = 86400 / intervalToS;

                        //USE THE LONGEST TIME BETWEEN PROBEON OR UVLED ON
                        ProbeOnSum = 0;
                        // The UV on-time box is visible only in Timed mode with the UV sensor
                        // configured, so its visibility serves as that check. The longer of
                        // warm-up and UV on-time counts as run time per sample, so 7 and 12 give
                        // 12.
                        if (txtUVOnTime.Visibility == System.Windows.Visibility.Visible)
                            ProbeOnSum = SelectedProbeOnTime >= SelectedUVOnTime ? SelectedProbeOnTime : SelectedUVOnTime;
                        else
                            ProbeOnSum = SelectedProbeOnTime;

                        //USABLE BATTERY CAPACITY IN Ah AFTER SELF DISCHARGE
                        Ah = ((Convert.ToSingle(txtBattAh.Text) / 100d) * (100d - Convert.ToSingle(txtSelfDischarge.Text)));

                        //REDUCE THE AMOUNT OF Ah OR C FROM STANDBY SO THAT THE PROBEON COMSUPTION IS SEPARATED FROM THE STANDBY

                        //TAKE IN ACCOUNT THE NUMBER OF PROBE ON IN A DAY TO GET A MORE PRECISE RESULT

                        //STANDBY CONSUMPTION IN ONE DAY
                        StandbyCons = Convert.ToDouble(txtStandbyAh.Text) * (86400 - ProbeOnSum * acquisitionSum);
                        //PROBEON CONSUMPTION IN ONE DAY
                        SamplingCons = acquisitionSum * ProbeOnSum * Convert.ToDouble(txtRunAh.Text);

                        // The result is in days, and the hours box shows the same result times 24.
                        AutonomyDays = Ah * 3600 / (SamplingCons + StandbyCons);
                        txtResulDays.Text = AutonomyDays.ToString("0.00");
                        txtResulHours.Text = (24 * AutonomyDays).ToString("0.00");

                        break;
                    //SET ACQUISITION CONTINUOUS CALCULATION
                    case AcquisitionTypes.Continuous:
                        // In Continuous mode the probe runs for all 86400 seconds of a day and the
                        // standby value is not used. With run 0.050 the daily use is 4320, and
                        // 49248 / 4320 = 11.4 days, or 273.6 hours.
                        acquisitionSum = 86400;

                        //USABLE BATTERY CAPACITY IN Ah AFTER SELF DISCHARGE
                        Ah = ((Convert.ToSingle(txtBattAh.Text) / 100d) * (100d - Convert.ToSingle(txtSelfDischarge.Text)));

                        //JUST CALCULATE WITH THE RUN CONSUMPTION
                        SamplingCons = acquisitionSum * Convert.ToDouble(txtRunAh.Text);

                        AutonomyDays = Ah * 3600 / SamplingCons;
                        txtResulDays.Text = AutonomyDays.ToString("0.00");
                        txtResulHours.Text = (24 * AutonomyDays).ToString("0.00");

                        break;
                }
            }
        }

        /// <summary>
        /// Clears the probe, sensor and battery selections, the computed values, the sensor count
        /// and the results. The acquisition type, interval, unit, warm-up and UV on-time stay as
        /// they are.
        /// </summary>
        void Reset_Click(object sender, RoutedEventArgs e)
        {
            //RESET ALL SELECTIONS
            lbSensorList.ItemsSource = new List<object>();
            // The probe list selection is cleared, so selecting the same probe again fires
            // SelectionChanged; the acquisition settings are kept.
            lbProbeList.SelectedItem = null;
            // Clearing SelectedProbeModel makes Add_Click, Remove_Click and Calculate_Click do
            // nothing until a probe is picked again.
            SelectedProbeModel = null;
            txtProbeModel.Text = null;
            lbSensorAddedList.ItemsSource = new List<object>();
            SelectedSensor = null;
            cbHousing.SelectedItem = null;
            lbBatteryList.ItemsSource = new List<object>();
            txtBattModel.Text = null;
            txtBattAh.Text = null;
            txtBattVdc.Text = null;
            txtSelfDischarge.Text = null;
            txtRunAh.Text = null;
            CalcRunAh = 0;
            CalcStandbyAh = 0;
            txtStandbyAh.Text = null;
            SelectedBatteryModel = null;
            SelectedHousing = BatteryModel.Housing._0;
            txtSensorCount.Text = null;

            txtResulDays.Text = null;
            txtResulHours.Text = null;
        }

        void About_Click(object sender, RoutedEventArgs e)
        {
            // Builds a window whose content is an AboutWindow, loads its icon from an application
            // resource through a pack URI, and ShowDialog keeps the main window blocked until it
            // is closed.
            Window AboutDialog = new Window
            {
                Title = "About",
                ResizeMode = ResizeMode.NoResize,
                SizeToContent = SizeToContent.WidthAndHeight,
                Icon = BitmapFrame.Create(new Uri("pack://application:,,,/I_Logo_New.png", UriKind.RelativeOrAbsolute)),
                WindowStartupLocation = WindowStartupLocation.CenterScreen,
                Content = new AboutWindow()
            };
            AboutDialog.ShowDialog();
        }

    }
}
