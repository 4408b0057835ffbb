/*
 * Pairs an engine's deployment information with the engine and service handler it belongs to, and
 * externalizes it. Write flattens the live objects into named values: type names and identifiers
 * for the engine and handler, the DeploymentInfo fields, and the deployed content as a fragment.
 * Read does not fill DeploymentInfo. It fills the record's own flat properties instead, so
 * CreateDeploymentInfo must be called after a read to rebuild DeploymentInfo from them.
 */
using System;
using JaldeMex.ProcessExpert.Data.Externalization;
using JaldeMex.ProcessExpert.Repository;
using JaldeMex.ProcessExpert.Topology;

namespace JaldeMex.ProcessExpert.Topology.Transient
{
    public class DeploymentRecord : IExternalizable 
    {
        /// <summary>
        /// Write uses the handler for its identifier, its runtime type name and its parent's
        /// identifier; Read does not restore it.
        /// </summary>
        private readonly ServiceHandler serviceHandler;
        private readonly IEngine engine;

        /// <summary>
        /// Represents the deployment information for the engine - an immutable part of this record.
        /// Once the record will be added to the externalized dataset, this property should not be changed.
        /// </summary>
        public DeploymentInfo DeploymentInfo { get; set; }

        /// <summary>
        /// Deployment metadata.
        /// </summary>
        public DeploymentMetadata Metadata { get; set; }

        /// <summary>
        /// Last deployed object, nullable, depends on source of the objec data.
        /// </summary>
        public IDeployable LastDeployed { get; set; }

        /// <summary>
        /// Read fills TargetSignature through DeployedContent, and CreateDeploymentInfo copies them
        /// into a new DeploymentInfo; Write never reads them.
        /// </summary>
        public string TargetSignature { get; set; }
        public string SafeSignature { get; set; }
        public int HardwareIdentifier { get; set; }
        public string HardwareAddress { get; set; }
        public DateTime DeploymentDateTime { get; set; }
        public DateTime ExecutionDateTime { get; set; }
        public DateTime EditOnlineDateTime { get; set; }
        public DateTime SyncDateTime { get; set; }
        public LocalContent DeployedContent { get; set; }

        /// <summary>
        /// Write dereferences both serviceHandler and engine, so a record that will be written
        /// needs them non-null, and serviceHandler also needs a Parent.
        /// </summary>
        public DeploymentRecord(ServiceHandler serviceHandler, DeploymentInfo deploymentInformation, IEngine engine)
        {
            this.serviceHandler = serviceHandler;
            this.engine = engine;
            DeploymentInfo = deploymentInformation;
        }

        public virtual void Write(IWriter writer)
        {
            // These key names match the ones in Read one for one; renaming a key on only one side
            // breaks the round trip.
            writer.Write("EngineType", engine.GetType().FullName);
            writer.Write("EngineIdentifier", engine.Identifier);
            writer.Write("ServiceHandlerIdentifier", serviceHandler.Identifier);
            writer.Write("ServiceHandlerType", serviceHandler.GetType().FullName);
            writer.Write("ServiceHandlerParentIdentifier", serviceHandler.Parent.Identifier);

            writer.Write("TargetSignature", DeploymentInfo.TargetSignature);
            writer.Write("SafeSignature", DeploymentInfo.SafeSignature);
            writer.Write("HardwareIdentifier", DeploymentInfo.HardwareIdentifier);
            writer.Write("HardwareAddress", DeploymentInfo.HardwareAddress);
            writer.Write("DeploymentDateTime", DeploymentInfo.DeploymentDateTime);
            writer.Write("ExecutionDateTime", DeploymentInfo.ExecutionDateTime);
            writer.Write("EditOnlineDateTime", DeploymentInfo.EditOnlineDateTime);
            writer.Write("SyncDateTime", DeploymentInfo.SyncDateTime);
            // The fragment is named by the content's signature, so DeploymentInfo.DeployedContent
            // must be set before writing; Read uses that same signature to open the content again.
            writer.WriteFragment("DeployedContent", DeploymentInfo.DeployedContent.Signature.ToString(), DeploymentInfo.DeployedContent);
        }

        public virtual void Read(IReader reader)
        {
            // The engine and handler come back only as strings, and nothing here turns them into
            // objects again.
            EngineType = reader.Read<string>("EngineType");
            EngineIdentifier = reader.Read<string>("EngineIdentifier");
            ServiceHandlerIdentifier = reader.Read<string>("ServiceHandlerIdentifier");
            ServiceHandlerType = reader.Read<string>("ServiceHandlerType");
            ServiceHandlerParentIdentifier = reader.Read<string>("ServiceHandlerParentIdentifier");

            TargetSignature = reader.Read<string>("TargetSignature");
            SafeSignature = reader.Read<string>("SafeSignature");
            HardwareIdentifier = reader.Read<int>("HardwareIdentifier");
            HardwareAddress = reader.Read<string>("HardwareAddress");
            DeploymentDateTime = reader.Read<DateTime>("DeploymentDateTime");
            ExecutionDateTime = reader.Read<DateTime>("ExecutionDateTime");
            EditOnlineDateTime = reader.Read<DateTime>("EditOnlineDateTime");
            SyncDateTime = reader.Read<DateTime>("SyncDateTime");
            // If there is no fragment, DeployedContent keeps its current value, and
            // CreateDeploymentInfo then leaves the new DeploymentInfo's content alone.
            var deployFragment = reader.ReadFragment<LocalContent>("DeployedContent");
            if (deployFragment != null)
            {
                // The stored signature text is parsed as a Guid and used as the query value to
                // open the matching local content.
                DeployedContent = deployFragment.Open("Signature = ?", Value.Parse<Guid>(deployFragment.Signature));
            }
        }

        public string ServiceHandlerParentIdentifier { get; set; }

        public string ServiceHandlerType { get; set; }

        public string ServiceHandlerIdentifier { get; set; }

        public string EngineIdentifier { get; set; }

        public string EngineType { get; set; }

        /// <summary>
        /// Call this after Read: it replaces DeploymentInfo with a new one built from the flat
        /// properties. The new info gets a freshly constructed DeploymentMetadata, not the record's
        /// Metadata property.
        /// </summary>
        public void CreateDeploymentInfo()
        {
            DeploymentInfo = new DeploymentInfo(new DeploymentMetadata()) {
                TargetSignature = TargetSignature,
                SafeSignature = SafeSignature,
                HardwareIdentifier = HardwareIdentifier,
                HardwareAddress = HardwareAddress,
                DeploymentDateTime = DeploymentDateTime,
                ExecutionDateTime = ExecutionDateTime,
                EditOnlineDateTime = EditOnlineDateTime,
                SyncDateTime = SyncDateTime,
             };

            // The guard keeps the new DeploymentInfo's own DeployedContent value when no fragment
            // was read.
            if (DeployedContent != null)
            {
                DeploymentInfo.DeployedContent = DeployedContent;
            }
        }
    }
}
