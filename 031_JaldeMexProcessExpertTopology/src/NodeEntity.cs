using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Core.ObjectContracts;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Data.Externalization;
using JaldeMex.ProcessExpert.FoundationEssentials;
using JaldeMex.ProcessExpert.FoundationEssentials.Exceptions;

namespace JaldeMex.ProcessExpert.Topology
{
    using JaldeMex.ProcessExpert.FoundationEssentials.Services;
    using System;
    using System.Linq;

    using JaldeMex.ProcessExpert.Core;
    using JaldeMex.ProcessExpert.Core.Helper;
    using JaldeMex.ProcessExpert.Instantiation;
    using JaldeMex.ProcessExpert.Templatization;

    using Attribute = JaldeMex.ProcessExpert.Data.Attribute;
    using MethodUtils = JaldeMex.ProcessExpert.Data.Entity;

    /// <summary>
    /// Provides access to <see cref="TopologyFolder"/> referential integrity and to
    /// <see cref="PropertyChangedEventArgs"/> raised on <see cref="Entity"/> modification.
    /// </summary>
    [DataContract(Namespace = @"JaldeMex.ProcessExpert.Topology")]
    public abstract class NodeEntity : BaseEntity, IProvideMultitargetDeleteInputHandler
    {
        /// <summary>
        /// Gets or sets the parent folder. The nodes having this parent.
        /// </summary>
        /// <value>
        /// The <see cref="TopologyFolder"/>
        /// .
        /// </value>
        /// <remarks>
        /// <para><see cref="Data.ReferenceAttribute"/> could be applicable.</para>
        /// <para>By using reference, reduced code to set/get directly as compared to custom code (entityAttribute)</para>
        /// <para>Reduce the storage in database. (Store the reference id). (NOTE: Storing ParentFolder id
        /// comes from framework).</para>
        /// <para>When deleting this parent, all the children along with the parent will be deleted.
        /// (NOTE: This cascading deletion will be handled by framework).</para>
        /// </remarks>
        [Attribute.Persistent]
        [DataMember(Name = "ParentFolder")]
        private Reference<TopologyFolder> parentFolder;

        /// <summary>
        /// Gets or sets the parent folder. The equipments having this parent.
        /// </summary>
        /// <value>
        /// <see cref="TopologyFolder"/>.
        /// </value>
        /// <remarks>
        /// <para>Reduce the storage in database. (Store the reference id). (NOTE: Storing ParentFolder id comes from framework)</para>
        /// <para>When deleting this parent, all the children passing the filter will be deleted.
        /// (NOTE: This filtered deletion for references will be handled by framework).</para>
        /// </remarks>
        [Attribute.Persistent]
        public TopologyFolder ParentFolder
        {
            // Returns the stored reference; null means the node sits at the root with no parent
            // folder.
            get
            {
                return parentFolder;
            }

            set
            {
                // Assigning the same folder again raises no modification event, so re-parenting to
                // the current parent is a no-op.
                if (parentFolder != value)
                {
                    // The previous folder is captured before the field changes so the modification
                    // event can report both old and new values.
                    var oldValue = parentFolder;
                    parentFolder = value;
                    OnModified(MethodUtils.NameOf(() => ParentFolder), value, oldValue, true);
                }
            }
        }

        /// <summary>
        /// Get string combining the parent path and the <see cref="BaseEntity.FullPath"/> string.
        /// </summary>
        /// <remarks>
        /// This property is mainly used for display string combining the parent path and the <see cref="BaseEntity.FullPath"/> string.
        /// </remarks>
        /// <value>
        /// Return the full path, combining the parent path and the <see cref="BaseEntity.FullPath"/> string.
        /// </value>
        public override string FullPath
        {
            get
            {
                // A node without a parent folder uses its bare identifier as its path, which ends
                // the recursion up the folder chain.
                if (ParentFolder == null)
                {
                    return Identifier;
                }

                // The path is built recursively through each folder, for example a folder path
                // "Plant\Area1" and identifier "Pump" give "Plant\Area1\Pump".
                return ParentFolder.FullPath + @"\" + Identifier;
            }
        }

        /// <summary>
        /// Gets the notification entity display name.
        /// </summary>
        /// <value>
        /// Name of the notification entity.
        /// </value>
        public override string NotificationEntityDisplayName
        {
            get
            {
                return Identifier;
            }
        }

        /// <summary>
        /// Sends the move notification.
        /// </summary>
        /// <param name="oldPath">The old path.</param>
        /// <param name="targetPath">The target path.</param>
        public virtual void SendMoveNotification(string oldPath, string targetPath)
        {
           
        }

        /// <summary>
        /// Gets the multitarget delete input handler.
        /// </summary>
        public IProcessMultitargetDeleteInputHandler MultitargetDeleteInputHandler
        {
            // Every node hands multi-target deletes to the single domain root instance rather than
            // handling them itself.
            get { return DomainRoot.Instance; }
        }
    }
}
