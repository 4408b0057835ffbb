/*
 * A QueryInfo data contract that adds one Folder reference, from the Instantiation namespace,
 * serialized under the member name Folder.
 */
namespace JaldeMex.ProcessExpert.Application.Queries
{
    using System;
    using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
    using JaldeMex.ProcessExpert.FoundationEssentials.Queries;
    using JaldeMex.ProcessExpert.Instantiation;
    using System.Runtime.Serialization;
    
    [DataContract(Namespace="JaldeMex.ProcessExpert.Application.Queries", Name="HasAssignedInstances")]
    public class HasAssignedInstances : QueryInfo
    {
        #region Attributes
        /// <summary>
        /// Null until set, so anything reading it must handle the null case.
        /// </summary>
        private Folder _folder;
        #endregion
    
        #region Properties
            [DataMember(Name="Folder")]
        public Folder Folder
        {
            get { return this._folder; }
            set { this._folder = value; }
        }
        #endregion
        #region Method
        public override Result Execute()
        {
            throw new NotImplementedException("Not implemented");
        }
        #endregion
    
    }
}
