/*
 * Pairs a piece of terminal text with a Guid identity. Both are fixed after construction because
 * their setters are private.
 */
using System;
using System.Security.Principal;

namespace WpfTerminal.Model.DataModel
{
    public class TerminalData
    {
        private string _data;
        private Guid _id;
        /// <summary>
        /// TERMINAL DATA
        /// </summary>
        public string Data { get => _data; private set => _data = value; }
        public Guid ID { get => _id; private set => _id = value; }

        #region CONSTRUCTOR
        public TerminalData(string data)
        {
            _data = data;
            _id = Guid.NewGuid();
        }
        /// <summary>
        /// Reusing a given ID lets a new instance keep the identity of an earlier one, while the
        /// other constructor always makes a fresh Guid.
        /// </summary>
        public TerminalData(string data, Guid id)
        {
            _data = data;
            _id = id;
        }
        #endregion
    }
}
