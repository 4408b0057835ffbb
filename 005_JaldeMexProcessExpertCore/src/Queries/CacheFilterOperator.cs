namespace JaldeMex.ProcessExpert.Core.Queries
{
    /// <summary>
    /// The operators of a <see cref="CacheFilterDescriptor"/>'s values.
    /// </summary>
    public enum CacheFilterOperator
    {
        In,

        NotIn
    }
}
