using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Core.Enums
{
    /// <summary>
    /// Defines role of an IO 
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Core.Enums")]
    public enum RoleType
    {
        /// <summary>
        /// Role A
        /// </summary>
        [EnumMember]
        A,

        /// <summary>
        /// Role B
        /// </summary>
        [EnumMember]
        B,

        /// <summary>
        /// No role (an unreadable role).
        /// </summary>
        [EnumMember]
        Null,

        // Other names the parts give the same roles.
        RoleA = A,
        Producer = A,
        InlineA = A,
        RoleB = B,
        Consumer = B,
        OutLineA = B,
        Out = B,

        // The templates' names for an interface's sides, and the role of a port's materialization.
        First = A,
        Left = A,
        PortA = A,
        PortB = B,
        None = Null,
        NONE = Null,

        // The serving side of a service interface (topology's Modbus TCP service).
        Server = A,
        Provided = A,

        [EnumMember]
        Materialization,
        Provider = A,
        // The template editor's names for the roles.
        Output = A,
        Input = B,
        In = B,
        Male = A,
        Female = B,
        Normal = A,
        Undefined = Null
    }
}
