using JaldeMex.ProcessExpert.FoundationEssentials.Services;

namespace JaldeMex.ProcessExpert.Core
{
    /// <summary>
    /// Extensions of commit options for epcnet query and management service methods.
    /// </summary>
    public static class BatchCommitExtensions
    {
        /// <summary>
        /// Commits the transation without any changes, then clear the context
        /// </summary>
        /// <param name="executionContext">
        /// Epcnet query/management method doesn't expose query/management options, it' not able to disable transaction or customize the transaction as "Batch".
        /// </param>
        public static void BatchCommit(this ISvcExecutionContext executionContext)
        {
            // An empty commit writes the current transaction as is, and clearing the data provider
            // afterwards drops cached entities so later reads reload.
            executionContext.CommitServiceTransaction(string.Empty, string.Empty, default(System.Guid), false);
            executionContext.DataProvider.Clear();
        }
    }
}
