namespace WpfTerminal.Model.DataSourceModel
{
    //Enumeration to define the possibility status of the data source
    public enum DATASOURCESTATUS
    {
        /// <summary>
        /// OPEN is 0, so an uninitialised status field reads OPEN, not CLOSED.
        /// </summary>
        OPEN, // Open Data Source
        CLOSED, // Closed Data Source
    }
}
