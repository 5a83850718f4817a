/*
 * Gives each data model an NLog logger named after its runtime type's full name.
 */
using WpfTerminal.Helpers;

namespace WpfTerminal.Model.DataSourceModel
{
    public class SourceDataModelBase
    {
        protected NLog.Logger Log { get; private set; }

        public SourceDataModelBase()
        {
            Log = NLog.LogManager.GetLogger(this.GetType().FullName);
        }

    }
}
