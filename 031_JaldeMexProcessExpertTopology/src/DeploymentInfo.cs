/*
 * Keeps a persistent record of one deployment: its metadata, the deployed item, target and safe
 * signatures, the hardware id and address, four timestamps, a local content and a list of
 * services. Every property setter stores a new value only when it differs from the current one,
 * and then reports the change through OnModified with the new and old values. The container
 * methods share one XML file named "DeployedContainers" inside DeployedContent.
 * UpdateDeploymentContainer records containers and marks incremental ones with an Import
 * attribute, CommitDeploymentContainer keeps or drops those marked entries, and
 * GetCandidateContainersToDeploy compares the recorded times with LastDeployed's generation times.
 * Read and Write exchange the scalar fields, the content fragment and the content's folder path.
 */
namespace JaldeMex.ProcessExpert.Topology
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Runtime.Serialization;
    using System.Xml.Linq;

    using JaldeMex.ProcessExpert.Data;
    using JaldeMex.ProcessExpert.Data.Attribute;
    using JaldeMex.ProcessExpert.Data.Externalization;
    using JaldeMex.ProcessExpert.FoundationEssentials.Services;
    using JaldeMex.ProcessExpert.FoundationUtils.Configuration;
    using JaldeMex.ProcessExpert.Repository;
    using JaldeMex.ProcessExpert.Topology.Transient;

    /// <summary>
    /// Deployment Information.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Topology")]
    [Persistible]
    public class DeploymentInfo : Entity
    {
        /// <summary>
        /// Deployed executable metadata.
        /// </summary>
        [DataMember(Name = "Metadata")]
        [Persistent]
        private Reference<DeploymentMetadata> metadataReference;

        /// <summary>
        /// Deployed executable.
        /// </summary>
        [DataMember(Name = "LastDeployed")]
        [Persistent]
        private Reference<IDeployable> lastDeployedReference;

        /// <summary>
        /// Store the signature of the target.
        /// </summary>
        [Persistent]
        private string targetSignature;

        /// <summary>
        /// Store the signature of the safe.
        /// </summary>
        [Persistent]
        private string safeSignature;

        /// <summary>
        /// Store the hardware id of the plc to which the executable is deployed.
        /// </summary>
        [Persistent]
        private int hardwareIdentifier;

        /// <summary>
        /// Store the ip address of the plc to which the executable is deployed.
        /// </summary>
        [Persistent]
        private string hardwareAddress;

        /// <summary>
        /// Store the last deployment date of the executable.
        /// </summary>
        [Persistent]
        private DateTime deploymentDateTime;

        /// <summary>
        /// Store the last execution date of the executable.
        /// </summary>
        [Persistent]
        private DateTime executionDateTime;

        /// <summary>
        /// Store the last edit online  date of the executable.
        /// </summary>
        [Persistent]
        private DateTime editOnlineDateTime;

        /// <summary>
        /// Store the last sync date of the executable.
        /// </summary>
        [Persistent]
        private DateTime syncDateTime;

        /// <summary>
        /// Store the last deployed content.
        /// </summary>
        [Persistent]
        [DataMember(Name = "DeployedContent")]
        private Reference<LocalContent> deployedContent;

        /// <summary>
        /// Service Collection.
        /// </summary>
        [Persistent]
        private IList<Entity> services;
      
        /// <summary>
        /// Initializes a new instance of the <see cref="DeploymentInfo" /> class.
        /// </summary>
        /// <param name="metadata">Metadata of the deployment.</param>
        public DeploymentInfo(DeploymentMetadata metadata)
        {
            // Assigning through the property rather than the field raises OnModified for the
            // initial metadata.
            this.Metadata = metadata;
            // The returned holder is not kept in a field. It is built from this.Key, which Evict
            // later uses to find the holder through the data provider.
            this.CreateDeployBackupHolder();
        }
        
        /// <summary>
        /// Reference to Deployment Metadata Object
        /// </summary>
        [Persistent]
        public DeploymentMetadata Metadata
        {
            get
            {
                // Returning a Reference<DeploymentMetadata> as DeploymentMetadata compiles only
                // through an implicit conversion on Reference. The setter depends on the same
                // conversion in the other direction.
                return this.metadataReference;
            }

            set
            {
                if (this.metadataReference != value)
                {
                    var oldValue = this.metadataReference;
                    this.metadataReference = value;
                    this.OnModified("Metadata", value, oldValue);
                }
            }
        }
        
        /// <summary>
        /// Gets or sets LastDeployed.
        /// </summary>
        [Persistent]
        public IDeployable LastDeployed
        {
            get
            {
                // The null-conditional yields null when no reference has been stored yet, so the
                // getter never throws on a fresh instance.
                return this.lastDeployedReference?.Value;
            }

            set
            {
                // The comparison is on the wrapped value, not the Reference object. Assigning the
                // same deployable again, or null when none is stored, changes nothing and raises
                // no notification.
                if (this.lastDeployedReference?.Value != value)
                {
                    var oldValue = this.lastDeployedReference;
                    // Each new value gets a fresh Reference wrapper. Null clears the field instead
                    // of wrapping null, which keeps the getter's null check meaningful.
                    this.lastDeployedReference = value == null ? null : new Reference<IDeployable>(value);
                    // The old value passed here is the previous Reference wrapper, while the new
                    // value is the bare deployable.
                    this.OnModified("LastDeployed", value, oldValue);
                }
            }
        }

        /// <summary>
        /// Gets or sets TargetSignature.
        /// </summary>
        [Persistent]
        [DataMember]
        public string TargetSignature
        {
            get
            {
                return this.targetSignature;
            }

            set
            {
                // String == compares contents, so setting an equal string held by a different
                // instance does not raise OnModified.
                if (this.targetSignature != value)
                {
                    var temp = this.targetSignature;
                    this.targetSignature = value;
                    this.OnModified("TargetSignature", value, temp);
                }
            }
        }

        /// <summary>
        /// Gets or sets SafeSignature.
        /// </summary>
        [Persistent]
        [DataMember]
        public string SafeSignature
        {
            get
            {
                return this.safeSignature;
            }

            set
            {
                if (this.safeSignature != value)
                {
                    var temp = this.safeSignature;
                    this.safeSignature = value;
                    this.OnModified("SafeSignature", value, temp);
                }
            }
        }

        /// <summary>
        /// Gets or sets HardwareIdentifier.
        /// </summary>
        [DataMember]
        [Persistent]
        public int HardwareIdentifier
        {
            get
            {
                return this.hardwareIdentifier;
            }

            set
            {
                if (this.hardwareIdentifier != value)
                {
                    var temp = this.hardwareIdentifier;
                    this.hardwareIdentifier = value;
                    this.OnModified("HardwareIdentifier", value, temp);
                }
            }
        }

        /// <summary>
        /// Gets or sets HardwareAddress.
        /// </summary>
        [DataMember]
        [Persistent]
        public string HardwareAddress
        {
            get
            {
                return this.hardwareAddress;
            }

            set
            {
                if (this.hardwareAddress != value)
                {
                    var temp = this.hardwareAddress;
                    this.hardwareAddress = value;
                    this.OnModified("HardwareAddress", value, temp);
                }
            }
        }

        /// <summary>
        /// Gets or last deployment date of the exe.
        /// </summary>
        [Persistent]
        [DataMember]
        public DateTime DeploymentDateTime
        {
            get
            {
                return this.deploymentDateTime;
            }

            set
            {
                // DateTime equality compares ticks only. A value that differs from the stored one
                // only in Kind counts as unchanged and is not stored.
                if (this.deploymentDateTime != value)
                {
                    var temp = this.deploymentDateTime;
                    this.deploymentDateTime = value;
                    this.OnModified("DeploymentDateTime", value, temp);
                }
            }
        }

        /// <summary>
        /// Gets or last execution date of the exe.
        /// </summary>
        [DataMember]
        [Persistent]
        public DateTime ExecutionDateTime
        {
            get
            {
                return this.executionDateTime;
            }

            set
            {
                if (this.executionDateTime != value)
                {
                    var temp = this.executionDateTime;
                    this.executionDateTime = value;
                    this.OnModified("ExecutionDateTime", value, temp);
                }
            }
        }

        /// <summary>
        /// Gets or last edit online  date of the exe.
        /// </summary>
        [DataMember]
        [Persistent]
        public DateTime EditOnlineDateTime
        {
            get
            {
                return this.editOnlineDateTime;
            }

            set
            {
                if (this.editOnlineDateTime != value)
                {
                    var temp = this.editOnlineDateTime;
                    this.editOnlineDateTime = value;
                    this.OnModified("EditOnlineDateTime", value, temp);
                }
            }
        }

        /// <summary>
        /// Gets or sets last sync date of the exe.
        /// </summary>
        [DataMember]
        [Persistent]
        public DateTime SyncDateTime
        {
            get
            {
                return this.syncDateTime;
            }

            set
            {
                if (this.syncDateTime != value)
                {
                    var temp = this.syncDateTime;
                    this.syncDateTime = value;
                    this.OnModified("SyncDateTime", value, temp);
                }
            }
        }
                
        /// <summary>
        /// Gets or sets the Content in which the exe is deployed.
        /// </summary>
        [Persistent]
        public LocalContent DeployedContent
        {
            get
            {
                // As with Metadata, the field is a Reference<LocalContent> and converts implicitly
                // to and from LocalContent.
                return this.deployedContent;
            }

            set
            {
                if (this.deployedContent != value)
                {
                    var oldValue = this.deployedContent;
                    this.deployedContent = value;
                    this.OnModified("DeployedContent", value, oldValue);
                }
            }
        }

        /// <summary>
        /// Gets or sets the services
        /// </summary>
        [Persistent]
        [SuppressMessage(
            "Microsoft.Usage",
            "CA2227:CollectionPropertiesShouldBeReadOnly",
            Justification = "Suppression is OK Since it is persistant")]
        public IList<Entity> Services
        {
            get
            {
                return this.services;
            }

            set
            {
                // Reference identity is used, so assigning another list with the same items still
                // raises OnModified. Adding or removing items in the current list never passes
                // through this setter.
                if (!ReferenceEquals(this.services, value))
                {
                    var oldValue = this.services;
                    this.services = value;
                    this.OnModified("Services", value, oldValue, false);
                }
            }
        }

        /// <summary>
        /// Creates the deploy backup holder.
        /// </summary>
        /// <returns>Deploy Backup Holder Object</returns>
        public DeployBackupHolder CreateDeployBackupHolder()
        {
            // The holder is tied to this deployment only through this.Key, so the key must be set
            // before the holder is of use.
            return new DeployBackupHolder(this.Key);
        }

        /// <summary>
        /// Evicts all entities in domain
        /// </summary>
        public override void Evict()
        {
            // Searches the data provider for a holder whose DeploymentInformationKey equals
            // this.Key. If several match, only the first one is evicted.
            DeployBackupHolder deployBackup = SvcExecutionContext.Current.DataProvider.Where<DeployBackupHolder>("DeploymentInformationKey = ?", this.Key).FirstOrDefault();

            if (deployBackup != null)
            {
                deployBackup.Evict();
            }

            if (this.Services != null)
            {
                // Clearing the list in place bypasses the Services setter, so no OnModified is
                // raised for this step.
                this.Services.Clear();
            }

            // Going through the setter clears the reference and raises OnModified when a
            // deployable was set.
            this.LastDeployed = null;
            Repository.DomainRoot.DeleteLocalContent(this.DeployedContent);
            // Metadata is dereferenced without a null check, so it must be set before Evict is
            // called.
            this.Metadata.Evict();
            // The base eviction runs last, after the backup holder, services, content and metadata
            // have been handled.
            base.Evict();
        }

        /// <summary>
        /// Update the DeployedContainers file, the containers of the last executable will be recorded in the file.
        /// </summary>
        /// <param name="containers">List of containers</param>
        /// <param name="dateTime">time</param>
        /// <param name="fullDeploy">Is it first downloaded </param>
        public void UpdateDeploymentContainer(IList<string> containers, DateTime dateTime, bool fullDeploy)
        {
            // An empty list returns before the file is touched. A null list throws from Any.
            if (!containers.Any())
            {
                return;
            }

            // When no file exists yet, or on a full deploy, the file is rebuilt from scratch.
            // Entries written on this path carry no Import attribute, so CommitDeploymentContainer
            // leaves them as they are.
            if (!this.DeployedContent.ContainFile("DeployedContainers") || fullDeploy)
            {
                var xml = new XElement("Containers");
                // LastDeployed must be set here, because its Identifier and ProjectIdentifier are
                // read without a null check.
                xml.SetAttributeValue("Executable", this.LastDeployed.Identifier);
                xml.SetAttributeValue("Project", this.LastDeployed.ProjectIdentifier);

                foreach (var generatedContainer in containers)
                {
                    var newElement = new XElement("Container");
                    newElement.Add(new XAttribute("Name", generatedContainer));
                    newElement.Add(new XAttribute("LastDeployed", dateTime));
                    xml.Add(newElement);
                }

                // A new GUID in the temporary file name keeps separate calls from writing to the
                // same path.
                var xmlFile = System.IO.Path.Combine(Folders.Temporary, Guid.NewGuid().ToString() + "DeployedContainers");
                xml.Save(xmlFile);
                this.DeployedContent.AddFile("DeployedContainers", xmlFile);
            }
            else
            {
                var containerFile = this.DeployedContent.GetFile("DeployedContainers");
                // The existing file is loaded and later saved back to the same path.
                var xmlTree = XElement.Load(containerFile.FullName);
                foreach (var generatedContainer in containers)
                {
                    // Matching is by exact Name. Only the first Container with that name is
                    // updated.
                    var xeTemp = xmlTree.Elements("Container").FirstOrDefault(s => s.Attribute("Name").Value == generatedContainer);
                    if (xeTemp != null)
                    {
                        // An already recorded container gets the new time and is marked Import.
                        // This makes it pending until CommitDeploymentContainer either finalizes
                        // it or deletes it.
                        xeTemp.Attribute("LastDeployed").Value = dateTime.ToString(CultureInfo.InvariantCulture);
                        if (xeTemp.Attribute("Import") == null)
                        {
                            xeTemp.Add(new XAttribute("Import", "true"));
                        }
                    }
                    else
                    {
                        // A container that was not yet recorded is added already marked Import, so
                        // it is pending as well.
                        var newElement = new XElement("Container");
                        newElement.Add(new XAttribute("Name", generatedContainer));
                        newElement.Add(new XAttribute("LastDeployed", dateTime));
                        newElement.Add(new XAttribute("Import", "true"));
                        xmlTree.Add(newElement);
                    }
                }

                xmlTree.Save(containerFile.FullName);

                // The saved file is registered again under the same name so that the content picks
                // up the rewritten file.
                this.DeployedContent.AddFile("DeployedContainers", containerFile.FullName);
            }
        }

        /// <summary>
        /// Commits the update for DeployContainers.
        /// </summary>
        /// <param name="dateTime">time of commit</param>
        /// <param name="closeRefine">if close refine widget</param>
        public void CommitDeploymentContainer(DateTime dateTime, bool closeRefine)
        {
            // Without a recorded file there is nothing pending, and the call does nothing.
            if (this.DeployedContent.ContainFile("DeployedContainers"))
            {
                // Elements to delete are only collected here and removed after the loop. Removing
                // XElements while Elements is still being enumerated would disturb that lazy
                // enumeration.
                var deleteList = Enumerable.Empty<XElement>();
                var containerFile = this.DeployedContent.GetFile("DeployedContainers");
                var xmlTree = XElement.Load(containerFile.FullName);
                var containers = xmlTree.Elements("Container");
                foreach (var oneContainer in containers)
                {
                    var attr = oneContainer.Attribute("Import");
                    if (attr != null)
                    {
                        // With closeRefine, every Import-marked entry is removed. This includes
                        // entries that existed before UpdateDeploymentContainer re-marked them, so
                        // their earlier LastDeployed record is removed too.
                        if (closeRefine)
                        {
                            deleteList = deleteList.Concat(new[] { oneContainer });
                        }
                        else
                        {
                            // Without closeRefine, the pending entry is stamped with the commit
                            // time and its Import mark is removed, so later calls treat it as
                            // committed.
                            oneContainer.Attribute("LastDeployed").Value = dateTime.ToString(CultureInfo.InvariantCulture);
                            attr.Remove();
                        }
                    }
                }

                // The Remove extension detaches each collected element from its parent in one
                // pass.
                deleteList.Remove();
                xmlTree.Save(containerFile.FullName);
                this.DeployedContent.AddFile("DeployedContainers", containerFile.FullName);
            }
        }

        /// <summary>
        /// Gets the download candidates according to the record in DeployedContainers.
        /// </summary>
        /// <returns>List of containers</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Scope = "member", Justification = "OK to suppress as deployedcontent.containfile cannot be converted to a property.")]
        public IList<DeployContainer> GetCandidateContainersToDeploy()
        {
            // Without a recorded file no container is returned, not even the generated ones.
            if (!this.DeployedContent.ContainFile("DeployedContainers"))
            {
                return new List<DeployContainer>();
            }

            var containerFile = this.DeployedContent.GetFile("DeployedContainers");
            var xmlTree = XElement.Load(containerFile.FullName);
            // Descendants finds Container elements at any depth, unlike the Elements calls in the
            // other methods.
            var deployedContainers =
                xmlTree.Descendants("Container").Select(
                    deployedContainer =>
                    new DeployContainer()
                    {
                        Identifier = deployedContainer.Attribute("Name").Value,
                        LastDeployed = Convert.ToDateTime(deployedContainer.Attribute("LastDeployed").Value, CultureInfo.InvariantCulture)
                    })
                    .ToList();

            var candidateContainers = new List<DeployContainer>();
            // Only containers whose LastGenerated is later than their LastRefined are considered.
            // Any other container is never a candidate, whatever the file records.
            foreach (var generatedContainer in this.LastDeployed.GetDeployContainers(false).Where(g => g.LastGenerated > g.LastRefined))
            {
                var deployedContainer = deployedContainers.FirstOrDefault(d => d.Identifier == generatedContainer.Identifier);
                if (deployedContainer != null)
                {
                    // A container is a candidate when it was generated strictly after its recorded
                    // deployment. For example, generated at 10:05:00 against a record of 10:00:00
                    // gives a candidate, while equal times do not. A record written in "G" form
                    // has lost its fraction, so a generation at 10:00:00.4 against a record of
                    // 10:00:00 also counts as newer.
                    if (DateTime.Compare(generatedContainer.LastGenerated, deployedContainer.LastDeployed) > 0)
                    {
                        candidateContainers.Add(generatedContainer);
                    }
                }
                else
                {
                    // A generated container with no record in the file has never been deployed and
                    // is always a candidate.
                    candidateContainers.Add(generatedContainer);
                }
            }

            return candidateContainers;
        }

        /// <summary>
        /// Deserializes from the reader.
        /// </summary>
        /// <param name="reader">The reader.</param>
        public override void Read(IReader reader)
        {
            // The base fields are read first, matching the order in which Write emits them.
            base.Read(reader);
            // Metadata is not read from the reader. A new empty DeploymentMetadata replaces it,
            // and its setter raises OnModified.
            this.Metadata = new DeploymentMetadata();
            // Each assignment goes through its setter, so every field whose value changes raises
            // OnModified during deserialization.
            this.TargetSignature = reader.Read<string>("TargetSignature");
            this.SafeSignature = reader.Read<string>("SafeSignature");
            this.HardwareIdentifier = reader.Read<int>("HardwareIdentifier");
            this.HardwareAddress = reader.Read<string>("HardwareAddress");
            this.DeploymentDateTime = reader.Read<DateTime>("DeploymentDateTime");
            this.ExecutionDateTime = reader.Read<DateTime>("ExecutionDateTime");
            this.EditOnlineDateTime = reader.Read<DateTime>("EditOnlineDateTime");
            this.SyncDateTime = reader.Read<DateTime>("SyncDateTime");

            // The fragment is absent when Write had no content to write. DeployedContent then
            // keeps its current value.
            var deployedContentFragment = reader.ReadFragment<LocalContent>("DeployedContent");

            if (deployedContentFragment != null)
            {
                // The fragment is opened with its own signature to produce the LocalContent.
                this.DeployedContent = deployedContentFragment.OpenStream(deployedContentFragment.Signature);
            }

            // The path was written by Write as folder identifiers joined with "//", from the
            // outermost folder inward.
            var lastDeployedPath = reader.Read<string>("LastDeployedPath");

            if (this.DeployedContent != null && !string.IsNullOrWhiteSpace(lastDeployedPath))
            {
                // The path is split back on "//", for example "A//B" becomes A then B, and the
                // hierarchy is created under the local root before the content is added to it. An
                // empty or missing path skips this step, so the content is not placed in any
                // folder.
                Repository.DomainRoot.GetRoot(Scope.Local).CreateHierarchy(lastDeployedPath.Split(new[] { "//" }, StringSplitOptions.None)).Add(this.DeployedContent);
            }
        }

        /// <summary>
        /// Serializes to the writer.
        /// </summary>
        /// <param name="writer">The writer.</param>
        public override void Write(IWriter writer)
        {
            // The base fields are written first. The order of the named values must stay in line
            // with Read.
            base.Write(writer);

            // Metadata, LastDeployed and Services are not written. Read gives Metadata a new empty
            // instance.
            writer.Write<string>("TargetSignature", this.TargetSignature);
            writer.Write<string>("SafeSignature", this.SafeSignature);
            writer.Write<int>("HardwareIdentifier", this.HardwareIdentifier);
            writer.Write<string>("HardwareAddress", this.HardwareAddress);
            writer.Write<DateTime>("DeploymentDateTime", this.DeploymentDateTime);
            writer.Write<DateTime>("ExecutionDateTime", this.ExecutionDateTime);
            writer.Write<DateTime>("EditOnlineDateTime", this.EditOnlineDateTime);
            writer.Write<DateTime>("SyncDateTime", this.SyncDateTime);
            // Without content, neither the fragment nor LastDeployedPath is written, and Read sees
            // both as absent.
            if (this.DeployedContent == null)
            {
                return;
            }

            // The content's signature string is written along with the fragment, and Read uses the
            // fragment's Signature to open it.
            writer.WriteFragment("DeployedContent", this.DeployedContent.Signature.ToString(), this.DeployedContent);

            var path = new List<string>();
            var containingFolder = this.DeployedContent.Parent;
            // The loop walks from the content's parent up to the top folder. Inserting at index 0
            // puts the outermost folder first: with folder B inside A, path becomes A, B and is
            // written as "A//B".
            while (containingFolder != null)
            {
                path.Insert(0, containingFolder.Identifier);
                containingFolder = containingFolder.Parent;
            }

            writer.Write<string>("LastDeployedPath", string.Join("//", path));
        }
    }
}
