/*
 * A data contract pairing a LicenseCategory enum value with a free-text description. The two are
 * set independently, so nothing here keeps the description in step with the category.
 */
using JaldeMex.ProcessExpert.FoundationEssentials.Enumerators;
using System.Runtime.Serialization;
namespace JaldeMex.ProcessExpert.Core.DataObjects
{
    [DataContract(Name = "LicenseData", Namespace = "JaldeMex.ProcessExpert.Core.DataObjects")]
    public partial class LicenseData
    {
        /// <summary>
        /// If never assigned, this holds the enum's zero value.
        /// </summary>
        private LicenseCategory _licensecategory;
        private string _licensecategorydescription;
        [DataMember(Name = "LicenseCategory")]
        public LicenseCategory LicenseCategory
        {
            get
            {
                return _licensecategory;
            }
            set
            {
                _licensecategory = value;
            }
        }
        [DataMember(Name = "LicenseCategoryDescription")]
        public string LicenseCategoryDescription
        {
            get
            {
                return _licensecategorydescription;
            }
            set
            {
                _licensecategorydescription = value;
            }
        }
    }
}
