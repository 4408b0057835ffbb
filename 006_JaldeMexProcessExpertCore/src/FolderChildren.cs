/*
 * Describes one node of a folder tree. Each FolderChildren holds string type and identifier fields
 * and a Children list of the same type, so serializing one node writes its whole subtree
 * recursively, level by level.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.ClientNotification;

namespace JaldeMex.ProcessExpert.Core
{
    [DataContract(Name = "FolderChildren", Namespace = "JaldeMex.ProcessExpert.Core")]
    public class FolderChildren
    {
        #region Properties
        private string _childtype;
        private string _identifier;
        private string _entitytype;
        /// <summary>
        /// Children is null until set, so code that walks the tree must treat null like an empty
        /// list at every level. For example, a leaf node may carry either null or an empty list
        /// here.
        /// </summary>
        private List<FolderChildren> _children;

        /// <summary>
        /// Child Entity Type
        /// </summary>
        [DataMember(Name = "ChildType")]
        public string ChildType
        {
            get { return _childtype; }
            set { _childtype = value; }
        }
        /// <summary>
        /// Identifier of Entity
        /// </summary>
        [DataMember(Name = "Identifier")]
        public string Identifier
        {
            get { return _identifier; }
            set { _identifier = value; }
        }
        /// <summary>
        /// Child Entity Type(Folder / Entity)
        /// </summary>
        [DataMember(Name = "EntityType")]
        public string EntityType
        {
            get { return _entitytype; }
            set { _entitytype = value; }
        }
        /// <summary>
        /// Children of the Folder / Entity
        /// </summary>
        [DataMember(Name = "Children")]
        public List<FolderChildren> Children
        {
            get { return _children; }
            set { _children = value; }
        }
        #endregion
    }
}
