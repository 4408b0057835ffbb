namespace JaldeMex.ProcessExpert.Vjc.Project.Queries
{
    using System.Runtime.Serialization;
    using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
    using JaldeMex.ProcessExpert.FoundationEssentials.Queries;
    using JaldeMex.ProcessExpert.Vjc.Connector.VmCommands;

    /// <summary>
    /// Initializes a new instance of the <see cref="InterrogateSelection" /> class
    /// </summary>
    [DataContract(Namespace = @"JaldeMex.ProcessExpert.Vjc.Project.Queries")]
    public class InterrogateSelection : QueryInfo
    {
        /// <summary>
        /// Execute the query
        /// </summary>
        /// <returns>Result</returns>
        public override Result Execute()
        {
            // A target that is not a Page throws InvalidCastException instead of returning a
            // failed result.
            var page = (Page)this.Target; // Must be page
            return new ResultObject<SelectionInfo> { IsSuccess = true, Result = page.InterrogateSelection() };
        }
    }
}
