/*
 * Collects the compile-time values the terminal shares: INI section and key names for the
 * configuration file, the text values and defaults those keys hold, relative file paths, timing
 * limits, control-character strings for terminal output, probe command mnemonics and the reply
 * tokens that mark success or failure. Nearly every default is a string in the same vocabulary as
 * the file values, such as TRUE, FALSE, NONE or LOCAL, so a default and a value read from the file
 * can be compared or stored the same way; only the advanced-setting defaults are ints. All members
 * are const, so their values are copied into calling code at compile time and a change takes
 * effect only after callers are rebuilt.
 */
using System;

namespace WpfTerminal.Constants
{
    static class CONSTANTS
    {
        //---------- GENERAL CONSTANT ---------------------------------------------//
        public const string GENERALCONSTANT_TRUE = "TRUE";
        public const string GENERALCONSTANT_FALSE = "FALSE";
        /// <summary>
        /// With the msec unit, 1000 is one second; MAXWRITECHARTIME below is 1.5 s and
        /// MAXSOCKETANSWERTIME 3 s.
        /// </summary>
        public const int TIMER_INTERVAL = 1000; //msec
        public const int MAXWRITECHARTIME = 1500; //msec
        public const int MAXSOCKETANSWERTIME = 3000; //msec
        /// <summary>
        /// Socket port bounds; 10000 sits far below the TCP limit of 65535, so for example 20000
        /// falls outside this range even though it is a valid port number.
        /// </summary>
        public const int MINIMUM_SOCKET_IPPORT = 1;
        public const int MAXIMUM_SOCKET_IPPORT = 10000;
        /// <summary>
        /// 500000 bytes is about 488 KiB (500000 / 1024 ≈ 488.3).
        /// </summary>
        public const int RXBUFFERSIZE = 500000; //bytes
              
        /// <summary>
        /// Standard .NET custom numeric formats: DIGITFORMAT always shows two decimals (2 gives
        /// "2.00", 3.14159 gives "3.14"), SVPDIGITFORMAT one (1482.37 gives "1482.4").
        /// </summary>
        public const string DIGITFORMAT = "0.00";
        public const string SVPDIGITFORMAT = "0.0";

        /// <summary>
        /// Verbatim string, so the backslashes are literal; the leading .\ resolves against the
        /// process's current directory rather than the executable's folder, so starting the program
        /// from elsewhere changes which file is found, and the same holds for the manual and
        /// autonomy list paths.
        /// </summary>
        public const string CONFIGURATIONFILENAME = @".\Configuration\configuration.ini";
        public const string MANUALFILENAME = @".\Manual\WtermUserManual.pdf";

        //---------- CONFIGURATION FILE: type comport -----------------------------//
        public const string CONFIGURATIONFILE_COMMPORT_SECTIONNAME = "COMMPORT";
        /// <summary>
        /// The PORTTYPE key pairs with the two value strings below, SERIAL and SOCKET, which match
        /// the two members of DATASOURCETYPE by name.
        /// </summary>
        public const string CONFIGURATIONFILE_COMMPORT_TYPE_KEY = "PORTTYPE";
        public const string CONFIGURATION_COMMPORT_SERIALTYPE = "SERIAL";
        public const string CONFIGURATION_COMMPORT_SOCKETTYPE = "SOCKET";
               
        //---------- CONFIGURATION FILE: serial port ------------------------------//
        public const string CONFIGURATIONFILE_SERIALPORT_SECTIONNAME = "SERIALPORT";
        public const string CONFIGURATIONFILE_SERIALPORT_PORTNAME_KEY = "NAME";
        public const string CONFIGURATIONFILE_SERIALPORT_BAUDRATE_KEY = "BAUDRATE";
        public const string CONFIGURATIONFILE_SERIALPORT_DATABIT_KEY = "DATABIT";
        public const string CONFIGURATIONFILE_SERIALPORT_STOPBIT_KEY = "STOPBIT";
        public const string CONFIGURATIONFILE_SERIALPORT_PARITY_KEY = "PARITY";
        public const string CONFIGURATIONFILE_SERIALPORT_FLOWCONTROL_KEY = "FLOWCONTROL";
        public const string CONFIGURATIONFILE_SERIALPORT_DTRSIGNAL_KEY = "DTRSIGNAL";
        /// <summary>
        /// Parity and flow control both use the literal NONE, so the same stored text means
        /// different things depending on which key it was read from.
        /// </summary>
        public const string CONFIGURATION_SERIALPORT_PARITYNONE = "NONE";
        public const string CONFIGURATION_SERIALPORT_PARITYODD = "ODD";
        public const string CONFIGURATION_SERIALPORT_PARITYEVEN = "EVEN";
        public const string CONFIGURATION_SERIALPORT_FLOWCONTROLNONE = "NONE";
        public const string CONFIGURATION_SERIALPORT_FLOWCONTROLHW = "HW";
        public const string CONFIGURATION_SERIALPORT_FLOWCONTROLSW = "SW";

