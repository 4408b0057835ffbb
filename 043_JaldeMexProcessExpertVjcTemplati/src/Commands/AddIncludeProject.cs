/*
 * Defines a serializable command message that carries a path and an identifier, and whose base
 * command is typed with repository Content. The DataContract and DataMember attributes fix the
 * names used when it is serialized. The class holds no logic, so values are kept exactly as
 * assigned, with no check for null or empty strings.
 */
using System.CodeDom.Compiler;
using System.Xml.Serialization;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Repository;

namespace JaldeMex.ProcessExpert.Vjc.Templatization.Commands
{
    /// <summary>
    /// AddIncludeProject, Public Class
    /// </summary>
    [DataContract(Name = "AddIncludeProject", Namespace = "JaldeMex.ProcessExpert.Vjc.Templatization.Commands")]
    /// <summary>
    /// AddIncludeProject
    /// </summary>
    public class AddIncludeProject : JaldeMex.ProcessExpert.Templatization.Commands.Command<JaldeMex.ProcessExpert.Repository.Content>
    {
        /// <summary>
        /// Null until set; it is serialized under the member name Path.
        /// </summary>
        private string _path;
        /// <summary>
        /// Serialized as Identifier; no format or uniqueness is enforced here.
        /// </summary>
        private string _identifier;

        #region Public Properties
        /// <summary>
        /// Path
        /// </summary>
        [DataMember(Name = "Path")]
        public string Path { get { return _path; } set { _path = value; } }
        /// <summary>
        /// Identifier
        /// </summary>
        [DataMember(Name = "Identifier")]
        public string Identifier { get { return _identifier; } set { _identifier = value; } }

        #endregion
    }
}
