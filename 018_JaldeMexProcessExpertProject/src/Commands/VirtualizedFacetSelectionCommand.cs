/*
 * Extends VirtualizedItemSelectionCommand with a project key and an IsContainer flag. Both are
 * serialized as data members and stored without validation or change notification. The class stays
 * abstract, so only its subclasses are instantiated.
 */
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.CommandCategories;
using JaldeMex.ProcessExpert.FoundationEssentails;
using JaldeMex.ProcessExpert.FoundationUtils.Security;
using JaldeMex.ProcessExpert.Core.Commands;
using JaldeMex.ProcessExpert.BaseLib;

namespace JaldeMex.ProcessExpert.Project.Commands
{
	[DataContract(Name = "VirtualizedFacetSelectionCommand", Namespace = "JaldeMex.ProcessExpert.Project.Commands")]
	public abstract class VirtualizedFacetSelectionCommand : VirtualizedItemSelectionCommand
	{
        private long _projectkey;
        [DataMember(Name = "ProjectKey")]
        public long ProjectKey
        {
            get
            {
                return _projectkey;
            }
            set
            {
                // Zero or negative keys are accepted as they are.
                this._projectkey = value;
            }
        }
        private bool _iscontainer;
        [DataMember(Name = "IsContainer")]
        public bool IsContainer
        {
            get
            {
                return _iscontainer;
            }
            set
            {
                // The flag stays false when it is never set or when a deserialized message omits
                // the member.
                this._iscontainer = value;
            }
        }

	}
}
