/*
 * Carries one set of deployable changes through the IDeployableChanges contract. It holds the
 * chosen files, the key of the executable they belong to, and a deployable flag. Each value sits
 * in a private field behind a serialized property.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Core.DataObjects;
using JaldeMex.ProcessExpert.Core.ObjectContracts;
using JaldeMex.ProcessExpert.Topology;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;


namespace JaldeMex.ProcessExpert.Callenix.Topology
{
    [DataContract(Name = "DeployChangesInfo", Namespace = "JaldeMex.ProcessExpert.Callenix.Topology")]
    public class DeployChangesInfo:IDeployableChanges
    {
        private List<DeployableFileInfoHolder> _selectedfileslist;
        /// <summary>
        /// This list has no initializer, so it stays null until a caller or the serializer assigns
        /// it.
        /// </summary>
        [DataMember(Name = "SelectedFilesList")]
        public List<DeployableFileInfoHolder> SelectedFilesList
        {
            get { return _selectedfileslist; }
            set { _selectedfileslist = value; }
        }
        private long _executablekey;
        /// <summary>
        /// Defaults to 0 until it is set.
        /// </summary>
        [DataMember(Name = "ExecutableKey")]
        public long ExecutableKey
        {
            get { return _executablekey; }
            set { _executablekey = value; }
        }

        private bool _isdeployable;
        /// <summary>
        /// The property is virtual, so a derived class can change how the flag is read or stored
        /// while keeping the same serialized name.
        /// </summary>
        [DataMember(Name = "IsDeployable")]
        public virtual bool IsDeployable { get => _isdeployable; set => _isdeployable = value; }
    }
}
