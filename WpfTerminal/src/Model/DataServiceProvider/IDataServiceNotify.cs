/*
 * Turns six data-service notifications into events. IDataServiceNotify declares callbacks for
 * subscribe, unsubscribe, data-source connect and disconnect, source-data change and command send.
 * DataServiceNotify implements each one explicitly by raising the event of the same name with the
 * same arguments. Because the implementations are explicit, a producer must call them through an
 * IDataServiceNotify reference, while consumers attach handlers to the public events on the
 * concrete class. Every forwarder first checks its event for null, so a notification with no
 * handlers attached does nothing.
 */
using static WpfTerminal.Model.DataServiceProvider.DataServiceNotify;

namespace WpfTerminal.Model.DataServiceProvider
{
    /// <summary>
    /// 数据服务商通知接口定义，以便通知
    /// 相关对象更新数据
    /// </summary>
    public interface IDataServiceNotify
    {
        /// <summary>
        /// 提供发送通知的接口
        /// </summary>
        /// <param name="error"></param>
        void OnSubscribe(Helpers.ERROR error);
        /// <summary>
        /// 提供发送取消订阅的接口
        /// </summary>
        void OnUnsubscribe();
        /// <summary>
        /// 提供发送数据源链接成功或失败的通知接口
        /// </summary>
        /// <param name="dataSource"></param>
        /// <param name="error"></param>
        void OnConnectDataSource(
           DataSourceModel.DataSourceBase dataSource,
           Helpers.ERROR error);
        /// <summary>
        /// 提供发送数据源断开链接成功的通知接口
        /// </summary>
        /// <param name="dataSource"></param>
        void OnDisconnectDataSource(
           DataSourceModel.DataSourceBase dataSource);
        /// <summary>
        /// 提供发送数据源获取原始数据变更或失败的通知接口
        /// </summary>
        /// <param name="dataSource"></param>
        /// <param name="sourceData"></param>
        /// <param name="error"></param>
        void OnChangeOfSourceData(
            DataSourceModel.DataSourceBase dataSource,
            object sourceData,
            Helpers.ERROR error);

        /// <summary>
        /// 提供发送指令通知的接口
        /// </summary>
        /// <param name="command"></param>
        /// <param name="error"></param>
        void OnSendCommand(
           DataSourceModel.CommandObject command,
           Helpers.ERROR error);
    }
    /// <summary>
    /// 数据服务商通知类，负责通知数据服务提供者
    /// 处理订阅事件或取消订阅事件时执行的操作
    /// </summary>
    public class DataServiceNotify : IDataServiceNotify
    {
        /// <summary>
        /// Each delegate mirrors the parameter list of its interface method one for one, so a
        /// handler receives exactly what the producer passed, including the error value that
        /// reports success or failure.
        /// </summary>
        public delegate void OnSubscribeEventHandler(Helpers.ERROR error);
        public event OnSubscribeEventHandler OnSubscribeEvent;
        public delegate void OnUnsubscribeEventHandler();
        public event OnUnsubscribeEventHandler OnUnsubscribeEvent;
        public delegate void OnConnectDataSourceEventHandler(
            DataSourceModel.DataSourceBase dataSource,
            Helpers.ERROR error);
        public event OnConnectDataSourceEventHandler OnConnectDataSourceEvent;
        public delegate void OnDisconnectDataSourceEventHandler(
          DataSourceModel.DataSourceBase dataSource);
        public event OnDisconnectDataSourceEventHandler OnDisconnectDataSourceEvent;
        public delegate void OnChangeOfSourceDataHandler(
          DataSourceModel.DataSourceBase dataSource,
            object sourceData,
            Helpers.ERROR error);
        /// <summary>
        /// The payload arrives typed as object, so a handler has to cast sourceData to the type it
        /// expects before using it.
        /// </summary>
        public event OnChangeOfSourceDataHandler OnChangeOfSourceDataEvent;

        public delegate void OnSendCommandEventHandler(
           DataSourceModel.CommandObject command,
           Helpers.ERROR error);
        public event OnSendCommandEventHandler OnSendCommandEvent;

        /// <summary>
        /// Being an explicit implementation, this method is not reachable from a DataServiceNotify
        /// variable, only through the interface. Attached handlers run synchronously on the
        /// caller's thread, in the order they were attached.
        /// </summary>
        void IDataServiceNotify.OnSubscribe(Helpers.ERROR error)
        {
            if (OnSubscribeEvent != null)
            {
                OnSubscribeEvent(error);
            }
        }

        void IDataServiceNotify.OnUnsubscribe()
        {
            if (OnUnsubscribeEvent != null)
            {
                this.OnUnsubscribeEvent();
            }
        }

        void IDataServiceNotify.OnConnectDataSource(DataSourceModel.DataSourceBase dataSource, Helpers.ERROR error)
        {
            if (OnConnectDataSourceEvent != null)
            {
                OnConnectDataSourceEvent(dataSource, error);
            }
        }

        void IDataServiceNotify.OnDisconnectDataSource(DataSourceModel.DataSourceBase dataSource)
        {
            if (OnDisconnectDataSourceEvent != null)
            {
                this.OnDisconnectDataSourceEvent(dataSource);
            }
        }

        void IDataServiceNotify.OnChangeOfSourceData(DataSourceModel.DataSourceBase dataSource, object sourceData, Helpers.ERROR error)
        {
            if (OnChangeOfSourceDataEvent != null)
            {
                // dataSource, sourceData and error are passed through untouched, so a failed read
                // still reaches the handlers together with whatever sourceData the producer
                // supplied.
                OnChangeOfSourceDataEvent(dataSource, sourceData, error);
            }
        }

        void IDataServiceNotify.OnSendCommand(DataSourceModel.CommandObject command, Helpers.ERROR error)
        {
            if (OnSendCommandEvent != null)
            {
                OnSendCommandEvent(command, error);
            }
        }

    }
}
