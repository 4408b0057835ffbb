/*
 * Exposes an ApplicationContext to implementers through a single read-only property.
 */
using JaldeMex.ProcessExpert.ApplicationWorkArea.Explorer.Search;

namespace JaldeMex.ProcessExpert.ApplicationWorkArea.Explorer.Context
{
    public interface IContext
    {
        ApplicationContext Context { get; }
    }
}
