using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using JaldeMex.ProcessExpert.FoundationEssentials.Exceptions;

namespace JaldeMex.ProcessExpert.Solver
{
    /// <summary>
    /// Exception to indicate a solve stack overflow.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors", Justification = "Other constructors are not required now")]
    [SuppressMessage("Microsoft.Usage", "CA2237:MarkISerializableTypesWithSerializable", Justification = "Not marking Serializable now")]
    public class SolverStackOverflowException : ServerException
    {
        /// <summary>The exception of the parameter logging stack.</summary>
        public List<string> ParameterStackInfo { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="SolverStackOverflowException" /> class.
        /// </summary>
        /// <param name="message">The message.</param>
        public SolverStackOverflowException(string message)
            : base(message)
        {
            // Starts empty and is never null, so code that catches this can append trace entries
            // or read Count without a null check; an exception built this way carries no entries
            // until something adds them.
            ParameterStackInfo = new List<string>();
        }
    }
}
