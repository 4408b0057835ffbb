/*
 * A StaticTargetCommand data contract that carries one string, DefaultFolderPath, serialized under
 * that member name.
 */
namespace JaldeMex.ProcessExpert.Application.Commands
{
    using System.Runtime.Serialization;
    using System;
    using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
    using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
    
    [DataContract(Namespace="JaldeMex.ProcessExpert.Application.Commands", Name="CreateFolder")]
    public class CreateFolder : StaticTargetCommand
    {
        #region Attributes
        /// <summary>
        /// Null until set. This type puts no rule on the string's format or emptiness, so any such
        /// check has to happen where the value is consumed.
        /// </summary>
        private string _defaultfolderpath;
        #endregion
    
        #region Properties
            /// <summary>
            /// The wire name comes from this attribute, so renaming the property keeps the contract
            /// unless this Name also changes.
            /// </summary>
            [DataMember(Name="DefaultFolderPath")]
        public string DefaultFolderPath
        {
            get { return this._defaultfolderpath; }
            set { this._defaultfolderpath = value; }
        }
        #endregion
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
