/*
 * Defines a serializable command, built on StaticTargetCommand, whose only data of its own is the
 * TokenTarget string. That string is written under the contract name and namespace set on the
 * class.
 */
using System;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Core.Authentication
{
    /// <summary>
    /// This is need to Can Log off verify.
    /// </summary>
    [DataContract(Name = "CanLogOffUser", Namespace = "JaldeMex.ProcessExpert.Core.Authentication")]
    public class CanLogOffUser : StaticTargetCommand
    {
        #region Data Members
        /// <summary>
        /// Backing field for TokenTarget. It is null until set, and the property stores any value
        /// as given, with no check for null or empty text.
        /// </summary>
        private string _tokentarget;
        /// <summary>
        /// Gets or sets the TokenTarget
        /// </summary>
        [DataMember(Name = "TokenTarget")]
        public string TokenTarget
        {
            get
            {
                return _tokentarget;
            }
            set
            {
                _tokentarget = value;
            }
        }
        #endregion

        public override Result Execute()
        {
            throw new NotImplementedException("Not implemented");
        }

        public override bool CanExecute()
        {
            throw new NotImplementedException("Not implemented");
        }

        /// <summary>
        /// The body is empty and does not call the base method, so any setup the base type defines
        /// for Initialize is not run for this command.
        /// </summary>
        public override void Initialize()
        {
        }
    }
}
