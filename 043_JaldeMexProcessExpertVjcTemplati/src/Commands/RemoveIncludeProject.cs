/*
 * Defines a serializable command message that names a repository Content to remove. It derives
 * from the non-generic Command base and carries only that object.
 */
using System.CodeDom.Compiler;
using System.Xml.Serialization;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Vjc.Templatization.Commands
{
    /// <summary>
    /// RemoveIncludeProject, Public Class
    /// </summary>
    [DataContract(Name = "RemoveIncludeProject", Namespace = "JaldeMex.ProcessExpert.Vjc.Templatization.Commands")]
    /// <summary>
    /// RemoveIncludeProject
    /// </summary>
    public class RemoveIncludeProject : JaldeMex.ProcessExpert.Templatization.Commands.Command
    {
        /// <summary>
        /// Null until set. The object is kept as the given reference and is not copied.
        /// </summary>
        private JaldeMex.ProcessExpert.Repository.Content _content;

        #region Public Properties
        /// <summary>
        /// Content
        /// </summary>
        [DataMember(Name = "Content")]
        public JaldeMex.ProcessExpert.Repository.Content Content { get { return _content; } set { _content = value; } }

        #endregion
    }
}
