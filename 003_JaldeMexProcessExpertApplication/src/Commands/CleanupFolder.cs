/*
 * A data contract command derived from StaticTargetCommand that declares no data members of its
 * own. Whatever it carries comes only from what its base class serializes.
 */
namespace JaldeMex.ProcessExpert.Application.Commands
{
    using System;
    using System.Runtime.Serialization;
    using JaldeMex.ProcessExpert.FoundationEssentials;
    using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
    using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
    
    [DataContract(Namespace="JaldeMex.ProcessExpert.Application.Commands", Name="CleanupFolder")]
    public class CleanupFolder : StaticTargetCommand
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
        /// Initialize has no work to do, since this command has no fields to prepare.
        /// </summary>
        public override void Initialize()
        { }
        #endregion
    }
}
