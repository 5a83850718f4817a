/*
 * Turns the four IDataSourceServiceNotify callbacks into public events. Each interface method
 * raises its matching event with the same arguments, so listeners subscribe to the events while
 * data sources call through the interface.
 */
using WpfTerminal.Helpers;

namespace WpfTerminal.Model.DataSourceModel
{
    /// <summary>
    /// The interface methods are implemented explicitly, so they can be called only through an
    /// IDataSourceServiceNotify reference, not on a DataSourceServiceNotify variable.
    /// </summary>
    public class DataSourceServiceNotify : IDataSourceServiceNotify
    {
        //events
        public delegate void OnConnectEventHandler(DataSourceBase dataSource, ERROR error);
        public event OnConnectEventHandler OnConnectEvent;

        public delegate void OnDisconnectEventHandler(DataSourceBase dataSource, ERROR error);
        public event OnDisconnectEventHandler OnDisconnectEvent;

        public delegate void OnManageCommandEventHandler(CommandObject command, ERROR error);
        public event OnManageCommandEventHandler OnManageCommandEvent;

        public delegate void OnChangeOfSourceDataHandler(DataSourceBase dataSource, object sourceData, ERROR error);
        public event OnChangeOfSourceDataHandler OnChangeOfSourceDataEvent;

        //functions
        void IDataSourceServiceNotify.OnConnect(DataSourceBase dataSource, ERROR error)
        {
            // With no subscriber the event is null and the call is skipped, so a notification sent
            // before anyone listens is lost.
            if (OnConnectEvent != null)
                OnConnectEvent(dataSource, error);
        }

        void IDataSourceServiceNotify.OnDisconnect(DataSourceBase dataSource, ERROR error)
        {
            if (OnDisconnectEvent != null)
                OnDisconnectEvent(dataSource, error);
        }

        void IDataSourceServiceNotify.OnManageCommand(CommandObject command, ERROR error)
        {
            if (OnManageCommandEvent != null)
                OnManageCommandEvent(command, error);
        }

        void IDataSourceServiceNotify.OnChangeOfSourceData(DataSourceBase dataSource, object sourceData, ERROR error)
        {
            if (OnChangeOfSourceDataEvent != null)
                OnChangeOfSourceDataEvent(dataSource, sourceData, error);
        }
    }
}