        //---------- CONFIGURATION FILE: advanced settings ------------------------//
        public const string CONFIGURATIONFILE_ADVANCED_SECTIONNAME = "ADVANCEDSETTINGS";
        /// <summary>
        /// Key names only; the matching defaults are the int DEFAULT_ADVANCED_* constants at the
        /// end of the class.
        /// </summary>
        public const string CONFIGURATIONFILE_ADVANCED_MAXSERIALANSWERTIME_KEY = "MAXSERIALANSWERTIME";
        public const string CONFIGURATIONFILE_ADVANCED_REPEATCOMMANDRETRY_KEY = "REPEATCOMMANDRETRY";
        public const string CONFIGURATIONFILE_ADVANCED_MAXVISUALIZEDLINES_KEY = "MAXVISUALIZEDLINES";
        public const string CONFIGURATIONFILE_ADVANCED_DELAYBETWEENRETRY_KEY = "DELAYBETWEENRETRY";
        public const string CONFIGURATIONFILE_ADVANCED_DELAYRETRYCOMPORTRECONNECT_KEY = "DELAYRETRYCOMPORTRECONNECT";
        public const string CONFIGURATIONFILE_ADVANCED_TIMEOUTCOMPORTRECONNECT_KEY = "TIMEOUTCOMPORTRECONNECT";
        public const string CONFIGURATIONFILE_ADVANCED_TIMEOUTBSREPEAT_KEY = "TIMEOUTBSREPEAT";
        public const string CONFIGURATIONFILE_ADVANCED_TIMEOUTBSICON_KEY = "TIMEOUTBSICON";

        //---------- CONFIGURATION FILE: socket port ----------------------------//
        public const string CONFIGURATIONFILE_SOCKETPORT_SECTIONNAME = "SOCKETPORT";
        public const string CONFIGURATIONFILE_SOCKETPORT_IPADDRESS_KEY = "IPADDRESS";
        public const string CONFIGURATIONFILE_SOCKETPORT_IPPORT_KEY = "IPPORT";

        //---------- CONFIGURATION FILE: capture to log ----------------------------//
        public const string CONFIGURATIONFILE_CAPTURETOLOG_SECTIONNAME = "CAPTURETOLOG";
        public const string CONFIGURATIONFILE_CAPTURETOLOG_CAPTURELOGFILENAME_KEY = "CAPTURELOGFILENAME";
        public const string CONFIGURATIONFILE_CAPTURETOLOG_APPEND_KEY = "APPENDTOLOGFILE";

        //---------- CONFIGURATION FILE: set time on probe ----------------------------//
        public const string CONFIGURATIONFILE_PROBESETTIME_SECTIONNAME = "PROBESETTIME";
        /// <summary>
        /// INI keys are scoped by section, so TIMETYPE here and TIMETYPE under UNATTENDEDCAST are
        /// separate entries even though both take the UTC and LOCAL values.
        /// </summary>
        public const string CONFIGURATIONFILE_PROBESETTIME_TIMETYPE_KEY = "TIMETYPE";
        public const string CONFIGURATIONFILE_PROBESETTIME_UTCTIME = "UTC";
        public const string CONFIGURATIONFILE_PROBESETTIME_LOCALTIME = "LOCAL";

        //---------- CONFIGURATION FILE: upload cast -----------------------------//
        public const string CONFIGURATIONFILE_UPLOADCAST_SECTIONNAME = "UPLOADCAST";
        public const string CONFIGURATIONFILE_UPLOADCAST_TARGETFOLDER_KEY = "TARGETFOLDER";
        public const string CONFIGURATIONFILE_UPLOADCAST_CASTNAME_KEY = "CASTNAME";
        public const string CONFIGURATIONFILE_UPLOADCAST_RAWDATA_KEY = "RAWDATA";
        public const string CONFIGURATIONFILE_UPLOADCAST_HIGHSPEED_KEY = "HIGHSPEED";

