using System.Diagnostics.CodeAnalysis;

namespace JaldeMex.ProcessExpert.Topology
{
    /// <summary>
    /// GenerateFault is not overridden here, so clients receive whatever fault
    /// DeploymentExecutionException produces.
    /// </summary>
    [SuppressMessage("Microsoft.Design","CA1032:ImplementStandardExceptionConstructors",Justification = "Other constructors are not required now")]
    /// <summary>
    /// This exception when thrown during transfer and SE does not confirm
    /// the execution on its side after asking for consuming the message.
    /// </summary>
    public class EngineExecutionNotConfirmedException : DeploymentExecutionException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="EngineExecutionNotConfirmedException"/> class.
        /// </summary>
        /// <param name="message">The message that indicates the reason this exception was thrown.</param>
        /// <param name="operation">Operation during which exception is thrown</param>
        public EngineExecutionNotConfirmedException(string message, string operation)
            : base(message, operation)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="EngineExecutionNotConfirmedException"/> class.
        /// </summary>
        /// <param name="message"></param>
        public EngineExecutionNotConfirmedException(string message)
            : base(message)
        {
        }
    }
}
