/*
 * Lists the replies available when an item is not found. Only Cancel, Skip and TryAgain are data
 * contract members.
 */
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Templatization.Feedbacks
{
    [DataContract(Name = "ItemNotFoundReplyValue", Namespace = "JaldeMex.ProcessExpert.Templatization.Feedbacks")]
    public enum ItemNotFoundReplyValue
    {
        [EnumMember]
        Cancel, 
        [EnumMember]
        Skip, 
        [EnumMember]
        TryAgain,
        Try = TryAgain,
        Abort = Cancel,
        /// <summary>
        /// Rebind comes after Abort (0), so it takes the value 1 and equals Skip.
        /// </summary>
        Rebind
    }
}
