namespace WpfTerminal.Dialogs.MessageDialogService
{
    /// <summary>
    /// Shows the message with WPF's message box; the enums of IMessageDialogService mirror WPF's
    /// value for value.
    /// </summary>
    public class MessageDialogService : IMessageDialogService
    {
        public MessageBoxResult ShowMessageBox(string message, string caption, MessageBoxButton buttons, MessageBoxIcon icon)
        {
            return (MessageBoxResult)System.Windows.MessageBox.Show(message, caption,
                (System.Windows.MessageBoxButton)buttons, (System.Windows.MessageBoxImage)icon);
        }
    }
}
