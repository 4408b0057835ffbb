using JaldeMex.ProcessExpert.Templatization.Commands.Generic;
using JaldeMex.ProcessExpert.Templatization.Queries;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Vjc.Templatization.Queries
{
    /// <summary>
    /// Represents the <see cref="CanCreateIncludeProject"/> class that queries whether the current repository
    /// has the required files and roles to support Import/Export capabilities.
    /// </summary>
    [DataContract(Name = "CanCreateIncludeProject", Namespace = "JaldeMex.ProcessExpert.Vjc.Templatization.Queries")]
    public class CanCreateIncludeProject : Query<object>
    {
        #region Injected Properties

        /// <summary>
        /// Represents the name of the project to be created.
        /// </summary>
        private string _projectname;
        #endregion

        #region Accessors

        /// <summary>
        /// Represents the name of the project to be created.
        /// </summary>
        [DataMember(Name = "ProjectName")]
        public string ProjectName
        {
            get
            {
                // Null until set; the name is not validated in this contract.
                return _projectname;
            }
            set
            {
                // Stored as given; checks on the name happen wherever the query is handled.
                _projectname = value;
            }
        }
        #endregion
    }
}
