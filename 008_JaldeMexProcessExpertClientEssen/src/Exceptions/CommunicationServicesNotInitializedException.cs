/*
 * Exception whose Message is always the fixed resource text ExCommnSvcNotInitialized.
 */
namespace JaldeMex.ProcessExpert.ClientEssentials.Exceptions
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using CommonResources.Resources;

    [Serializable]
    [SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors", Justification = "This exception does not require other constructors")]
    public class CommunicationServicesNotInitializedException : Exception
    {
        /// <summary>
        /// Because Message is overridden, the base message is never used, so this resource text is
        /// what handlers and loggers see.
        /// </summary>
        public override string Message
        {
            get
            {
                return TextResources.ExCommnSvcNotInitialized;
            }
        }

        public CommunicationServicesNotInitializedException()
        {
        }
    }
}
