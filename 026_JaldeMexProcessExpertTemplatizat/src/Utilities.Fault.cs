/*
 * Two server exceptions for the duplicate-template-cancelled and template-exists cases. Each turns
 * itself into its own data-contract fault, which ServerException callers use through
 * GenerateFault, carrying the message text.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.Exceptions;
using JaldeMex.ProcessExpert.FoundationEssentials.FaultContracts;

namespace JaldeMex.ProcessExpert.Templatization
{
    /// <summary>
    /// DuplicateTemplateCancelledException 
    /// </summary>
    [SuppressMessage("Microsoft.Design",
 "CA1032:ImplementStandardExceptionConstructors",
  Justification = "Other constructor overloads are not required"),
   SuppressMessage("Microsoft.Usage",
    "CA2237:MarkISerializableTypesWithSerializable",
     Justification = "Not marking Serializable now")]
    public class DulicateTemplateCancelledException : ServerException
    {
        public DulicateTemplateCancelledException(string message)
            : base(message) { }
        public DulicateTemplateCancelledException(string message, System.Exception innerException)
            : base(message, innerException) { }
        /// <summary>
        /// Only Message is copied into the fault, so the inner exception given to the second
        /// constructor is not passed on.
        /// </summary>
        public override ServerInternalFault GenerateFault() { return new DuplicateTemplateCancelledFault { Message = this.Message }; }
    }


    /// <summary>
    /// Both fault types declare nothing of their own; the Message set by GenerateFault belongs to
    /// ServerInternalFault.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization")]
    public class DuplicateTemplateCancelledFault : ServerInternalFault { public DuplicateTemplateCancelledFault() { } }

    [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization")]
    public class TemplateExistsFault : ServerInternalFault { public TemplateExistsFault() { } }

    /// <summary>
    /// TemplateExistsException 
    /// </summary>
    [SuppressMessage("Microsoft.Design",
 "CA1032:ImplementStandardExceptionConstructors",
  Justification = "Other constructor overloads are not required"),
   SuppressMessage("Microsoft.Usage",
    "CA2237:MarkISerializableTypesWithSerializable",
     Justification = "Not marking Serializable now")]
    public class TemplateExistsException : ServerException
    {

        public TemplateExistsException(string message)
            : base(message) { }
        public TemplateExistsException(string message, System.Exception innerException)
            : base(message, innerException) { }


        /// <summary>
        /// Same pattern as the duplicate case: a TemplateExistsFault carrying only this exception's
        /// message.
        /// </summary>
        public override ServerInternalFault GenerateFault() { return new TemplateExistsFault { Message = this.Message }; }
    }
}
