using JaldeMex.ProcessExpert.Repository;
using JaldeMex.ProcessExpert.Templatization.Queries;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Vjc.Templatization.Queries
{
    /// <summary>
    /// This query checks whether the include Project for the given <see cref="Content"/> is used in another project or not.
    /// If it is not used in any other project then the project will be locked(Check Out) to be edited else , the 
    /// output will be the name(s) of the Project(s) that uses the current project.
    /// </summary>
    [DataContract(Name = "IsIncludeProjectUsed", Namespace = "JaldeMex.ProcessExpert.Vjc.Templatization.Queries")]
    public class IsIncludeProjectUsed : Query<object>
    {
        #region Injected Properties

        /// <summary>
        /// Re-holds the Content
        /// </summary>
        private Content _content;

        /// <summary>
        /// Represents the Content
        /// </summary>
        [DataMember(Name = "Content")]
        public Content Content
        {
            // Null until set; this query carries only the content to check.
            get { return _content; }
            // Stored by reference as supplied by the caller.
            set { _content = value; }
        }
        #endregion
    }
}
