using System;
using System.Diagnostics.CodeAnalysis;

namespace JaldeMex.ProcessExpert.ClientEssentials.Exceptions
{
    /// <summary>
    /// Represents an Exception class for ViewModelFactory disposure
    /// </summary>
    [Serializable]
    [SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors", Justification = "This exception does not require other constructors")]
    public class ViewModelFactoryDisposedException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the ViewModelFactoryDisposedException class.
        /// </summary>
        /// <param name="message">parameter representing the message</param>
        public ViewModelFactoryDisposedException(string message)
            : base(message)
        {
        }
    }
}
