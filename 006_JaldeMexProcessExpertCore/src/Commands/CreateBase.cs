using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Exceptions;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace JaldeMex.ProcessExpert.Core.Commands
{
    /// <summary>
    /// The base Create command
    /// </summary>
    /// <typeparam name="T">IdentifiableObject type</typeparam>
    [DataContract(Name = "CreateBase_T", Namespace = "JaldeMex.ProcessExpert.Core.Commands")]
    public class CreateBase<T> : StaticTargetCommand where T : class
    {
        /// <summary>
        /// Initialization for the Create command
        /// </summary>
        public override void Initialize()
        {
        }
    }
}
