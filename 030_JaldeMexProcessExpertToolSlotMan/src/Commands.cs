/*
 * Defines serializable data contracts for the tool slot manager: one holds a list of collected VM
 * log entries, and two UserCommand subclasses carry the parameters for collecting VM logs and for
 * resizing a display area. Each property is marked as a DataMember with an explicit name, so the
 * serialized element names stay fixed even if the C# members are renamed. All three types share
 * one contract namespace.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Entities;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;

namespace JaldeMex.ProcessExpert.ToolSlotManager.Commands
{
    /// <summary>
    /// DataContract Class that represents retrieved VMLog. 
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.ToolSlotManager.Commands", Name = "CollectedVMLogInfo")]
    public class CollectedVMLogInfo
    {
        /// <summary>
        /// Not initialized here, so the property stays null until a caller or the deserializer
        /// assigns a list.
        /// </summary>
        private List<string> _collectedvmlogs;
        [DataMember(Name = "CollectedVMLogs")]
        public List<string> CollectedVMLogs
        {
            get { return _collectedvmlogs; }
            set { _collectedvmlogs = value; }
        }
    }

    /// <summary>
    /// DataContract Class that represents a UserCommand Class for CollectVMLogs. 
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.ToolSlotManager.Commands", Name = "CollectVMLogs")]
    public class CollectVMLogs : UserCommand
    {
        /// <summary>
        /// Stored as given: nothing in this class checks the path or creates the location.
        /// </summary>
        private string _tempdestinationvmlogpath;
        [DataMember(Name = "TempDestinationVmLogPath")]
        public string TempDestinationVmLogPath
        {
            get { return _tempdestinationvmlogpath; }
            set { _tempdestinationvmlogpath = value; }
        }
        /// <summary>
        /// Defaults to null when it is not set or is absent from the serialized data.
        /// </summary>
        private string _machinename;
        [DataMember(Name = "MachineName")]
        public string MachineName
        {
            get { return _machinename; }
            set { _machinename = value; }
        }

        public override Result Execute()
        {
            throw new NotImplementedException("Not implemented");
        }
        public override bool CanExecute()
        {
            throw new NotImplementedException("Not implemented");
        }
        /// <summary>
        /// Does nothing, so the command's state comes only from its property setters or from
        /// deserialization.
        /// </summary>
        public override void Initialize()
        {
        }
    }

    /// <summary>
    /// DataContract Class that represents a UserCommand Class for ResizeDisplayArea. 
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.ToolSlotManager.Commands", Name = "ResizeDisplayArea")]
    public class ResizeDisplayArea : UserCommand
    {
        /// <summary>
        /// Accepts any int, including zero or negative values; no range check is made here.
        /// </summary>
        private int _requestedwidth;
        [DataMember(Name = "RequestedWidth")]
        public int RequestedWidth
        {
            get { return _requestedwidth; }
            set { _requestedwidth = value; }
        }
        private int _requestedheight;
        [DataMember(Name = "RequestedHeight")]
        public int RequestedHeight
        {
            get { return _requestedheight; }
            set { _requestedheight = value; }
        }
        /// <summary>
        /// Like the other string members, this stays null unless it is assigned.
        /// </summary>
        private string _toolidentity;
        [DataMember(Name = "ToolIdentity")]
        public string ToolIdentity
        {
            get { return _toolidentity; }
            set { _toolidentity = value; }
        }

        public override Result Execute()
        {
            throw new NotImplementedException("Not implemented");
        }
        public override bool CanExecute()
        {
            throw new NotImplementedException("Not implemented");
        }
        public override void Initialize()
        {
        }
    }
}
