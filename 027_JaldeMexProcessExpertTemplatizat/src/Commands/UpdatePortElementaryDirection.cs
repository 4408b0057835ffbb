/*
 * Asks to change a port elementary's direction, carrying the Port and the new DirectionType, over
 * Command<Result>.
 */
using System.Runtime.Serialization;
using System.ServiceModel;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.FoundationEssentials;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.Core.Enums;

namespace JaldeMex.ProcessExpert.Templatization.Commands
{
    /// <summary>
    /// NewDirection is an enum member, so it holds the enum's zero value whenever the sender leaves
    /// it out.
    /// </summary>
    [DataContract(Name = "UpdatePortElementaryDirection", Namespace = "JaldeMex.ProcessExpert.Templatization.Commands")]
    public class UpdatePortElementaryDirection : Command<Result>
    {
        #region Properties


        // Common accesssors
        [DataMember(Name = "Port")]
        public Port Port { get; set; }


        // Common accesssors
        [DataMember(Name = "NewDirection")]
        public DirectionType NewDirection { get; set; }

        #endregion
    }
}
