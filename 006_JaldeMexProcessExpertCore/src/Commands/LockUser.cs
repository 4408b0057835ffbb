/*
 * A serializable command pairing a user id string with a Lock flag. Both are plain stored values
 * and Initialize is empty.
 */
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
namespace JaldeMex.ProcessExpert.Core.Commands
{
    [DataContract(Name = "LockUser", Namespace = "JaldeMex.ProcessExpert.Core.Commands")]
    public partial class LockUser : StaticTargetCommand
    {
        /// <summary>
        /// Defaults to false, so a command whose flag is never assigned is sent with Lock set to
        /// false.
        /// </summary>
        private bool _lock;
        private string _userid;
        [DataMember(Name = "Lock")]
        public bool Lock
        {
            get
            {
                return _lock;
            }
            set
            {
                _lock = value;
            }
        }
        [DataMember(Name = "UserId")]
        public string UserId
        {
            get
            {
                return _userid;
            }
            set
            {
                _userid = value;
            }
        }
        public override void Initialize()
        {
        }
    }
}
