/*
 * Two transient serializable types with no behavior: TemplateInfo describes a template by
 * identifier, version and count, and PageTemplateConflictResolved pairs a template identifier with
 * an action string.
 */
using System.Runtime.Serialization;


namespace JaldeMex.ProcessExpert.Project.Source.Transient
{
    #region Transient_Classes
    [DataContract(Name = "TemplateInfo", Namespace = "JaldeMex.ProcessExpert.Project.Source.Transient")]
    public class TemplateInfo
    {
        private string _identifier;
        /// <summary>
        /// Version is a string, so values compare as text, not as numbers.
        /// </summary>
        private string _version;
        /// <summary>
        /// An int that defaults to 0 when not sent.
        /// </summary>
        private int _count;
        
        #region Transient_Class_Properties
        [DataMember(Name = "Identifier")]
        public string Identifier
        {
            get { return _identifier; }
            set { _identifier = value; }
        }
        
        [DataMember(Name = "Version")]
        public string Version
        {
            get { return _version; }
            set { _version = value; }
        }
        
        [DataMember(Name = "Count")]
        public int Count
        {
            get { return _count; }
            set { _count = value; }
        }

        #endregion Transient_Class_Properties
    }
    
    [DataContract(Name = "PageTemplateConflictResolved", Namespace = "JaldeMex.ProcessExpert.Project.Source.Transient")]
    public class PageTemplateConflictResolved
    {
        private string _identifier;
        /// <summary>
        /// Free-form string with no enum or check, so any value reaches the code that reads it.
        /// </summary>
        private string _action;

        #region Transient_Class_Properties

        [DataMember(Name = "Identifier")]
        public string Identifier
        {
            get { return _identifier; }
            set { _identifier = value; }
        }

        [DataMember(Name = "Action")]
        public string Action
        {
            get { return _action; }
            set { _action = value; }
        }

        #endregion Transient_Class_Properties
    }
    #endregion Transient_Classes
}