        //---------- CONFIGURATION FILE: aspect setup ---------------------------------//
        public const string CONFIGURATIONFILE_ASPECTSETUP_SECTIONNAME = "ASPECTSETUP";
        public const string CONFIGURATIONFILE_ASPECTSETUP_BACKGROUND_KEY = "BACKGROUND";
        public const string CONFIGURATIONFILE_ASPECTSETUP_FOREGROUND_KEY = "FOREGROUND";
        public const string CONFIGURATIONFILE_ASPECTSETUP_FONTSIZE_KEY = "FONTSIZE";
        public const string CONFIGURATIONFILE_ASPECTSETUP_LANGUAGE_KEY = "LANGUAGE";
        /// <summary>
        /// The key literal must match what existing configuration files contain; changing its
        /// spelling would leave a previously saved value unreadable under the new name.
        /// </summary>
        public const string CONFIGURATIONFILE_ASPECTSETUP_ISFIRTSLAUNCH_KEY = "ISFIRTSLAUNCH";

        //---------- CONFIGURATION FILE: chart cast --------------------------------------//
        public const string CONFIGURATIONFILE_CHARTCAST_SECTIONNAME = "CHARTCAST";
        public const string CONFIGURATIONFILE_CHARTCAST_TXTFILENAME_KEY = "TXTFILENAME";

        //---------- CONFIGURATION FILE: unattended cast ---------------------------------//
        public const string CONFIGURATIONFILE_UNATTENDEDCAST_SECTIONNAME = "UNATTENDEDCAST";
        public const string CONFIGURATIONFILE_UNATTENDEDCAST_TIMETYPE_KEY = "TIMETYPE";
        public const string CONFIGURATIONFILE_UNATTENDEDCAST_UTCTIME = "UTC";
        public const string CONFIGURATIONFILE_UNATTENDEDCAST_LOCALTIME = "LOCAL";
        /// <summary>
        /// Time-like settings are stored as text; the defaults use hh:mm:ss, for example 13:30:00
        /// for a start time and 00:10:00 for an interval.
        /// </summary>
        public const string CONFIGURATIONFILE_UNATTENDEDCAST_TIMEDSTARTTIME_KEY = "TIMEDSTARTTIME";
        public const string CONFIGURATIONFILE_UNATTENDEDCAST_TIMEDTIMEINTERVAL_KEY = "TIMEDTIMEINTERVAL";
        public const string CONFIGURATIONFILE_UNATTENDEDCAST_TIMEDNUMSAMPLES_KEY = "TIMEDNUMSAMPLES";
        public const string CONFIGURATIONFILE_UNATTENDEDCAST_TIMEDNUMACQUISITIONS_KEY = "TIMEDNUMACQUISITIONS";
        public const string CONFIGURATIONFILE_UNATTENDEDCAST_TIMEDSWITCHOFF_KEY = "TIMEDSWITCHOFF";
        public const string CONFIGURATIONFILE_UNATTENDEDCAST_LINEARNUMSAMPLES_KEY = "LINEARNUMSAMPLES";
        public const string CONFIGURATIONFILE_UNATTENDEDCAST_PRESSURESTEP_KEY = "PRESSURESTEP";
        public const string CONFIGURATIONFILE_UNATTENDEDCAST_MEASURESFORSEC_KEY = "MEASURESFORSEC";
        public const string CONFIGURATIONFILE_UNATTENDEDCAST_MONITORINGTIMEOUT_KEY = "MONITORINGTIMEOUT";
        public const string CONFIGURATIONFILE_UNATTENDEDCAST_TRIGGER_KEY = "TRIGGER";
        public const string CONFIGURATIONFILE_UNATTENDEDCAST_BURSTSTARTTIME_KEY = "BURSTSTARTTIME";
        public const string CONFIGURATIONFILE_UNATTENDEDCAST_BURSTTIMEINTERVAL_KEY = "BURSTTIMEINTERVAL";
        public const string CONFIGURATIONFILE_UNATTENDEDCAST_BURSTNUMCYCLES_KEY = "BURSTNUMCYCLES";
        public const string CONFIGURATIONFILE_UNATTENDEDCAST_BURSTNUMSAMPLES_KEY = "BURSTNUMSAMPLES";
        public const string CONFIGURATIONFILE_UNATTENDEDCAST_ROSETTETIMEFACTOR_KEY = "ROSETTETIMEFACTOR";
        public const string CONFIGURATIONFILE_UNATTENDEDCAST_ROSETTENUMBOTTLES_KEY = "ROSETTENUMBOTTLES";
        public const string CONFIGURATIONFILE_UNATTENDEDCAST_ROSETTEBOTTLEFIRE_KEY = "ROSETTEBOTTLEFIRE";
        public const string CONFIGURATIONFILE_UNATTENDEDCAST_ROSETTEREVERSEDEPTH_KEY = "ROSETTEREVERSEDEPTH";
        public const string CONFIGURATIONFILE_UNATTENDEDCAST_ROSETTEDEPTHSTEP_KEY = "ROSETTEDEPTHSTEP";

