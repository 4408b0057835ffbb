/*
 * Joins filter conditions; unlike FilterOperator it has no data contract attributes.
 */
namespace JaldeMex.ProcessExpert.Core.Queries
{
    public enum LogicalOperator
    {
        And,
        Or
    }
}
