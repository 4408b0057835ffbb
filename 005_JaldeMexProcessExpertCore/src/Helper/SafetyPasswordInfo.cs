using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Core.Helper
{
    /// <summary>
    /// Class to represent entity related password information
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Core.Helper")]
    public class SafetyPasswordInfo
    {   
        /// <summary>
        /// Gets or sets the entity Identifier
        /// </summary>
        [DataMember]
        public string EntityIdentifier { get; set; }

        /// <summary>
        /// Gets or sets the Entity password
        /// </summary>
        [DataMember]
        public string EntityPassword { get; set; }

        /// <summary>
        /// Gets or sets a value indicating entity password verification status.
        /// </summary>
        [DataMember]
        public bool IsPasswordVerificationSuccess { get; set; } 
    }
}
