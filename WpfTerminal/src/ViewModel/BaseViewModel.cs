/*
 * Base for view models that raise INotifyPropertyChanged. Each instance gets a logger named after
 * its runtime type. Subclasses raise PropertyChanged either directly through OnPropertyChanged, or
 * through SetPropertyAndNotify, which also stores the new value. CallerMemberName fills in the
 * property name when either is called from a property setter.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

using System.Runtime.CompilerServices;
using System.Windows.Threading;
using NLog;


namespace WpfTerminal.ViewModel
{
    /// <summary>
    /// base for all view-model representations in MVVM-pattern
    /// </summary>
    public abstract class BaseViewModel : INotifyPropertyChanged
    {
        protected Logger Log { get; private set; }
        #region Constructor

        public BaseViewModel()
        {
            this.Log = LogManager.GetLogger(this.GetType().FullName);
        }

        ~BaseViewModel()
        {


        }
        #endregion // Constructor

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// the method raise when a notifying property of view-model changed
        /// </summary>
        protected virtual void OnPropertyChanged([CallerMemberName]string propertyName = null)
        {
            // Copying the event to a local first means a handler removed between the null check
            // and the call cannot cause a null reference.
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                var e = new PropertyChangedEventArgs(propertyName);
                handler(this, e);
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        protected virtual bool SetPropertyAndNotify<T>(
            ref T existingValue,
            T newValue,
            [CallerMemberName] string propertyName = null)
        {
            // Uses the type's default equality comparer. Setting an equal value, such as 5 over 5,
            // stores nothing, raises nothing and returns false.
            if (EqualityComparer<T>.Default.Equals(existingValue, newValue))
            {
                return false;
            }

            existingValue = newValue;

            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }

            return true;
        }


        #endregion // INotifyPropertyChanged Members

    }
}
