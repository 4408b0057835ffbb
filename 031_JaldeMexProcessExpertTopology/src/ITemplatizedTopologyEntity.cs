using JaldeMex.ProcessExpert.Core.ObjectContracts;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Data.Attribute;
using JaldeMex.ProcessExpert.Data.Externalization;
using JaldeMex.ProcessExpert.Instantiation;
using JaldeMex.ProcessExpert.FoundationUtils.Extensibility;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Topology
{
    /// <summary>
    /// Contract of the topological entity
    /// </summary>
    [DataInterface]
    [Persistible]
    public interface ITemplatizedTopologyEntity : ITopologyEntity, IEntity, IExternalizable, ITemplateUpdateable, INotificationInfoProvider
    {
        /// <summary>
        /// Gets or sets the area of the control project.
        /// </summary>
        string Area
        {
            // Not marked as a data member, unlike the other properties here, so it is not part of
            // the serialized contract.
            get;
            // Settable to move the entity's control project into another area.
            set;
        }

        /// <summary>
        /// Gets a reference topology instance which holds template and instance 
        /// parameter configuration for a topology entity.
        /// </summary>
        [DataMember]
        TopologyInstance ReferenceInstance
        {
            // Read-only and serialized; instance parameters change through
            // ConfigureInstanceParameter and ConfigureInstanceParameters rather than by replacing
            // the instance.
            get;
        }

        /// <summary>
        /// Sets the instance parameter value given the instance parameter name of the associated parameter reference
        /// for the topology instance.
        /// </summary>
        /// <param name="parameterFullPath">Full path of the instance parameter</param>
        /// <param name="value">Value to set</param>
        void ConfigureInstanceParameter(string parameterFullPath, string value);

        /// <summary>
        /// Sets the instance parameter values given a list of instance parameter name and value pairs, where instance parameter names are set as
        /// the back-propection attribute value of the associated parameter reference for the topology instance.
        /// </summary>
        /// <param name="parameterValuePairs">Instance parameter name and value pairs</param>

        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "Supression is OK here")]
        void ConfigureInstanceParameters(IEnumerable<Tuple<string, string>> parameterValuePairs);
    }
}
