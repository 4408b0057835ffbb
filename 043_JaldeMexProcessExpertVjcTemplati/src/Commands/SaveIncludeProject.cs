/*
 * Defines a serializable command message for saving an include project, with the base command
 * typed with repository Content. It carries an identifier, a version and a description under the
 * member names in its DataMember attributes. The version is a plain string, so this class does no
 * parsing or ordering of versions. All values are stored exactly as assigned.
 */
using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Repository;

namespace JaldeMex.ProcessExpert.Vjc.Templatization.Commands
{
    /// <summary>
    /// SaveIncludeProject, Public Class
    /// </summary>
    [DataContract(Name = "SaveIncludeProject", Namespace = "JaldeMex.ProcessExpert.Vjc.Templatization.Commands")]
    /// <summary>
    /// SaveIncludeProject
    /// </summary>
    public class SaveIncludeProject : JaldeMex.ProcessExpert.Templatization.Commands.Command<JaldeMex.ProcessExpert.Repository.Content>
    {
        /// <summary>
        /// Null until set; nothing here requires it to match an identifier sent earlier.
        /// </summary>
        private string _identifier;
        /// <summary>
        /// Stored as free text, so a value such as "1.0" is neither validated nor compared here.
        /// </summary>
        private string _version;
        /// <summary>
        /// May be null or empty; no length limit applies here.
        /// </summary>
        private string _description;

        #region Public Properties
        /// <summary>
        /// Identifier
        /// </summary>
        [DataMember(Name = "Identifier")]
        public string Identifier { get { return _identifier; } set { _identifier = value; } }
        /// <summary>
        /// Version
        /// </summary>
        [DataMember(Name = "Version")]
        public string Version { get { return _version; } set { _version = value; } }
        /// <summary>
        /// Description
        /// </summary>
        [DataMember(Name = "Description")]
        public string Description { get { return _description; } set { _description = value; } }

        #endregion
    }
}
