/*
 * Extends the update arguments with a parameter name and a path, both data members so they travel
 * with the serialized command arguments.
 */
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Core;

namespace JaldeMex.ProcessExpert.Topology.Commands.Arguments
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Topology.Commands.Arguments")]
    public class UpdateParameterArgs : UpdateArgs
    {
        [DataMember]
        public string ParameterName
        {
            get;
            set;
        }

        [DataMember]
        public string Path
        {
            get;
            set;
        }
    }
}