        //---------- CONFIGURATION FILE: SVP cast ---------------------------------//
        public const string CONFIGURATIONFILE_SVPPROFILER_SECTIONNAME = "SVPPROFILER";
        /// <summary>
        /// The cast-name key here is SVPCASTNAME, distinct from CASTNAME in UPLOADCAST;
        /// PRESSURESTEP also appears under UNATTENDEDCAST, but the section name keeps the two
        /// apart.
        /// </summary>
        public const string CONFIGURATIONFILE_SVPPROFILER_CASTNAME_KEY = "SVPCASTNAME";
        public const string CONFIGURATIONFILE_SVPPROFILER_PRESSURESTART_KEY = "PRESSURESTART";
        public const string CONFIGURATIONFILE_SVPPROFILER_PRESSURESTOP_KEY = "PRESSURESTOP";
        public const string CONFIGURATIONFILE_SVPPROFILER_PRESSURESTEP_KEY = "PRESSURESTEP";
        public const string CONFIGURATIONFILE_SVPPROFILER_DOWNWARDPROFILING_KEY = "DOWNWARDPROFILING";
        public const string CONFIGURATIONFILE_SVPPROFILER_UPWARDPROFILING_KEY = "UPWARDPROFILING";
        public const string CONFIGURATIONFILE_SVPPROFILER_SVPFORMAT_KEY = "SVPFORMAT";
        public const string CONFIGURATIONFILE_SVPPROFILER_ASVPFORMAT_KEY = "ASVPFORMAT";
        public const string CONFIGURATIONFILE_SVPPROFILER_LATITUDE_KEY = "LATITUDE";
        public const string CONFIGURATIONFILE_SVPPROFILER_LONGITUDE_KEY = "LONGITUDE";
        public const string CONFIGURATIONFILE_SVPPROFILER_RADII_KEY = "RADII";

        //---------- AUTONOMY BATTERY FILE ---------------------------------------//
        public const string AUTONOMYBATTERYFILENAME = @".\Configuration\AUTONOMYBATTERYLIST.txt";

        //---------- AUTONOMY PROBE FILE ---------------------------------------//
        public const string AUTONOMYPROBEFILENAME = @".\Configuration\AUTONOMYPROBELIST.txt";

        //---------- AUTONOMY SENSOR FILE ---------------------------------------//
        public const string AUTONOMYSENSORFILENAME = @".\Configuration\AUTONOMYSENSORLIST.txt";

        //---------- SENSOR CURRENT CONSUMPTION ---------------------------------------//
        public const string CURRENTUVANTIFOULING = "20";      //20mA
        public const string CURRENTANTIFOULING = "40";        //40mA
        public const string CURRENTCTSENSORPUMP = "100";      //100mA
        public const string CURRENTDATATELEMETRY = "50";      //50mA
        public const string CURRENTWIRELESSMODULE = "50";     //50mA
                
        //---------- DEFAULT COMMUNICATION PORT -----------------------------//
        public const string DEFAULT_COMPORT = "COM1";
        /// <summary>
        /// Serial defaults amount to 9600 baud, 8 data bits, 1 stop bit, no parity, no flow control
        /// and DTR on; NONE and TRUE are the same literals as the parity/flow values and
        /// GENERALCONSTANT_TRUE, so they compare equal to values read from the file.
        /// </summary>
        public const string DEFAULT_COMPORT_BAUDRATE = "9600";
        public const string DEFAULT_COMPORT_DATABIT = "8";
        public const string DEFAULT_COMPORT_STOPBIT = "1";
        public const string DEFAULT_COMPORT_PARITY = "NONE";
        public const string DEFAULT_COMPORT_FLOWCONTROL = "NONE";
        public const string DEFAULT_COMPORT_DTRSIGNAL = "TRUE";
        /// <summary>
        /// 5000 lies inside MINIMUM_SOCKET_IPPORT..MAXIMUM_SOCKET_IPPORT.
        /// </summary>
        public const string DEFAULT_IPPORT = "5000";
        public const string DEFAULT_IPADDRESS = "192.168.0.1";

