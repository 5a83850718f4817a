using System;
using System.Linq.Expressions;
using System.Windows;
using WpfTerminal.ViewModel;

namespace WpfTerminal.Dialogs.DialogService
{
    /// <summary>
    /// Base of every dialog view model: keeps the caption and message the dialog was made with and
    /// the result recorded when the dialog closes.
    /// </summary>
    public abstract class DialogViewModelBase : BaseViewModel
    {
        #region Fields

        private DialogResult _userDialogResult = DialogResult.Undefined;

        #endregion // Fields

        #region Constructor

        protected DialogViewModelBase(string dialogCaption, string message)
        {
            DialogCaption = dialogCaption;
            Message = message;
        }

        #endregion // Constructor

        #region Properties

        public string DialogCaption { get; private set; }

        public string Message { get; private set; }

        public DialogResult UserDialogResult
        {
            get { return _userDialogResult; }
            private set { _userDialogResult = value; }
        }

        #endregion // Properties

        #region Methods

        /// <summary>
        /// Records the result, then closes the window when there is one.
        /// </summary>
        public void CloseDialogWithResult(Window dialog, DialogResult result)
        {
            UserDialogResult = result;
            if (dialog != null)
            {
                dialog.DialogResult = true;
            }
        }

        /// <summary>
        /// Same as the CallerMemberName form, with the property named by an expression.
        /// </summary>
        protected bool SetPropertyAndNotify<T>(ref T existingValue, T newValue, Expression<Func<T>> propertyExpression)
        {
            return SetPropertyAndNotify(ref existingValue, newValue, ((MemberExpression)propertyExpression.Body).Member.Name);
        }

        #endregion // Methods
    }
}
