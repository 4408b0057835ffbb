using System.Diagnostics.CodeAnalysis;
using JaldeMex.ProcessExpert.FoundationEssentials.FaultContracts;

namespace JaldeMex.ProcessExpert.Topology
{
    /// <summary>
    /// This is the only exception here that maps to its own fault contract.
    /// </summary>
    [SuppressMessage("Microsoft.Design","CA1032:ImplementStandardExceptionConstructors",Justification = "Other constructors are not required now")]
    /// <summary>
    /// this exception is generic for all Mismatch exceptions that occur between PC and SE.
    /// There are 2 ways to stop the OPC deployment if this exception occurs
    /// (1) FaultContract OR (2) Feedback. Feedback cannot be used if
    /// the execution requested was in DONT_CONFIRM mode
    /// In Fault way, please include the exception message and operation
    /// it occurred.
    /// </summary>
    public class TargetSignatureMismatchException : DeploymentExecutionException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TargetSignatureMismatchException"/> class.
        /// </summary>
        /// <param name="message">The message that indicates the reason this exception was thrown.</param>
        /// <param name="operation">Operation during which exception is thrown</param>
        public TargetSignatureMismatchException(string message, string operation)
            : base(message, operation)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TargetSignatureMismatchException"/> class.
        /// </summary>
        /// <param name="message"></param>
        public TargetSignatureMismatchException(string message)
            : base(message)
        {
        }
        /// <summary>
        /// GenerateFault
        /// </summary>
        /// <returns>Returns the fault</returns>
        public override ServerInternalFault GenerateFault()
        {
            // Message and Operation are copied so a client can report both.
            return new TargetSignatureMismatchExceptionFault
            {
                Message = this.Message,
                Operation = this.Operation
            };
        }
    }
}
