namespace JaldeMex.ProcessExpert.FoundationEssentials.Services
{
    /// <summary>An audit a job records into (SvcExecutionContext.SetAuditProvider puts one in place).</summary>
    public interface IAuditProvider
    {
    }

    public partial class AuditProvider : IAuditProvider
    {
    }

    /// <summary>
    /// An audit whose entries never reach the trail: the context never flushes it, so what a job
    /// records while it is in place is dropped.
    /// </summary>
    public class NullAuditProvider : AuditProvider
    {
        public NullAuditProvider()
            : base(SvcExecutionContext.Current)
        {
        }
    }
}
