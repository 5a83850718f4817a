/*
 * Pairs an application command with its parameters, both fixed at construction, and carries a
 * settable result slot that starts as null.
 */
namespace WpfTerminal.Model.DataSourceModel
{
    public class CommandObject
    {
        public CommandObject(eAPPLICATIONCOMMAND command, object parameters)
        {
            _command = command;
            _parameters = parameters;
            _commandResults = null;
        }
        public eAPPLICATIONCOMMAND Command { get { return _command; } }
        public object Parameters { get { return _parameters; } }

        private object _commandResults;
        public object CommandResults { get { return _commandResults; } set { _commandResults = value; } }

        public void Reset()
        {
            // Only the command is cleared to INVALID; the parameters and any stored result keep
            // their values.
            _command = eAPPLICATIONCOMMAND.INVALID;
        }

        private eAPPLICATIONCOMMAND _command;
        private object _parameters;
    }
}
