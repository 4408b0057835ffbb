/*
 * Runs a caller-supplied action as an unstarted long-running Task<Result> tied to the
 * transaction's cancellation token. Success yields an empty Result; the two caught communication
 * exception types are logged and yield null. A continuation attached at construction converts the
 * task outcome with HandleTaskExceptionsAndGetResult and passes it to InvokeContinuations, while
 * Dispatch starts the task.
 */
namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    using System;
    using System.Threading;
    using System.Threading.Tasks;
    using JaldeMex.ProcessExpert.ExceptionHandler;
    using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
    using JaldeMex.ProcessExpert.ServiceCommunication;

    public class GenericInvocation : ServiceInvocation
    {
        public GenericInvocation(ITransaction transaction, Action<CancellationToken> method)
            : base(transaction)
        {
            this.InnerTask = new Task<Result>(() => //Task Main method
                    {
                        try
                        {
                            method.Invoke(Transaction.CancellationToken);
                            return new Result();
                        }
                        catch (ServiceNotAvailableException se)
                        {
                            ClientContext.Instance.ExceptionHandler.Handle(se, ExceptionSeverity.Trace);
                        }
                        catch (CommunicationProcessingException exception)
                        {
                            ClientContext.Instance.ExceptionHandler.Handle(exception, ExceptionSeverity.Trace);
                        }
                        // HandleTaskExceptionsAndGetResult later turns this null into the generic
                        // communication fault.
                        return null;
                    }, Transaction.CancellationToken, TaskCreationOptions.LongRunning);

            AttachContinuationTask();
        }

        private void AttachContinuationTask()
        {
            // The scheduler is captured on the constructing thread. With a UI synchronization
            // context the callbacks run on that thread; otherwise they run on the thread pool.
            TaskScheduler callbackScheduler = SynchronizationContext.Current == null
                                                  ? TaskScheduler.Default
                                                  : TaskScheduler.FromCurrentSynchronizationContext();


            //Continuation Task on UI thread
            this.InnerTask.ContinueWith(t =>
            {
                var resultFromChannel = HandleTaskExceptionsAndGetResult(t);
                InvokeContinuations(resultFromChannel);
            }, callbackScheduler);
        }



    }
}
