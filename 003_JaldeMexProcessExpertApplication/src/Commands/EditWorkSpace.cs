/*
 * A data contract command derived from StaticTargetCommand with no data members of its own, so any
 * payload comes from the base class.
 */
namespace JaldeMex.ProcessExpert.Application.Commands
{
    using System;
    using System.Runtime.Serialization;
    using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
    using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
    
    [DataContract(Namespace="JaldeMex.ProcessExpert.Application.Commands", Name="EditWorkSpace")]
    public class EditWorkSpace : StaticTargetCommand
    {
        #region Methods
        public override Result Execute()
        {
            throw new NotImplementedException("Not implemented");
        }
        public override bool CanExecute()
        {
            throw new NotImplementedException("Not implemented");
        }
        /// <summary>
        /// Initialize performs no setup.
        /// </summary>
        public override void Initialize()
        { }
        #endregion
    }
}
