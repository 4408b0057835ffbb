/*
 * Defines a serializable command message for opening an include project. It carries a new-include
 * flag, an identifier, a library name and a genie name, each under the member name in its
 * DataMember attribute. Unlike the add and save commands, it derives from the non-generic Command
 * base. The properties store values as assigned, with no validation.
 */
using System.CodeDom.Compiler;
using System.Xml.Serialization;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Vjc.Templatization.Commands
{
    /// <summary>
    /// OpenIncludeProject, Public Class
    /// </summary>
    [DataContract(Name = "OpenIncludeProject", Namespace = "JaldeMex.ProcessExpert.Vjc.Templatization.Commands")]
    /// <summary>
    /// OpenIncludeProject
    /// </summary>
    public class OpenIncludeProject : JaldeMex.ProcessExpert.Templatization.Commands.Command
    {
        /// <summary>
        /// Defaults to false, so a message that never sets it reads as not a new include.
        /// </summary>
        private bool _isnewinclude;
        /// <summary>
        /// Null unless assigned, even when IsNewInclude is true.
        /// </summary>
        private string _identifier;
        /// <summary>
        /// Kept independently of _geniename, and neither value is checked against the other.
        /// </summary>
        private string _libraryname;
        /// <summary>
        /// Serialized as GenieName; an unset value arrives as null.
        /// </summary>
        private string _geniename;

        #region Public Properties
        /// <summary>
        /// IsNewInclude
        /// </summary>
        [DataMember(Name = "IsNewInclude")]
        public bool IsNewInclude { get { return _isnewinclude; } set { _isnewinclude = value; } }
        /// <summary>
        /// Identifier
        /// </summary>
        [DataMember(Name = "Identifier")]
        public string Identifier { get { return _identifier; } set { _identifier = value; } }
        /// <summary>
        /// LibraryName
        /// </summary>
        [DataMember(Name = "LibraryName")]
        public string LibraryName { get { return _libraryname; } set { _libraryname = value; } }
        /// <summary>
        /// GenieName
        /// </summary>
        [DataMember(Name = "GenieName")]
        public string GenieName { get { return _geniename; } set { _geniename = value; } }

        #endregion
    }
}
