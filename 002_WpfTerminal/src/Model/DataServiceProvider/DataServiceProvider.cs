using WpfTerminal.Helpers;
using WpfTerminal.Model.DataSourceModel;

namespace WpfTerminal.Model.DataServiceProvider
{
    //Interface for DataServiceProvider
    public interface IDataService
    {
        /// <summary>
        /// Each call here has a matching On... callback in IDataServiceNotify, which reports the
        /// outcome as an ERROR.
        /// </summary>
        void Subscribe(IDataServiceNotify notifyObject);
        void Unsubscribe();

        void ConnectDataSource(DataSourceBase dataSource);
        void DisconnectDataSource();

        void SendCommand(CommandObject command);
    }

    //DataViewerServiceNotify Data Service Provide Notification
    public interface IDataServiceNotify
    {
        void OnSubscribe(ERROR error);
        void OnUnsubscribe();
        void OnConnectDataSource(DataSourceBase dataSource, ERROR error);
        void OnDisconnectDataSource(DataSourceBase dataSource);
        /// <summary>
        /// sourceData is typed as object; receivers must cast it to what the data source produces.
        /// </summary>
        void OnChangeOfSourceData(DataSourceBase dataSource, object sourceData, ERROR error);
        void OnSendCommand(CommandObject command, ERROR error);
    }
}
