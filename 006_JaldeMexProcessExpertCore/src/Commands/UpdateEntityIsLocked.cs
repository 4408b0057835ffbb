/*
 * A serializable command whose only payload of its own is a FrameId string. The id is held as text
 * rather than a number and is stored unchanged; Initialize is empty.
 */
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
namespace JaldeMex.ProcessExpert.Core.Commands
{
    [DataContract(Name = "UpdateEntityIsLocked", Namespace = "JaldeMex.ProcessExpert.Core.Commands")]
    public partial class UpdateEntityIsLocked : StaticTargetCommand
    {
        private string _frameid;
        [DataMember(Name = "FrameId")]
        public string FrameId
        {
            get
            {
                return _frameid;
            }
            set
            {
                _frameid = value;
            }
        }
        public override void Initialize()
        {
        }
    }
}
