/*
 * Defines a message-box service interface plus its own button, icon and result enums, whose
 * numbers equal those of the same-named WPF enums.
 */
using System.Windows;

namespace WpfTerminal.Dialogs.MessageDialogService
{
    public enum MessageBoxButton
    {
        OK,
        OKCancel,
        YesNoCancel = 3,
        YesNo
    }

    public enum MessageBoxIcon
    {
        None = 0,
        Hand = 0x00000010,
        Question = 0x00000020,
        Exclamation = 0x00000030,
        Asterisk = 0x00000040,
        /// <summary>
        /// Stop and Error share Hand's value, and Warning shares Exclamation's, so ToString on such
        /// a value yields only one of the aliased names.
        /// </summary>
        Stop = 0x00000010,
        Error = 0x00000010,
        Warning = 0x00000030,
        Information = 0x00000040
    }

    public enum MessageBoxResult
    {
        None = 0,
        OK = 1,
        Cancel = 2,
        Yes = 6,
        No = 7
    }

    public interface IMessageDialogService
    {
        MessageBoxResult ShowMessageBox(string message, string caption, MessageBoxButton buttons, MessageBoxIcon icon);
    }
}
