namespace WpfTerminal.Model.DataSourceModel
{
    //Enumeration to define the possibility type of the data source
    public enum DATASOURCETYPE
    {
        /// <summary>
        /// SERIAL is 0, which is also the default value.
        /// </summary>
        SERIAL, // Serial Data Source
        SOCKET // Socket Data Source
    }
}
