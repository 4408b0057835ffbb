/*
 * Serializable pair of a LicenseCategory value and its description text; nothing here keeps the
 * description in step with the category.
 */
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.Enumerators;

namespace JaldeMex.ProcessExpert.Core.DataObjects
{
    [DataContract(Namespace="JaldeMex.ProcessExpert.Core.DataObjects")]
    public class LicenseData
    {
        [DataMember]
        public LicenseCategory LicenseCategory { get; set; }

        [DataMember]
        public string LicenseCategoryDescription { get; set; }
    }
}
