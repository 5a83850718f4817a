/*
 * Splits data-source handling into a request side and a callback side: Connect takes the object to
 * notify, and IDataSourceServiceNotify has OnConnect, OnDisconnect and OnManageCommand to mirror
 * the three requests, each with an ERROR code, plus OnChangeOfSourceData for incoming data.
 * eAPPLICATIONCOMMAND lists the command kinds a caller can ask for.
 */
using WpfTerminal.Helpers;

namespace WpfTerminal.Model.DataSourceModel
{
    //Service that manages different data source
    public interface IDataSourceService
    {
        void Connect(IDataSourceServiceNotify notifyObject);
        void Disconnect();
        void ManageCommand(CommandObject command);
    }

    //Service for the connection/disconnection proocess for serial/socket port
    public interface IDataSourceServiceNotify
    {
        void OnConnect(DataSourceBase dataSource, ERROR error);
        void OnDisconnect(DataSourceBase dataSource, ERROR error);
        void OnManageCommand(CommandObject command, ERROR error);
        /// <summary>
        /// sourceData is typed object, so the receiver has to cast it to whatever the source
        /// actually delivers.
        /// </summary>
        void OnChangeOfSourceData(DataSourceBase dataSource, object sourceData, ERROR error);
    }

    //Enumeration of command
    public enum eAPPLICATIONCOMMAND
    {
        /// <summary>
        /// INVALID is the zero value, so an uninitialised eAPPLICATIONCOMMAND reads as INVALID.
        /// </summary>
        INVALID,
        PRESSEDKEY,
        NOVERBOSE,
        VERBOSE,
        FIRMWARERELEASE,
        PROBEIDENTIFY,
        PROBESERIALNUMBER,
        PROBESETTIME,
        STOPCAST,
        PROBEDATAFORMAT,
        PROBEMEMORYSTATUS,
        PROBEMEMORYSTATUSCHART,
        PROBEMEMORYSTATUSSVP,
        CASTSTATUS,
        CASTSTATUSCHART,
        CASTSTATUSSVP,
        PROBESENSORSTATUS,
        CASTDATASET,
        CASTDATASETCHART,
        CASTDATASETSVP,
        APPLICATIONCOMMAND_LENGTH,
        TIMEDACQUISITION,
        ROSETTECOMMAND,
        SENSORSIDENTIFY,
        MEMORYIDENTIFY,
        LINEARPROFILES,
        CONTINUOUSACQ,
        CONDITIONALACQ,
        BURSTSAMPLING,
        TELEMETRYTESTPI,
        TELEMETRYTESTVN,
        TELEMETRYTESTSN,
        TELEMETRYTESTDF,
        TELEMETRYTESTFR,
        TELEMETRYTESTCA,
        TELEMETRYTESTRB,
        TELEMETRYTESTRT,
        TELEMETRYTESTRS,
        TELEMETRYTESTSS,
        PROFILERSETSVP,
        HIGHSPEED,
        BATTERYSMART,
        DEFAULTSPEED,
        VERIFYBAUDRATE
    }
}
