/*
 * Serializable update arguments that add a parameter name and a path to the base UpdateArgs;
 * either string stays null when its element is absent from the payload.
 */
using System.Runtime.Serialization;

using JaldeMex.ProcessExpert.Core;

namespace JaldeMex.ProcessExpert.Topology.Commands.Arguments
{
    [DataContract(Name = "UpdateParameterArgs", Namespace = "JaldeMex.ProcessExpert.Topology.Commands.Arguments")]
    public class UpdateParameterArgs : UpdateArgs
    {
        [DataMember(Name = "ParameterName")]
        public string ParameterName { get; set; }

        [DataMember(Name = "Path")]
        public string Path { get; set; }
    }
}
