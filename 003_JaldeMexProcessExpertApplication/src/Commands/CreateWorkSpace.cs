/*
 * A data contract command derived from StaticTargetCommand that declares no data members of its
 * own. Whatever it carries comes from its base class.
 */
namespace JaldeMex.ProcessExpert.Application.Commands
{
    using System.Runtime.Serialization;
    using System;
    using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
    using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
    
    [DataContract(Namespace="JaldeMex.ProcessExpert.Application.Commands", Name="CreateWorkSpace")]
    public class CreateWorkSpace : StaticTargetCommand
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
        /// Initialize is empty.
        /// </summary>
        public override void Initialize()
        { }
        #endregion
    }
}
