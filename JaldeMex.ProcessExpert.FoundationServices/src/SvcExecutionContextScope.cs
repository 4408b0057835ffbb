using JaldeMex.ProcessExpert.FoundationEssentials.Services;

namespace JaldeMex.ProcessExpert.FoundationServices
{
    /// <summary>
    /// Which system (database) a scope's data provider opens, and for which caller.
    /// </summary>
    public class DataProviderInitializer
    {
        public DataProviderInitializer()
        {
        }

        public DataProviderInitializer(string system, ContextInfo info)
        {
            System = system;
            Info = info;
        }

        public string System { get; private set; }

        public ContextInfo Info { get; private set; }
    }

    /// <summary>
    /// Runs requests on a system in transactions of their own, as the given caller; the
    /// initializer, when it names a system or a caller, takes precedence.
    /// </summary>
    public class SvcExecutionContextScope : ExecutionContextScope
    {
        public SvcExecutionContextScope(string system, ContextInfo info, ServiceHub hub, DataProviderInitializer initializer)
            : base(hub, initializer?.System ?? system, initializer?.Info ?? info)
        {
        }
    }
}
