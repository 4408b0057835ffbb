using System;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Data.Attribute;
using JaldeMex.ProcessExpert.Data.Externalization;
using JaldeMex.ProcessExpert.Repository;
using System.Runtime.Serialization;
using System.Collections.Generic;

namespace JaldeMex.ProcessExpert.Topology
{
    /// <summary>
    /// To hold the last deployed backup content to update the device data.
    /// </summary>
    [Persistible]
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Topology")]
    public class DeployBackupHolder : Entity
    {
        #region Attributes

        /// <summary>
        /// Keeps the last deployment info key.
        /// </summary>
        [Persistent]
        private long lastDeploymentInformationKey;
      
        /// <summary>
        /// Keeps the last deployed backup content.
        /// </summary>
        [Persistent]
        [DataMember(Name = "DeployTemporaryContent")]
        private Reference<LocalContent> lastDeployTempContentRef;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="DeployBackupHolder"/> class.
        /// </summary>
        /// <param name="deploymentInformationKey">deploymentInformationKey.</param>
        public DeployBackupHolder(long deploymentInformationKey)
        {
            // A key of zero equals the field default, so it raises no OnModified at construction.
            this.DeploymentInformationKey = deploymentInformationKey;
        }

        #endregion
        
        #region Properties
        
        /// <summary>
        /// Gets or sets the DeploymentInformation Key.
        /// </summary>
        [DataMember]
        [Persistent]
        public long DeploymentInformationKey 
        {
            get
            {
                return lastDeploymentInformationKey;
            }

            set
            {
                if (this.lastDeploymentInformationKey != value)
                {
                    var oldValue = this.lastDeploymentInformationKey;
                    lastDeploymentInformationKey = value;
                    OnModified(Entity.NameOf(() => this.DeploymentInformationKey), value, oldValue, true);
                }
            }
        }

        /// <summary>
        /// Gets or sets the content of the last deploy temporary.
        /// </summary>
        /// <value>The content of the config ref.</value>
        [Persistent]
        public LocalContent DeployTemporaryContent
        {
            // The field is a Reference<LocalContent> and is returned and assigned as LocalContent,
            // which relies on conversions defined by Reference.
            get { return lastDeployTempContentRef; }
            set
            {
                if (this.lastDeployTempContentRef != value)
                {
                    var oldValue = lastDeployTempContentRef;
                    lastDeployTempContentRef = value;
                    OnModified("DeployTemporaryContent", value, oldValue, true);
                }
            }
        }
        #endregion

        #region Methods
        
        /// <summary>
        /// Evicts the operation in Entity level.
        /// </summary>
        public override void Evict()
        {
            // The backup content is deleted from the temporary root before the base eviction, so
            // evicting the holder does not leave the content behind.
            if (DeployTemporaryContent != null)
            {
                // For Backup contents which will be available in DomainRoot.Temp
                Repository.DomainRoot.DeleteLocalContent(DeployTemporaryContent);
            }

            base.Evict();
        }

        /// <summary>
        /// Reads the specified reader.
        /// </summary>
        /// <param name="reader">The reader.</param>
        public override void Read(IReader reader)
        {
            base.Read(reader);
            IFragment<LocalContent> backupFragment = reader.ReadFragment<LocalContent>("DeployTemporaryContent");
            if (backupFragment != null)
            {
                // The fragment is opened with its own stored signature, which is the value Write
                // stores as the fragment key.
                DeployTemporaryContent = backupFragment.OpenStream(backupFragment.Signature);
            }

            string lastBackupContentPath = reader.Read<string>("LastDeployedTempPath");
            // The folder hierarchy is rebuilt only when both the content and a saved path exist;
            // older data without a path just keeps the detached content.
            if (DeployTemporaryContent != null && !string.IsNullOrWhiteSpace(lastBackupContentPath))
            {
                // Write collected the folders from the root down to the nearest parent, so the split
                // segments arrive root-first, the order CreateHierarchy expects.
                Repository.DomainRoot.GetRoot(Scope.Temporary).CreateHierarchy(lastBackupContentPath.Split(new string[] { "//" }, StringSplitOptions.None)).Add(DeployTemporaryContent);
            }
        }

        /// <summary>
        /// Writes the entity to the specified writer.
        /// </summary>
        /// <param name="writer">The writer.</param>
        public override void Write(IWriter writer)
        {
            base.Write(writer);

            if (DeployTemporaryContent != null)
            {
                // The signature is written as the fragment key so that Read can reopen the same
                // stream.
                writer.WriteFragment("DeployTemporaryContent", DeployTemporaryContent.Signature.ToString(), DeployTemporaryContent);
            }

            // Saving only the path incase backup content deleted manually from the content hierarchy
            if (DeployTemporaryContent != null)
            {
                List<string> backupContentPath = new List<string>();
                Folder contentParent = DeployTemporaryContent.Parent;
                while (contentParent != null)
                {
                    // Walks from the immediate parent up to the root, inserting at the front so
                    // the list runs root first. The separator "//" must match the split in Read.
                    backupContentPath.Insert(0, contentParent.Identifier);
                    contentParent = contentParent.Parent;
                }

                writer.Write("LastDeployedTempPath", string.Join("//", backupContentPath));
            }
        }   
        #endregion   
    }
}
