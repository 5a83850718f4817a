using WpfTerminal.Model.DataModel;

namespace WpfTerminal.ViewModel
{
    /// <summary>
    /// The main window's view model.
    /// </summary>
    public class MainViewModel : BaseViewModel
    {
        #region Static Members

        /// <summary>
        /// The program's settings, read by the data sources and the dialogs.
        /// </summary>
        public static ConfigurationData configuration;

        /// <summary>
        /// Set by the worker thread from the probe's answer to an acquisition program.
        /// </summary>
        public static volatile bool ProgramUnattendedOK;

        #endregion // Static Members
    }
}
