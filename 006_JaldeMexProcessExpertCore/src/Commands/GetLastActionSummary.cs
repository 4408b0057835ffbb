/*
 * A serializable command carrying one EntityKey string on top of StaticTargetCommand. The key is
 * stored as given, null or empty values pass through unchecked, and Initialize adds nothing.
 */
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
namespace JaldeMex.ProcessExpert.Core.Commands
{
    [DataContract(Name = "GetLastActionSummary", Namespace = "JaldeMex.ProcessExpert.Core.Commands")]
    public partial class GetLastActionSummary : StaticTargetCommand
    {
        private string _entitykey;
        [DataMember(Name = "EntityKey")]
        public string EntityKey
        {
            get
            {
                return _entitykey;
            }
            set
            {
                _entitykey = value;
            }
        }
        public override void Initialize()
        {
        }
    }
}
