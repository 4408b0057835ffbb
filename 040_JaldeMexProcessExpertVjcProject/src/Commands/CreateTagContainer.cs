/*
 * Create command for a TagContainer under a Cluster; it adds to CreateTransientBase one serialized
 * string, the name for the new container.
 */
using System;
using System.Runtime.Serialization;

using JaldeMex.ProcessExpert.Core.Commands;

namespace JaldeMex.ProcessExpert.Vjc.Project.Commands
{
    /// <summary>
    /// Create command object for TagContainer
    /// </summary>
    [DataContract(Name = "CreateTagContainer", Namespace = "JaldeMex.ProcessExpert.Vjc.Project.Commands")]
    public class CreateTagContainer : CreateTransientBase<Cluster, TagContainer>
    {
        private String _newtagcontainername;

        /// <summary>
        /// Serialized under this contract name rather than the property name, so renaming the
        /// property keeps the wire format.
        /// </summary>
        [DataMember(Name = "NewTagContainerName")]
        public String NewTagContainerName
        {
            get { return _newtagcontainername; }
            set { _newtagcontainername = value; }
        }
    }
}
