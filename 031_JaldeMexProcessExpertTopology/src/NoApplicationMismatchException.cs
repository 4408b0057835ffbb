using System.Diagnostics.CodeAnalysis;
using JaldeMex.ProcessExpert.FoundationEssentials.FaultContracts;

namespace JaldeMex.ProcessExpert.Topology
{
    /// <summary>
    /// GenerateFault is not overridden here, so the fault sent is the one produced by
    /// DeploymentExecutionException.
    /// </summary>
    [SuppressMessage("Microsoft.Design","CA1032:ImplementStandardExceptionConstructors",Justification = "Other constructors are not required now")]
    /// <summary>
    /// This exception is thrown when there are no engines relevant to the 
    /// transfer execution from PC to SE for that device
    /// - e.g. GetOperatingMode is to be executed but there is no relevant
    /// engine which handles this.
    /// There are 2 ways to stop the OPC deployment if this exception occurs
    /// (1) FaultContract OR (2) Feedback. Feedback cannot be used if
    /// the execution requested was in DONT_CONFIRM mode
    /// In Fault way, please include the exception message and operation
    /// it occurred.
    /// </summary>
    public class NoApplicationMismatchException : DeploymentExecutionException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="NoApplicationMismatchException"/> class.
        /// </summary>
        /// <param name="message">The message that indicates the reason this exception was thrown.</param>
        /// <param name="operation">Operation during which exception is thrown</param>
        public NoApplicationMismatchException(string message, string operation)
            : base(message, operation)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="NoApplicationMismatchException"/> class.
        /// </summary>
        /// <param name="message"></param>
        public NoApplicationMismatchException(string message)
            : base(message)
        {
        }
    }
}