        //---------- DEFAULT CAPTURE TO LOG SETTINGS -----------------------//
        public const string DEFAULT_CAPTURETOLOG_FILENAME = "CaptureLogFile.txt";
        /// <summary>
        /// Same text as GENERALCONSTANT_FALSE.
        /// </summary>
        public const string DEFAULT_CAPTURETOLOG_APPEND = "FALSE";

        //---------- DEFAULT PROBE SET TIME SETTINGS -----------------------//
        public const string DEFAULT_PROBESETTIME_TIMETYPE = "LOCAL";
                
        //---------- DEFAULT UPLOAD CAST SETTINGS -----------------------//
        public const string DEFAULT_UPLOADCAST_TARGETFOLDER = "";
        public const string DEFAULT_UPLOADCAST_CASTNAME = "CAST";
        public const string DEFAULT_UPLOADCAST_RAWDATA = "FALSE";

        //---------- KEYBOARD CONSTANT -------------------------------------//
        public const string CRLF_STRING = "\r\n";
        public const string LF_STRING = "\n";
        public const char LF_CHAR = '\n';
        public const string CR_STRING = "\r";
        /// <summary>
        /// A one-character string holding NUL, not an empty string.
        /// </summary>
        public const string TERMINATOR = "\0";
        public const string TAB_STRING = "\t";
        /// <summary>
        /// C# \x takes one to four hex digits, so these parse as three characters (ESC, '[',
        /// letter) only because '[' is not a hex digit, matching VT100_COMMAND_LENGTH = 3; putting
        /// a hex digit straight after \x1b would merge it into a different character.
        /// </summary>
        public const string VT100_CURSORHOME_STRING = "\x1b[H";
        public const string VT100_ERASEDOWN_STRING = "\x1b[J";
        public const int VT100_COMMAND_LENGTH = 3;
        public const string ESC_STRING = "\x1b";
        public const string BACK_STRING = "\b";
        public const string SPACE_STRING = " ";
        public const string COMMA_STRING = ",";
        public const string MINUS_STRING = "-";
        public const string COLON_STRING = ":";
        public const char SPACE_CHAR = ' ';
        public const string ROUND_BRACKET_OPEN = "(";
        public const string ROUND_BRACKET_CLOSE = ")";

        //---------- STD PROBE Commands----------------------------//
        public const string PROBEIDENTIFYCOMMAND = "PI"; //eProbe type and sub type
        public const string VNCOMMAND = "VN"; //Firmware release

        /// <summary>
        /// Both delimiters end with a space, so text matched against them must contain it too, and
        /// what follows a match starts at the value itself.
        /// </summary>
        public const string PROBEIDENTIFYREPLY_TYPEDELIMITER = "OCEAN SEVEN: "; //Device Type delimeter
        public const string PROBEIDENTIFYREPLY_HWREVISIONDELIMITER = "Revision: "; //HW Revision delimeter

