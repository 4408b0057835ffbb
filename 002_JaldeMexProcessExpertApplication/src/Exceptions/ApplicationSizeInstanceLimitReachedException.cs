#region Using Declarations

using System;
using Faults = JaldeMex.ProcessExpert.Application.FaultContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Exceptions;
using JaldeMex.ProcessExpert.FoundationEssentials.FaultContracts;

#endregion

namespace JaldeMex.ProcessExpert.Application.Exceptions
{
    /// <summary>
    /// An exception to indicate that the instantiated application graph has reached the maximum allowed size. So instance cannot be added or the new graph cannot be created.
    /// </summary>
    [Serializable]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors", Justification = "Other constructor overloads are not required")]
    public class ApplicationSizeInstanceLimitReachedException : DataValidationException
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="JaldeMex.ProcessExpert.Application.Exceptions.ApplicationSizeInstanceLimitReachedException"/> class with a specified error message.
        /// </summary>
        /// <param name="message">The message.</param>
        public ApplicationSizeInstanceLimitReachedException(string message) : base(message)
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// Generates a fault for the ApplicationSizeInstanceLimitReachedException
        /// </summary>
        /// <returns><see cref="Faults.ApplicationSizeInstanceLimitReachedFault"/></returns>
        public override ServerInternalFault GenerateFault()
        {
            // Only the message crosses to the client; the fault carries no instance count or limit
            // value.
            return new Faults.ApplicationSizeInstanceLimitReachedFault
            {
                Message = Message
            };
        }

        #endregion
    }
}
