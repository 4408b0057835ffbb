/*
 * Entry naming an invalid parameter's dotted element path together with its validation error
 * message.
 */
namespace JaldeMex.ProcessExpert.Instantiation
{
    using System.Runtime.Serialization;

    [DataContract(Namespace = "JaldeMex.ProcessExpert.Instantiation")]
    public class ParameterRule : AbstractRule
    {
        [DataMember]
        public string Element
        {
            get;
            set;
        }

        [DataMember]
        public string InvalidDetails
        {
            get;
            set;
        }
    }
}
