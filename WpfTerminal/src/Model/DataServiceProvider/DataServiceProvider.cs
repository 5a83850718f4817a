/*
 * Client-facing interface: register a notify object, attach or detach a DataSourceBase, and pass
 * CommandObject requests on.
 */
using WpfTerminal.Helpers;
using WpfTerminal.Model.DataSourceModel;

namespace WpfTerminal.Model.DataServiceProvider
{
    //Interface for DataServiceProvider
    public interface IDataService
    {
        void Subscribe(IDataServiceNotify notifyObject);
        void Unsubscribe();

        void ConnectDataSource(DataSourceBase dataSource);
        void DisconnectDataSource();

        void SendCommand(CommandObject command);
    }
}
