using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Exceptions;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace JaldeMex.ProcessExpert.Core.Commands
{
    /// <summary>
    /// The base Create Transient chlid from parent command
    /// </summary>
    /// <typeparam name="TParent">IdentifiableObject type of Parent</typeparam>
    /// <typeparam name="T">IdentifiableObject type</typeparam>
    [DataContract(Name = "CreateTransientBase_TParent_T", Namespace = "JaldeMex.ProcessExpert.Core.Commands")]
    public class CreateTransientBase<TParent, T> : StaticTargetCommand where TParent : class where T : class
    {
        /// <summary>
        /// Initialization for the Create Transient command
        /// </summary>
        public override void Initialize()
        {
        }
    }
}
