/*
 * Shapes a configuration outcome as a Result that carries a list of warning strings and a list of
 * error entries, each entry holding only an error-type string. Neither list is initialized, so
 * either may arrive null as well as empty.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.Topology.Commands
{
    [DataContract(Name = "ConfigurationErrorMessage", Namespace = "JaldeMex.ProcessExpert.Topology.Commands")]
    public partial class ConfigurationErrorMessage 
    {

        /// <summary>
        /// Error Type for the Error 
        /// </summary>
        private string _errortype;

        /// <summary>
        /// Error Type for the Error
        /// </summary>
        [DataMember(Name = "ErrorType")]
        public string ErrorType
        {
            get { return _errortype; }
            set
            {
                // Stored unchanged; the type is free text and is not validated here.
                _errortype = value;
            }
        }
    }

    [DataContract(Name = "ConfigurationResult", Namespace = "JaldeMex.ProcessExpert.Topology.Commands")]
    public partial class ConfigurationResult : JaldeMex.ProcessExpert.FoundationEssentials.DataContracts.Result
    {
        #region DataContract Members

        /// <summary>
        /// Warning Details List
        /// </summary>
        private List<string> _warningdetails;

        /// <summary>
        /// Warning Details List
        /// </summary>
        [DataMember(Name = "WarningDetails")]
        public List<string> WarningDetails
        {
            get { return _warningdetails; }
            set
            {
                _warningdetails = value;
            }
        }

        /// <summary>
        /// Null until assigned. DataMember does not set IsRequired, so a message that lacks the
        /// ErrorResults element also deserializes with this null.
        /// </summary>
        private List<ConfigurationErrorMessage> _errorresults;

        [DataMember(Name = "ErrorResults")]
        public List<ConfigurationErrorMessage> ErrorResults
        {
            get { return _errorresults; }
            set
            {
                _errorresults = value;
            }
        }

        #endregion DataContract Members
    }
}