        //---------- NEW PROBE Commands ---------------------------//        
        public const string FIRMWAREVERSIONCOMMAND = "FR"; //Firmware release
        public const string VERBOSECOMMAND = "VT";
        public const string PROBESERIALNUMBERCOMMAND = "SN"; //Probe serial number
        public const string PROBESETTIMECOMMAND = "TS"; //Time setup
        public const string STOPCASTCOMMAND = "SO"; //Stop the started cast
        public const string PROBEDATAFORMATCOMMAND = "DF"; //Data format
        public const string PROBEMEMORYSTATUSCOMMAND = "MS"; //Memory status
        public const string CASTSTATUSCOMMAND = "CS"; //Cast status
        public const string PROBESENSORSTATUSCOMMAND = "SS"; //Sensor status
        public const string CASTDATASETCOMMAND = "CD"; //Data set
        /// <summary>
        /// A single control character rather than two letters; VERIFYBAUDRATECOMMAND below holds
        /// the identical value.
        /// </summary>
        public const string NOVERBOSECOMMAND = "\x14";
        public const string TIMEDACQUISITIONCOMMAND = "TA";
        public const string ROSETTECOMMAND = "RP";
        public const string CACOMMAND = "CA";
        public const string RBCOMMAND = "RB";
        public const string RSCOMMAND = "RS";
        public const string RTCOMMAND = "RT";
        public const string LINEARPROFILESCOMMAND = "LP";
        public const string CONTINUOUSACQCOMMAND = "CO";
        public const string CONDITIONALACQCOMMAND = "CN";
        public const string BURSTSAMPLINGCOMMAND = "BU";
        public const string SVPPROFILERSETCOMMAND = "SV";
        public const string HIGHSPEEDCOMMAND = "HS";
        public const string BATTERYSMARTCOMMAND = "BS";
        public const string DEFAULTSPEEDCOMMAND = "DS";
        public const string VERIFYBAUDRATECOMMAND = "\x14"; //No Verbose mode

        //---------- PROBE COMMAND RELPY DEFINITION ---------------//
        public const string CASTDATASETUPLOADCOMMANDREPLYSUCCESS = "ER 012";
        public const string CASTDATASETUPLOADCOMMANDREPLYFAILURE = "ER 011";
        public const string CASTSTATUSDELETEDCOMMANDREPLY = "ER 052";

        public const string PROBECOMMANDREPLYSUCCESS = "ER 000";
        /// <summary>
        /// Reply line counts: identify, timed and burst acquisition each give 3 lines, and the
        /// default for other commands is 1.
        /// </summary>
        public const int PROBEIDENTIFYCOMMANDREPLYLINES = 3;
        public const int TIMEDACQUISITIONCOMMANDREPLYLINES = 3;
        public const int BURSTACQUISITIONCOMMANDREPLYLINES = 3;
        public const int DEFAULTPROBECOMMANDREPLYLINES = 1;

        public const int DEVICEMEMORYSTATUSCOMMANDREPLYDATA = 9;
        public const int CASTSTATUSCOMMANDREPLYDATA = 6;

        //---------- DEFAULT SETTINGS--------------------------------//
        public const string DEFAULT_BACKGROUND = "#FFFFFFFF";
        public const string DEFAULT_FOREGROUND = "#FF000000";
        public const string DEFAULT_FONTSIZE = "12";
        public const string DEFAULT_LANGUAGE = "English";

        //---------- CAST TYPE IDENTIFY ---------------------------------//
        public const string ID_TIMEDCAST = "T";
        public const string ID_LINEARCAST = "L";
        public const string ID_CONTINUOUSCAST = "C";
        public const string ID_CONDITIONALCAST = "D";
        public const string ID_BURSTCAST = "B";
        public const string ID_SVPCAST = "S";

        //---------- DEFAULT UNATTENDED CAST SETTINGS ---------------------//
        public const string DEFAULT_UNATTENDEDCAST_LOCALTIME = "LOCAL";
        /// <summary>
        /// Durations use hh:mm:ss; read with TimeSpan.Parse, 00:10:00 is ten minutes.
        /// </summary>
        public const string DEFAULT_UNATTENDEDCAST_TIMEDSTARTTIME = "13:30:00";
        public const string DEFAULT_UNATTENDEDCAST_TIMEDTIMEINTERVAL = "00:10:00";
        public const string DEFAULT_UNATTENDEDCAST_TIMEDNUMSAMPLES = "1";
        public const string DEFAULT_UNATTENDEDCAST_TIMEDNUMACQUISITIONS = "2000";
        public const string DEFAULT_UNATTENDEDCAST_TIMEDSWITCHOFF = "TRUE";
        public const string DEFAULT_UNATTENDEDCAST_LINEARNUMSAMPLES = "1";
        public const string DEFAULT_UNATTENDEDCAST_PRESSURESTEP = "1.0";
        public const string DEFAULT_UNATTENDEDCAST_MEASURESFORSEC = "10";
        public const string DEFAULT_UNATTENDEDCAST_MONITORINGTIMEOUT = "00:10:00";
        public const string DEFAULT_UNATTENDEDCAST_TRIGGER = "1.0";
        public const string DEFAULT_UNATTENDEDCAST_BURSTSTARTTIME = "13:30:00";
        public const string DEFAULT_UNATTENDEDCAST_BURSTTIMEINTERVAL = "00:10:00";
        public const string DEFAULT_UNATTENDEDCAST_BURSTNUMCYCLES = "10";
        public const string DEFAULT_UNATTENDEDCAST_BURSTNUMSAMPLES = "1";
        public const string DEFAULT_UNATTENDEDCAST_ROSETTETIMEFACTOR = "00:10:00";
        public const string DEFAULT_UNATTENDEDCAST_ROSETTENUMBOTTLES = "12";
        public const string DEFAULT_UNATTENDEDCAST_ROSETTEBOTTLEFIRE = "1";
        public const string DEFAULT_UNATTENDEDCAST_ROSETTEREVERSEDEPTH = "1";
        public const string DEFAULT_UNATTENDEDCAST_ROSETTEDEPTHSTEP = "1";

