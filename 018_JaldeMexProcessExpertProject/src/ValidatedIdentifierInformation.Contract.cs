/*
 * Result subtype that reports whether an identifier passed validation, with an error message
 * alongside. IsValid defaults to false, so an instance that was never filled in reads as invalid.
 */
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Project
{
    [DataContract(Name = "ValidatedIdentifierInformation", Namespace = "JaldeMex.ProcessExpert.Project")]
    public class ValidatedIdentifierInformation : Result
    {
        /// <summary>
        /// The message and the flag are set separately. Nothing keeps ErrorMessage empty when
        /// IsValid is true.
        /// </summary>
        private string _errormessage;
        private bool _isvalid;

        [DataMember(Name = "ErrorMessage")]
        public string ErrorMessage
        {
            get
            {
                return _errormessage;
            }
            set
            {
                _errormessage = value;
            }
        }

        [DataMember(Name = "IsValid")]
        public bool IsValid
        {
            get
            {
                return _isvalid;
            }
            set
            {
                _isvalid = value;
            }
        }
    }
}
