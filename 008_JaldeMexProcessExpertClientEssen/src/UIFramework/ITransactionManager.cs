namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    /// <summary>
    /// Service for transaction instance creation.
    /// </summary>
    public interface ITransactionManager
    {
        /// <summary>
        /// Creates a new transaction.
        /// </summary>
        /// <param name="context">View context from which the transaction is issued</param>
        /// <returns>new instance of transaction.</returns>
        ITransaction CreateNew(ViewContext context);
    }
}
