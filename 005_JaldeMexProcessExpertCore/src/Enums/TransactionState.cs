namespace JaldeMex.ProcessExpert.Core.Enums
{
    /// <summary>
    /// The operations the notifications and transaction records of an entity name.
    /// </summary>
    public enum TransactionState
    {
        Assign,

        Move,

        Update
    }
}
