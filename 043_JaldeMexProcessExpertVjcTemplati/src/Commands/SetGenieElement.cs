/*
 * Defines a serializable command message that sets a genie element on a repository Content. It
 * carries the content, the library and genie names, and an equipment parameter and a cluster
 * parameter. The base command is typed with ExpectedObjectsResult. All five values are stored as
 * assigned, with no cross-checks between them, so the message can be sent with any of them null.
 */
using System.CodeDom.Compiler;
using System.Xml.Serialization;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Repository;
using JaldeMex.ProcessExpert.Templatization.Commands.Generic;

namespace JaldeMex.ProcessExpert.Vjc.Templatization.Commands
{
    /// <summary>
    /// SetGenieElement, Public Class
    /// </summary>
    [DataContract(Name = "SetGenieElement", Namespace = "JaldeMex.ProcessExpert.Vjc.Templatization.Commands")]
    /// <summary>
    /// SetGenieElement
    /// </summary>
    public class SetGenieElement : JaldeMex.ProcessExpert.Templatization.Commands.Command<JaldeMex.ProcessExpert.Templatization.Commands.Generic.ExpectedObjectsResult>
    {
        /// <summary>
        /// The Content reference is held directly, not copied, so later changes to that object
        /// remain visible through this message.
        /// </summary>
        private JaldeMex.ProcessExpert.Repository.Content _content;
        /// <summary>
        /// Library name, serialized as Library; it is kept separately from _genie.
        /// </summary>
        private string _library;
        /// <summary>
        /// Serialized as Genie; nothing here checks that it exists in _library.
        /// </summary>
        private string _genie;
        /// <summary>
        /// Serialized as EquipmentParameter; null unless assigned.
        /// </summary>
        private string _equipmentparameter;
        /// <summary>
        /// Serialized as ClusterParameter; it is independent of _equipmentparameter, and either may
        /// be set alone.
        /// </summary>
        private string _clusterparameter;

        #region Public Properties
        /// <summary>
        /// Content
        /// </summary>
        [DataMember(Name = "Content")]
        public JaldeMex.ProcessExpert.Repository.Content Content { get { return _content; } set { _content = value; } }
        /// <summary>
        /// Library
        /// </summary>
        [DataMember(Name = "Library")]
        public string Library { get { return _library; } set { _library = value; } }
        /// <summary>
        /// Genie
        /// </summary>
        [DataMember(Name = "Genie")]
        public string Genie { get { return _genie; } set { _genie = value; } }
        /// <summary>
        /// EquipmentParameter
        /// </summary>
        [DataMember(Name = "EquipmentParameter")]
        public string EquipmentParameter { get { return _equipmentparameter; } set { _equipmentparameter = value; } }
        /// <summary>
        /// ClusterParameter
        /// </summary>
        [DataMember(Name = "ClusterParameter")]
        public string ClusterParameter { get { return _clusterparameter; } set { _clusterparameter = value; } }

        #endregion
    }
}