        //---------- DEFAULT CHARTTCAST SETTINGS ---------------------//
        public const string DEFAULT_CHARTCAST_TARGETFOLDER = "";
        public const string DEFAULT_CHARTCAST_TXTFILENAME = "ChartData";

        //---------- PROBE DEVICE FOLDER PATH-------------------------------------------//
        public const string DEVICES_ROOTPATH = ".\\Configuration\\";

        //---------- PROBE DATA HEADER DEFINITION -------------------------------------------//
        public const string MEASUREMENTDATE = "Date";
        public const string MEASUREMENTTIME = "Time";
        /// <summary>
        /// Unit labels for the Date and Time headers: day-month-year and hour:minute:second.
        /// </summary>
        public const string MEASUREMENTDATEUNIT = "[D-M-Y]";
        public const string MEASUREMENTTIMEUNIT = "[h:m:s]";

        //---------- PROBE DEFINITION ------------------------------------------------//
        public const int CASTDATASET_STARTINGOFFSET = 7;

        //---------- SVP CAST -----------------------------------------------------//
        public const string DEFAULT_SVPPROFILING_PRESSURESTART = "1";
        public const string DEFAULT_SVPPROFILING_PRESSURESTOP = "1";
        public const string DEFAULT_SVPPROFILING_PRESSURESTEP = "1";
        public const string DEFAULT_SVPPROFILING_DOWNWARD = "TRUE";
        public const string DEFAULT_SVPPROFILING_UPWARD = "FALSE";
        public const string DEFAULT_SVPPROFILING_SVPFORMAT = "FALSE";
        public const string DEFAULT_SVPPROFILING_ASVPFORMAT = "FALSE";
        public const string DEFAULT_SVPPROFILING_LATITUDE = "45.000000";
        public const string DEFAULT_SVPPROFILING_LONGITUDE = "9.000000";
        public const string DEFAULT_SVPPROFILING_RADII = "1";
        public const string DEFAULT_SVPPROFILING_CASTNAME = "SVP";

        /// <summary>
        /// Sensor codes are three-digit strings so leading zeros survive; as ints, 000 and 016
        /// would become 0 and 16.
        /// </summary>
        public const string DEPTH_SENSOR_CODE = "000";
        public const string SOUND_VELOCITY_SENSOR_CODE = "016";

        public const string SVP_FORMAT_HEADER = "[SVP_VERSION_2.0]";
        public const string ASVP_FORMAT_HEADER = "SoundVelocity";

        public const string ASVP_VERSION = @"1.01";
        public const string ASVP_SOURCE = @"JALDABEX";
        public const string ASVP_HIST = @"PN";

        //---------- ADVANCED SETTINGS -----------------------------------------------------//
        public const int DEFAULT_ADVANCED_MAXSERIALANSWERTIME = 1000;
        public const int DEFAULT_ADVANCED_REPEATCOMMANDRETRY = 10;
        public const int DEFAULT_ADVANCED_MAXVISUALIZEDLINES = 200;
        public const int DEFAULT_ADVANCED_DELAYBETWEENRETRY = 1000;
        public const int DEFAULT_ADVANCED_DELAYRETRYCOMPORTRECONNECT = 5000;
        public const int DEFAULT_ADVANCED_TIMEOUTCOMPORTRECONNECT = 30;
        public const int DEFAULT_ADVANCED_TIMEOUTBSREPEAT = 30;
        public const int DEFAULT_ADVANCED_TIMEOUTBSICON = 2;
    }
}
