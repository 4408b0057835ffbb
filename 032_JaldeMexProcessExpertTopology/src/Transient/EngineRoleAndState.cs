/*
 * Pairs an engine's role and its state, both kept as free-form strings rather than typed values.
 */
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Topology.Transient
{
    [DataContract(Name = "EngineRoleAndState", Namespace = "JaldeMex.ProcessExpert.Topology.Transient")]
    public class EngineRoleAndState
    {
        /// <summary>
        /// Any string is accepted, so the set of valid role and state values is fixed only by
        /// whoever fills this in.
        /// </summary>
        private string _enginerole;
        private string _enginestate;

        [DataMember(Name = "EngineRole")]
        public string EngineRole
        {
            get { return this._enginerole; }
            set { this._enginerole = value; }
        }
        [DataMember(Name = "EngineState")]
        public string EngineState
        {
            get { return this._enginestate; }
            set { this._enginestate = value; }
        }

    }
}
