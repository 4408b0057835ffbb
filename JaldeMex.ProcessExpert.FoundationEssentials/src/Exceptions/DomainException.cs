/*
 * A ServerException that keeps the base GenerateFault, since it does not override it, unlike the
 * other exceptions here.
 */
using System;

namespace JaldeMex.ProcessExpert.FoundationEssentials.Exceptions
{
    /// <summary>A rule of the domain refused the job.</summary>
    public class DomainException : ServerException
    {
        /// <summary>
        /// There is no parameterless constructor, so every DomainException has a message.
        /// </summary>
        public DomainException(string message)
            : base(message)
        {
        }

        public DomainException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
