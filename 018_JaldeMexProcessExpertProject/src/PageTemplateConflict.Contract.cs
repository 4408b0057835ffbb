/*
 * Describes one page template conflict as a serializable row. It pairs a current identifier and
 * description with the import identifier and description, plus an action string. Lists of these
 * rows travel inside ImportConflictPageTemplateFeedbackReply. All five members are plain strings
 * with no checks, so any of them may be null after deserialization if the sender left it out.
 */
using System;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Project
{
    [DataContract(Name="PageTemplateConflict",Namespace="JaldeMex.ProcessExpert.Project")]
    public class PageTemplateConflict
    {
        /// <summary>
        /// This modifier applies only to _identifier. The other fields are private anyway by C#
        /// default.
        /// </summary>
        private
        string _identifier;
        string _description;
        string _importidentifier;
        string _importdescription;
        string _action;
    
        [DataMember(Name="Identifier")]
        public string Identifier
        {
            get
            {
                return _identifier;
            }
            set
            {
                _identifier = value;
            }
        }
    
        [DataMember(Name="Description")]
        public string Description
        {
            get
            {
                return _description;
            }
            set
            {
                _description = value;
            }
        }
    
        [DataMember(Name="ImportIdentifier")]
        public string ImportIdentifier
        {
            get
            {
                return _importidentifier;
            }
            set
            {
                _importidentifier = value;
            }
        }
    
        [DataMember(Name="ImportDescription")]
        public string ImportDescription
        {
            get
            {
                return _importdescription;
            }
            set
            {
                _importdescription = value;
            }
        }
    
        /// <summary>
        /// Action is free text rather than a typed value, so sender and receiver must agree on its
        /// values by convention.
        /// </summary>
        [DataMember(Name="Action")]
        public string Action
        {
            get
            {
                return _action;
            }
            set
            {
                _action = value;
            }
        }
    }
}
