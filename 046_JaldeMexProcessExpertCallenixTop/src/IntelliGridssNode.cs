/*
 * Holds the supervision service entity and a deployment agent for it. SupervisionService keeps a
 * serialized reference to deployment info and one incremental-deployment record per executable
 * key. It decides from those records whether changed items can be deployed, and Reload copies its
 * name and deployment link from another instance. CallenixDeploymentAgent implements the
 * deployment interfaces by writing to the station that CallenixStation.Station.At returns for an
 * address. Deploy and ReDeploy append to that station's Deployed list and set Running.
 * DeployChanges appends to Changes. GetEngineInfo and CompareAndUpdateApxFile read that state
 * back.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Core.ObjectContracts;
using JaldeMex.ProcessExpert.FoundationUtils;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.Callenix.Topology
{
    [DataContract(Name = "SupervisionService", Namespace = "JaldeMex.ProcessExpert.Callenix.Topology")]
    public class SupervisionService: JaldeMex.ProcessExpert.Topology.ServiceHandler, JaldeMex.ProcessExpert.Topology.ITemplatizedTopologyEntity
    {

        /// <summary>
        /// The constructor is internal, so only this assembly can build the service, for example
        /// through the hardware factory used when the service is created.
        /// </summary>
        internal SupervisionService(JaldeMex.ProcessExpert.Topology.Equipment parent, string identifier)
            : base(parent)
        {
            Identifier = identifier;
            DisplayName = identifier;
        }

        private string _displayname;
        [DataMember(Name = "DisplayName")]
        public string DisplayName
        {
            get { return _displayname; }
            // Outside the assembly this setter cannot be used. Reload copies the name through it.
            internal set { _displayname = value; }
        }

        /// <summary>
        /// The serializer writes the private Reference holder rather than the DeploymentInfo
        /// object. Reload and UpdateOneToOneRelationship work through the holder's Key and Update.
        /// </summary>
        [DataMember(Name = "DeploymentInfo")] private Data.Reference<JaldeMex.ProcessExpert.Topology.DeploymentInfo> _deploymentinfo;
        public JaldeMex.ProcessExpert.Topology.DeploymentInfo DeploymentInfo
        {
            get => _deploymentinfo?.Value;
            set
            {
                var old = _deploymentinfo;
                // Assigning null removes the holder entirely. OnModified receives the new
                // DeploymentInfo with the previous holder, not the previous DeploymentInfo.
                _deploymentinfo = value == null ? null : new Data.Reference<JaldeMex.ProcessExpert.Topology.DeploymentInfo>(value);
                OnModified("DeploymentInfo", value, old);
            }
        }

        private List<DeploymentData> _incrementaldeploymentinformation = new List<DeploymentData>();
        [DataMember(Name = "IncrementalDeploymentInformation")]
        public IList<DeploymentData> IncrementalDeploymentInformation { get => _incrementaldeploymentinformation ?? (_incrementaldeploymentinformation = new List<DeploymentData>()); }

        /// <summary>
        /// Keeps the changes of the executable's last deployment, one entry per executable.
        /// </summary>
        public void UpdateDeploymentInformation(long executableKey, IncrementalDeployData deployData)
        {
            // The cast holds because the getter returns the List field, and Find gives the first
            // record with a matching key or null. Looking up by key keeps one record per
            // executable, and repeated calls overwrite that record.
            var data = ((List<DeploymentData>)IncrementalDeploymentInformation).Find(d => d.ExecutableKey == executableKey);
            if (data == null)
            {
                data = new DeploymentData { ExecutableKey = executableKey };
                IncrementalDeploymentInformation.Add(data);
            }
            // Every field is overwritten, and null collections become empty ones. For example,
            // ModifiedPages null and ModifiedFiles ["a"] give empty pages and ["a"], so the rule
            // below returns true.
            data.FullDeploy = deployData.FullDeploy;
            data.ModifiedPages = deployData.ModifiedPages ?? new Dictionary<long, string>();
            data.DeletedPages = deployData.DeletedPages ?? new Dictionary<long, string>();
            data.ModifiedFacets = deployData.ModifiedFacets ?? new List<string>();
            data.DeletedFacets = deployData.DeletedFacets ?? new List<string>();
            data.ModifiedFiles = deployData.ModifiedFiles ?? new List<string>();
            data.DeletedFiles = deployData.DeletedFiles ?? new List<string>();
        }

        /// <summary>
        /// Changes can be deployed when the executable's last deployment left modified or deleted pages, facets or files.
        /// </summary>
        public bool DeployChangesModifiedFacetPageRule(DeploymentData deploymentData)
        {
            // A null record or a full deploy returns false before any Count is read. Otherwise any
            // non-empty collection gives true, so FullDeploy true with three modified pages still
            // gives false. A record whose collections were set to null throws here.
            return deploymentData != null && !deploymentData.FullDeploy
                && (deploymentData.ModifiedPages.Count > 0 || deploymentData.DeletedPages.Count > 0
                    || deploymentData.ModifiedFacets.Count > 0 || deploymentData.DeletedFacets.Count > 0
                    || deploymentData.ModifiedFiles.Count > 0 || deploymentData.DeletedFiles.Count > 0);
        }

        public override void FlushEventsQueue()
        {
            base.FlushEventsQueue();
        }

        public override void Reload(object newValue)
        {
            // Only DisplayName and the deployment link are copied from the other object.
            // IncrementalDeploymentInformation keeps its current contents.
            base.Reload(newValue);
            // For any other type, as yields null, so these fields are left unchanged.
            SupervisionService supervService = newValue as SupervisionService;
            if (supervService != null)
            {
                this.DisplayName = supervService.DisplayName;
                // A missing reference holder on the other object clears the deployment link.
                UpdateOneToOneRelationship("DeploymentInfo", supervService._deploymentinfo?.Key ?? 0);
            }
        }

        public override void OnDelete()
        {
            base.OnDelete();
        }
        public override void UpdateOneToOneRelationship(string relationship, long relatedObjectId)
        {
            // The name is matched ordinally and ignoring case. Every other relationship goes to
            // the base.
            if (String.Compare(relationship, "DeploymentInfo", StringComparison.OrdinalIgnoreCase) == 0)
            {
                // A holder with key 0 is created first so that Update has something to work on.
                // After this call a holder exists even when the setter had cleared it.
                if (_deploymentinfo == null)
                    _deploymentinfo = new Data.Reference<JaldeMex.ProcessExpert.Topology.DeploymentInfo>(0);
                if (_deploymentinfo.Update(relatedObjectId))
                {                    
                    // The event fires only when Update returns true, and it carries the caller's
                    // spelling of the relationship name.
                    base.OnPropertyChanged(new PropertyChangedEventArgs(relationship));
                }
            }
            else
                base.UpdateOneToOneRelationship(relationship, relatedObjectId);
        }

    }

    [DataContract(Name = "CallenixDeploymentAgent", Namespace = "JaldeMex.ProcessExpert.Callenix.Topology")]
    public class CallenixDeploymentAgent : JaldeMex.ProcessExpert.Topology.IDeploymentService, JaldeMex.ProcessExpert.Topology.IDeploymentExecutionService
    {
        /// <summary>
        /// These fields have no initializers, so they stay null until assigned.
        /// </summary>
        private List<JaldeMex.ProcessExpert.Topology.DeploymentInfo> _deploymentinfo;
        [DataMember(Name = "DeploymentInfo")]
        public virtual List<JaldeMex.ProcessExpert.Topology.DeploymentInfo> DeploymentInfo { get => _deploymentinfo; set => _deploymentinfo = value; }

        private SupervisionService _supervisionservice;
        [DataMember(Name = "SupervisionService")]
        public SupervisionService SupervisionService { get => _supervisionservice; set => _supervisionservice = value; }

        private JaldeMex.ProcessExpert.Topology.ServiceHandler _mappedservicehandler;
        [DataMember(Name = "MappedServiceHandler")]
        public virtual JaldeMex.ProcessExpert.Topology.ServiceHandler MappedServiceHandler { get => _mappedservicehandler; set => _mappedservicehandler = value; }

        private JaldeMex.ProcessExpert.Topology.IDeploymentExecutionService _standbyservicehandler;
        [DataMember(Name = "StandbyServiceHandler")]
        public virtual JaldeMex.ProcessExpert.Topology.IDeploymentExecutionService StandbyServiceHandler { get => _standbyservicehandler; set => _standbyservicehandler = value; }

        // The station itself is the stand-in of stubs/CallenixStation: it keeps what it is sent.
        public void Deploy(JaldeMex.ProcessExpert.Topology.IDeployable deployable, JaldeMex.ProcessExpert.Topology.Transient.DeploymentInformationHolder deploymentInformationHolder)
        {
            // Each call appends, so deploying the same identifier twice to one address leaves two
            // entries.
            var station = CallenixStation.Station.At(deploymentInformationHolder.ConnectionIpAddress);
            station.Deployed.Add(deployable.Identifier);
            // Running follows the flag, so a deploy without start marks the station stopped even
            // if it was running.
            station.Running = deploymentInformationHolder.StartEngineAfterDeployment;
        }

        public void ReDeploy(string connectionAddress, bool startEngineAfterDeployment)
        {
            var station = CallenixStation.Station.At(connectionAddress);
            // Appends the last deployed identifier again, so ["A"] becomes ["A","A"]. An empty
            // list receives null, which makes Count 1, so CompareAndUpdateApxFile then returns
            // true.
            station.Deployed.Add(station.Deployed.Count > 0 ? station.Deployed[station.Deployed.Count - 1] : null);
            station.Running = startEngineAfterDeployment;
        }

        public Result DeployChanges(JaldeMex.ProcessExpert.Topology.IDeployable deployable, JaldeMex.ProcessExpert.Topology.IDeployableChanges selectedChanges, JaldeMex.ProcessExpert.Topology.Transient.EngineInformation engineInformation)
        {
            // The identifier goes to Changes, not Deployed, so this call affects neither Running
            // nor CompareAndUpdateApxFile. The result reports success on every call.
            CallenixStation.Station.At(engineInformation.ConnectionIpAddress).Changes.Add(deployable.Identifier);
            return new Result { IsSuccess = true };
        }

        public JaldeMex.ProcessExpert.Topology.Transient.EngineInformation GetEngineInfo(string hardwareAddress, bool isNotificationRequired)
        {
            var station = CallenixStation.Station.At(hardwareAddress);
            // The status comes only from Running: true gives Start and false gives Stop.
            return new JaldeMex.ProcessExpert.Topology.Transient.EngineInformation { ConnectionIpAddress = hardwareAddress, PrimaryEngineStatus = station.Running ? JaldeMex.ProcessExpert.Topology.Transient.EngineStatus.Start : JaldeMex.ProcessExpert.Topology.Transient.EngineStatus.Stop };
        }

        public bool CompareAndUpdateApxFile(string hardwareAddress, string engineOperation)
        {
            // Returns true once any entry exists, including a null entry added by ReDeploy.
            return CallenixStation.Station.At(hardwareAddress).Deployed.Count > 0;
        }
    }
}
