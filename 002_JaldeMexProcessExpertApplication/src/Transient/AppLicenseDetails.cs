/*
 * Carries two license figures across a data-contract boundary: how many instances exist now and
 * the maximum allowed. Nothing here compares or enforces them.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using System.Security;
namespace JaldeMex.ProcessExpert.Application.Transient
{

    [DataContract(Namespace = "JaldeMex.ProcessExpert.Application.Transient")]
    public class AppLicenseDetails
    {
        [DataMember]
        public int CurrentInstanceCount { get; set; }

        [DataMember]
        public int MaximumInstanceCount { get; set; }

        public AppLicenseDetails()
        {
        }
    }
}
