/*
 * One cell of a rule table in the invalid-data report: the row identifier, the rule type as text,
 * the cell value and the cell's validity.
 */
namespace JaldeMex.ProcessExpert.Instantiation
{
    using System.Runtime.Serialization;

    [DataContract(Namespace = "JaldeMex.ProcessExpert.Instantiation")]
    public class Rule
    {
        [DataMember]
        public string Name
        {
            get;
            set;
        }

        [DataMember]
        public string Status
        {
            get;
            set;
        }

        [DataMember]
        public bool IsConnected
        {
            get;
            set;
        }

        [DataMember]
        public bool IsValidCell
        {
            get;
            set;
        }
    }
}
