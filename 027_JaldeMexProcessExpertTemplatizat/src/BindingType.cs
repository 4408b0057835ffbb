/*
 * Lists the kinds of binding as a data contract. The seven members with EnumMember take the values
 * 0 to 6, and every other name is an alias that reuses one of those values.
 */
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Templatization
{
    [DataContract(Name="BindingType", Namespace = "JaldeMex.ProcessExpert.Templatization")]
    public enum BindingType
    {
        [EnumMember]
        GraphicalLine, 
        [EnumMember]
        Connector,
        [EnumMember]
        Structural,
        [EnumMember]
        ConnectorWithContainment,
        [EnumMember]
        OneToOne,
        [EnumMember]
        Inbound,
        [EnumMember]
        UserProfile,
        GraphicalLink = GraphicalLine,
        // The template editor's names for the kinds of binding.
        Input = Inbound,
        InputValue = OneToOne,
        Btyp_ViewModel = Structural,
        /// <summary>
        /// TypeA, Model, Default and Standard all equal GraphicalLine (0), which is also the value
        /// of an unset BindingType field. Because aliases have no EnumMember, these values
        /// serialize as GraphicalLine.
        /// </summary>
        TypeA = GraphicalLine,
        Model = GraphicalLine,
        Default = GraphicalLine,
        Standard = GraphicalLine
    }
}
