/*
 * Dialog outcome; Undefined is first, so default(DialogResult) is Undefined.
 */
namespace WpfTerminal.Dialogs.DialogService
{
    public enum DialogResult
    {
        Undefined,
        Yes,
        No,
        Ok,
        Cancel
    }
}
