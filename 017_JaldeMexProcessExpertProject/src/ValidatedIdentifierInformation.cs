namespace JaldeMex.ProcessExpert.Project
{
    using System.Runtime.Serialization;
    using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

    /// <summary>
    /// Specifies the validated identifier information.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Project")]
    public class ValidatedIdentifierInformation : Result
    {
        /// <summary>
        /// Gets or sets the error message.
        /// </summary>
        [DataMember]
        public string ErrorMessage { get; set; }

        /// <summary>
        /// Gets or sets a value indicating validitity.
        /// </summary>
        [DataMember]
        public bool IsValid { get; set; }
    }
}
