/*
 * Result codes for notify callbacks; NO_ERROR is zero, the default value.
 */
namespace WpfTerminal.Helpers
{
    //Error Enumerator
    public enum ERROR
    {
        NO_ERROR,
        CONNECT_ERROR,
        DISCONECT_ERROR,
        COMMAND_ERROR,
        COMMUNICATIONPORT_ERROR,
        OPEN_CONNEXION_FAILED,
        CLOSE_CONNEXION_FAILED
    }
}
