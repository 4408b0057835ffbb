using System;
using System.Diagnostics.CodeAnalysis;

namespace JaldeMex.ProcessExpert.ClientEssentials.Exceptions
{
    /// <summary>
    /// Represents an exception when the ViewModelFactory can't be captured
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors", Justification = "Other constructors are not required for this exception")]
    [Serializable]
    public class ViewModelFactoryException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the ViewModelFactoryException class.
        /// </summary>
        /// <param name="message">parameter representing the message</param>
        public ViewModelFactoryException(string message)
            : base(message)
        {
        }
    }
}
