/*
 * Kinds of interface on a Physical Model element, numbered implicitly in declaration order from
 * Application, 0, to TcpIpModbus, 18, with three trailing aliases.
 */
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Core.Enums
{
    /// <summary>
    /// Type of the interface in an element of the Physical Model
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Core.Enums")]
    public enum InterfaceType
    {
        /// <summary>
        /// Application interface type
        /// </summary>
        [EnumMember]
        Application,

        /// <summary>
        /// Communication interface type
        /// </summary>
        [EnumMember]
        Communication,

        /// <summary>
        /// Physical interface type
        /// </summary>
        [EnumMember]
        Physical,

        /// <summary>
        /// Mapping interface type
        /// </summary>
        [EnumMember]
        Mapping,

        // Kinds of interface the solver, the code generator and the instances tell apart.
        [EnumMember]
        Abstract,

        [EnumMember]
        Optional,

        [EnumMember]
        Equipment,

        [EnumMember]
        Group,

        [EnumMember]
        Build,

        [EnumMember]
        Materials,

        /// <summary>
        /// Unknown is 10, the value the alias None below also takes.
        /// </summary>
        [EnumMember]
        Unknown,

        // The kinds the templates give their interfaces and facets.
        [EnumMember]
        Electrical,

        [EnumMember]
        Extension,

        [EnumMember]
        Link,

        [EnumMember]
        Logic,

        [EnumMember]
        NetworkElectrical,

        [EnumMember]
        NetworkMechanical,

        [EnumMember]
        Setting,

        // The kind of a device's Modbus TCP interfaces (topology).
        [EnumMember]
        TcpIpModbus,

        /// <summary>
        /// The aliases come last, so they leave the implicit numbers above as they are: None is 10,
        /// LogicMapping 3, Signal 14.
        /// </summary>
        None = Unknown,
        LogicMapping = Mapping,
        /// <summary>
        /// Enum.Parse of "Signal" gives Logic's value 14, and ToString on 14 may yield either name.
        /// </summary>
        Signal = Logic
    }
}
