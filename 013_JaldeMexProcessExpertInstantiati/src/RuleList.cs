/*
 * One column of a rule table: the cell identifier, whether every cell in it is valid, and one Rule
 * per row.
 */
namespace JaldeMex.ProcessExpert.Instantiation
{
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;

    [DataContract(Namespace = "JaldeMex.ProcessExpert.Instantiation")]
    public class RuleList : AbstractRule
    {
        [DataMember]
        public string Element
        {
            get;
            set;
        }

        [DataMember]
        public bool IsValid
        {
            get;
            set;
        }

        [DataMember]
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "DataMember needs public setter")]
        public IList<Rule> Rules
        {
            get;
            set;
        }
    }
}
