/*
 * Declares a query whose result type is a list of ApplicationNodePath, adding no members beyond
 * the generic Query base.
 */
namespace JaldeMex.ProcessExpert.Application.Queries {
    using JaldeMex.ProcessExpert.Templatization.Queries;
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [DataContract(Name = "GetApplicationSearchNodes", Namespace = "JaldeMex.ProcessExpert.Application.Queries")]
    public class GetApplicationSearchNodes : Query<IList<ApplicationNodePath>> {
    }
}
