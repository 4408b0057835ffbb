/*
 * Counts import outcomes for one category of items as a data contract. Add sums another summary
 * into this one field by field, so totals from several imports can be built up in one object.
 */
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Instantiation.Transient
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Instantiation.Transient")]
    public class ImportSummary
    {
        [DataMember]
        public int Created { get; set; }

        [DataMember]
        public int Updated { get; set; }

        [DataMember]
        public int Deleted { get; set; }

        [DataMember]
        public int Skipped { get; set; }

        [DataMember]
        public int Warnings { get; set; }

        [DataMember]
        public int Failed { get; set; }

        /// <summary>
        /// Each counter is summed on its own. For example, Created 4 plus 1 becomes 5 and Failed 0
        /// plus 2 becomes 2. The item argument must be non-null.
        /// </summary>
        public void Add(ImportSummary item)
        {
            this.Created += item.Created;
            this.Updated += item.Updated;
            this.Deleted += item.Deleted;
            this.Skipped += item.Skipped;
            this.Warnings += item.Warnings;
            this.Failed += item.Failed;
        }
    }
}
