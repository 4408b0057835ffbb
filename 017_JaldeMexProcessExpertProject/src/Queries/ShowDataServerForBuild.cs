using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Queries;
using JaldeMex.ProcessExpert.Project;

namespace JaldeMex.ProcessExpert.Project.Queries
{
    /// <summary>
    /// This is the class which explains whether to show dataserver menu item in project mode implementer view
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Project.Queries")]
    public class ShowDataServerForBuild : QueryInfo
    {
        /// <summary>
        /// Returns whether to show dataserver item in project mode implementor view or not
        /// </summary>
        /// <returns>Returns success result object</returns>
        public override JaldeMex.ProcessExpert.FoundationEssentials.DataContracts.Result Execute()
        {
            // Target must be a Project, otherwise the cast throws InvalidCastException.
            bool result = ((Project)Target).ShowDataServerFoBuildOperation();
            return new ResultObject<object> { IsSuccess = true, Result = result };
        }
    }
}
