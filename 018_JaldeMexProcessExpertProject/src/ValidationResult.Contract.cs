/*
 * Collects the validation and analysis messages for one group and project into a serializable
 * record. The validation errors, validation warnings and information messages are lists of
 * strings. The analyze error, analyze warning and tag start digit warning are single strings, so a
 * producer can append many entries of the first kind but sets only one value of the second. The
 * group name, project identifier and project type label the record. No member is derived from
 * another and none is checked, so a consumer must handle null lists and null strings.
 */
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using System.Runtime.Serialization;
using System.Collections.Generic;

namespace JaldeMex.ProcessExpert.Project
{
    [DataContract(Name = "ValidationResult", Namespace = "JaldeMex.ProcessExpert.Project")]
    public class ValidationResult
    {
        private string _groupname;
        /// <summary>
        /// Null until assigned, and a deserialized instance keeps it null if the sender left it
        /// out. Check for null before counting or enumerating it.
        /// </summary>
        private List<string> _validationerrormessages;
        private List<string> _validationwarningmessages;
        /// <summary>
        /// This is a single string, so assigning a second analyze error replaces the first instead
        /// of adding to it.
        /// </summary>
        private string _analyzeerrormessage;
        private string _analyzewarningmessage;
        private List<string> _informationmessage;
        /// <summary>
        /// Kept apart from the warning lists, so a consumer that reads only
        /// ValidationWarningMessages will not see this warning.
        /// </summary>
        private string _tagstartdigitwarningmessage;
        private string _projectidentifier;
        /// <summary>
        /// ProjectType is free text, so any matching on it depends on agreed string values.
        /// </summary>
        private string _projecttype;

        [DataMember(Name = "GroupName")]
        public string GroupName
        {
            get
            {
                return _groupname;
            }
            set
            {
                _groupname = value;
            } 
        }

        [DataMember(Name = "ValidationErrorMessages")]
        public List<string> ValidationErrorMessages
        {
            get
            {
                return _validationerrormessages;
            }
            set
            {
                _validationerrormessages = value;
            }
        }

        [DataMember(Name = "ValidationWarningMessages")]
        public List<string> ValidationWarningMessages
        {
            get
            {
                return _validationwarningmessages;
            }
            set
            {
                _validationwarningmessages = value;
            }
        }

        [DataMember(Name = "AnalyzeErrorMessage")]
        public string AnalyzeErrorMessage
        {
            get
            {
                return _analyzeerrormessage;
            }
            set
            {
                _analyzeerrormessage = value;
            }
        }

        [DataMember(Name = "AnalyzeWarningMessage")]
        public string AnalyzeWarningMessage
        {
            get
            {
                return _analyzewarningmessage;
            }
            set
            {
                _analyzewarningmessage = value;
            }
        }

        [DataMember(Name = "InformationMessage")]
        public List<string> InformationMessage
        {
            get
            {
                return _informationmessage;
            }
            set
            {
                _informationmessage = value;
            }
        }

        [DataMember(Name = "TagStartDigitWarningMessage")]
        public string TagStartDigitWarningMessage
        {
            get
            {
                return _tagstartdigitwarningmessage;
            }
            set
            {
                _tagstartdigitwarningmessage = value;
            }
        }

        [DataMember(Name = "ProjectIdentifier")]
        public string ProjectIdentifier
        {
            get
            {
                return _projectidentifier;
            }
            set
            {
                _projectidentifier = value;
            }
        }

        [DataMember(Name = "ProjectType")]
        public string ProjectType
        {
            get
            {
                return _projecttype;
            }
            set
            {
                _projecttype = value;
            }
        }
    }
}
