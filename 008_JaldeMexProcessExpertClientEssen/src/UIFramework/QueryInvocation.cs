/*
 * Runs one query against the query service as a background task bound to a transaction, and
 * reports the outcome on the thread that created the invocation. The constructor builds an
 * unstarted long-running task tied to the transaction's cancellation token. It then attaches a
 * continuation that turns the outcome into a Result and passes it to InvokeContinuations.
 */
using System.Diagnostics;
using System.Diagnostics.Eventing.Reader;
using System.Globalization;
using System.Threading.Tasks;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Services;
using JaldeMex.ProcessExpert.FoundationEssentials.Contracts;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Queries;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.ServiceCommunication;

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    public class QueryInvocation : ServiceInvocation
    {
        public QueryInvocation(
            ITransaction transaction,
            QueryInfo query,
            ViewContext context): base(transaction)
        {
            FrameId = context.ViewId;
            // The service proxy is resolved inside the task from the view context's system, domain
            // and editing session, so the lookup also happens off the calling thread.
            InnerTask = new Task<Result>(
               () => ExecuteQuery(Transaction.CommunicationService.GetService<IQueryService>(context.System, context.Domain, context.EditingSessionId), query),
               Transaction.CancellationToken, TaskCreationOptions.LongRunning);
            AttachContinuations();
        }

        private Result ExecuteQuery(IQueryService proxy, QueryInfo query)
        {
            using (ClientContext.Instance.Host.CommunicationObject.CreateInvocationContextScope(proxy))
            {
                // Records the worker thread and stamps the frame id as the caller inside the
                // invocation scope, before the service is called.
                TaskThread = System.Threading.Thread.CurrentThread;
                InvocationContext.Current.CallerId = FrameId;

                var sw = new Stopwatch();
                sw.Start();
                var result = proxy.ExecuteQuery(query);
                sw.Stop();

                ClientContext.Instance.Logger.Trace(CultureInfo.InvariantCulture,"Query Invocation {0} completed in {1} ms",query.GetType().FullName, sw.ElapsedMilliseconds);
                return result;
            }
        }

        private void AttachContinuations()
        {
            // Get current synchronization context
            TaskScheduler uiThread = System.Threading.SynchronizationContext.Current != null ? TaskScheduler.FromCurrentSynchronizationContext() : TaskScheduler.Default;

            // This task will report success or failure
            InnerTask.ContinueWith(
                t =>
                    {
                        // Runs on success, fault and cancellation alike, since the continuation
                        // has no filter option and its own token is None.
                        var result = HandleTaskExceptionsAndGetResult(t);
                        InvokeContinuations(result);
                    },
                    System.Threading.CancellationToken.None,
                    TaskContinuationOptions.ExecuteSynchronously, uiThread);
        }
    }
}
