using System;

namespace WpfTerminal.ViewModel
{
    //Enumeration to define the all possible status of the application
    public enum APPLICATIONSTATUS
    {
        SUBSCRIBING,
        SUBSCRIBED,
        SUBSCRIBE_ERROR,
        UNSUBSCRIBING,
        UNSUBSCRIBED,
        CONNECTING,
        CONNECTED,
        CONNECTION_ERROR,
        DISCONNECTING,
        DISCONNECTED,
        DATAREQUESTING,
        DATAEXCHANGE_ERROR,
        /// <summary>
        /// Int32.MaxValue keeps UNDEFINED clear of the sequential states, so new states can be
        /// added before it without a clash.
        /// </summary>
        UNDEFINED = Int32.MaxValue //Undefined
    }
}
