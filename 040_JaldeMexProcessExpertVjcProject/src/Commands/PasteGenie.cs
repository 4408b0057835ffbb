using System;
using System.Runtime.Serialization;
using System.Windows;

using JaldeMex.ProcessExpert.Application;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.Vjc.Project.Commands
{
    /// <summary>
    /// Command object 
    /// </summary>
    [DataContract(Name = "PasteGenie", Namespace="JaldeMex.ProcessExpert.Vjc.Project.Commands")]
    public class PasteGenie : StaticTargetCommand
    {
        /// <summary>
        /// The genie defaults to null when it is omitted.
        /// </summary>
        private InstanceFacet _genie;
        /// <summary>
        /// Point is a value type from WindowsBase, so an omitted location arrives as (0,0) rather
        /// than null.
        /// </summary>
        private Point _location;

        [DataMember(Name = "Genie")]
        public InstanceFacet Genie
        {
            get { return _genie; }
            set { _genie = value; }
        }

        /// <summary>
        /// The serialized key "Location" must stay stable.
        /// </summary>
        [DataMember(Name = "Location")]
        public Point Location
        {
            get { return _location; }
            set { _location = value; }
        }

        /// <summary>
        /// Executes this instance.
        /// </summary>
        /// <returns></returns>
        public override Result Execute()
        {
            throw new NotImplementedException("Not implemented");
        }

        /// <summary>
        /// Determines whether this instance can execute.
        /// </summary>
        /// <returns>
        /// 	<c>true</c> if this instance can execute; otherwise, <c>false</c>.
        /// </returns>
        public override Boolean CanExecute()
        {
            throw new NotImplementedException("Not implemented");
        }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        public override void Initialize()
        {
        }
    }
}
