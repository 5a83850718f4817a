/*
 * Passes data between one data source and one subscriber. ConnectDataSource gives the source a
 * DataSourceServiceNotify and forwards its connect, disconnect, data-change and command events to
 * the subscribed IDataServiceNotify. SendCommand passes commands the other way, to the source. All
 * methods share the current source, the notify object and the subscriber in fields. Events that
 * arrive with no subscriber are dropped, so Subscribe should come first. The disconnect event
 * removes the notify object and clears the source, so a later connect starts fresh.
 */
using System;
using WpfTerminal.Helpers;

using WpfTerminal.Model.DataSourceModel;
using NLog;
using System.Windows.Controls;
using System.Windows;

namespace WpfTerminal.Model.DataServiceProvider
{
    public class DataService : IDataService
    {

        /// <summary>
        /// The single subscriber. A later Subscribe replaces it, and each forwarding handler drops
        /// its event while this is null.
        /// </summary>
        private IDataServiceNotify _notifyObj;
        protected Logger Log { get; private set; }
        private DataSourceBase _dataSource;
        /// <summary>
        /// DataSource notifies to this class
        /// </summary>
        protected DataSourceServiceNotify _dataSourceNotify;

        

        #region constructor

        public DataService()
        {
            this.Log = LogManager.GetLogger(this.GetType().FullName);
        }
        #endregion //constructor

        #region publick IDataService

        /// <summary>
        /// A null argument is ignored and any existing subscriber stays. Otherwise the object is
        /// stored and told at once of success with NO_ERROR.
        /// </summary>
        public void Subscribe(IDataServiceNotify notifyObject)
        {
            if (notifyObject != null)
            {
                this._notifyObj = notifyObject;
                this._notifyObj.OnSubscribe(WpfTerminal.Helpers.ERROR.NO_ERROR);
            }
        }
        /// <summary>
        /// Disconnects the current source first, then tells the subscriber it is unsubscribed and
        /// clears it.
        /// </summary>
        public void Unsubscribe()
        {
            if (this._dataSource != null)
            {
                this._dataSource.Disconnect();
            }
            if (this._notifyObj != null)
            {
                this._notifyObj.OnUnsubscribe();
                this._notifyObj = null;
            }
        }

        public void ConnectDataSource(DataSourceBase dataSource)
        {
            if (dataSource == null)
            {
                return;
            }

            // The source is stored before Connect runs, so it stays the current source even if
            // Connect throws.
            this._dataSource = dataSource;

            // Handlers are attached only when a new notify object is created. Reusing an existing
            // object this way avoids attaching the handlers twice, which would forward every event
            // twice.
            if (this._dataSourceNotify == null)
            {
                this._dataSourceNotify = new DataSourceServiceNotify();
                this._dataSourceNotify.OnChangeOfSourceDataEvent += new DataSourceServiceNotify.OnChangeOfSourceDataHandler(this._dataSourceNotify_OnChangeOfSourceDataEvent);
                this._dataSourceNotify.OnConnectEvent += new DataSourceServiceNotify.OnConnectEventHandler(this._dataSourceNotify_OnConnectEvent);
                this._dataSourceNotify.OnDisconnectEvent += new DataSourceServiceNotify.OnDisconnectEventHandler(this._dataSourceNotify_OnDisconnectEvent);
                this._dataSourceNotify.OnManageCommandEvent += new DataSourceServiceNotify.OnManageCommandEventHandler(this._dataSourceNotify_OnSendCommandEvent);
            }
            try
            {
                // Exceptions from Connect are caught and ignored. The subscriber learns the
                // connection result only through the OnConnectEvent handler below.
                dataSource.Connect(this._dataSourceNotify);
            }
            catch (Exception)
            {
            }

        }

        private void _dataSourceNotify_OnConnectEvent(DataSourceBase dataSource, ERROR error)
        {

            if (this._notifyObj != null)
            {
                this._notifyObj.OnConnectDataSource(dataSource, error);
            }


        }


        /// <summary>
        /// Does nothing when no source is held, and exceptions from Disconnect are ignored. The
        /// source field is cleared by the disconnect event handler, not here.
        /// </summary>
        public void DisconnectDataSource()
        {
            if (this._dataSource == null)
            {
                return;
            }

            try
            {
                this._dataSource.Disconnect();
            }
            catch (Exception)
            {

            }

        }
        /// <summary>
        /// Removing fresh delegate instances works because delegates compare equal by target and
        /// method. Clearing _dataSourceNotify makes the next ConnectDataSource build and wire a new
        /// notify object.
        /// </summary>
        private void _dataSourceNotify_OnDisconnectEvent(DataSourceBase dataSource, ERROR error)
        {

            //close link between DataSource and this DataService
            if (this._dataSourceNotify != null)
            {
                this._dataSourceNotify.OnChangeOfSourceDataEvent -= new DataSourceServiceNotify.OnChangeOfSourceDataHandler(this._dataSourceNotify_OnChangeOfSourceDataEvent);
                this._dataSourceNotify.OnConnectEvent -= new DataSourceServiceNotify.OnConnectEventHandler(this._dataSourceNotify_OnConnectEvent);
                this._dataSourceNotify.OnDisconnectEvent -= new DataSourceServiceNotify.OnDisconnectEventHandler(this._dataSourceNotify_OnDisconnectEvent);
                this._dataSourceNotify.OnManageCommandEvent -= new DataSourceServiceNotify.OnManageCommandEventHandler(this._dataSourceNotify_OnSendCommandEvent);
                this._dataSourceNotify = null;

            }


            if (this._notifyObj != null)
            {
                this._notifyObj.OnDisconnectDataSource(dataSource);
            }


            if (this._dataSource != null)
            {
                this._dataSource = null;
            }

        }

        /// <summary>
        /// The command is dropped when no source is held. Its result comes back through
        /// OnManageCommandEvent to the subscriber's OnSendCommand.
        /// </summary>
        public void SendCommand(CommandObject cmd)
        {
            if (this._dataSource != null)
            {
                this._dataSource.ManageCommand(cmd);
            }
        }
        private void _dataSourceNotify_OnSendCommandEvent(CommandObject command, ERROR error)
        {
            if (this._notifyObj != null)
            {
                this._notifyObj.OnSendCommand(command, error);
            }
        }

        private void _dataSourceNotify_OnChangeOfSourceDataEvent(DataSourceBase dataSource, object sourceData, ERROR error)
        {
            if (this._notifyObj != null)
            {
                this._notifyObj.OnChangeOfSourceData(dataSource, sourceData, error);
            }
        }



        #endregion // publick IDataService

    }
}
