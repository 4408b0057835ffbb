/*
 * Process-wide exception sink. Handle drops null exceptions and those of ignored types, queues the
 * rest until Initialize sets a handler, and forwards them once one exists. Initialize takes the
 * queue under the lock and replays it through Handle, so a type ignored in the meantime is still
 * dropped. One lock guards the handler, the queue and the ignore set, but the handler itself is
 * always called outside the lock.
 */
using System;
using System.Collections.Generic;

namespace JaldeMex.ProcessExpert.ExceptionHandler
{
    /// <summary>
    /// The severity is passed unchanged to the handler; nothing here compares or orders the values.
    /// </summary>
    public enum ExceptionSeverity
    {
        None,
        Trace,
        SystemInformation,
        Warn,
        Warning,
        High,
        Error,
        Severe,
        Fatal,
        FatalError
    }

    /// <summary>
    /// Deals with an exception the application did not handle where it happened.
    /// </summary>
    public interface IExceptionHandler
    {
        void Handle(Exception ex, ExceptionSeverity severity = ExceptionSeverity.Error);

        void IgnoreException(Type exception);
    }

    /// <summary>
    /// The application's exception handler: hands the exceptions to the handler it was
    /// initialized with, except those of an ignored type. Before initialization the exceptions
    /// are kept, and handed over once a handler is set.
    /// </summary>
    public sealed class ExceptionHandlerSvc : IExceptionHandler
    {
        private static readonly ExceptionHandlerSvc instance = new ExceptionHandlerSvc();
        private readonly object sync = new object();
        private readonly HashSet<Type> ignored = new HashSet<Type>();
        /// <summary>
        /// Exceptions that arrived before a handler was set, with their severity, kept in arrival
        /// order.
        /// </summary>
        private readonly List<Tuple<Exception, ExceptionSeverity>> pending = new List<Tuple<Exception, ExceptionSeverity>>();
        private IExceptionHandler handler;

        private ExceptionHandlerSvc()
        {
        }

        public static ExceptionHandlerSvc Instance
        {
            get { return instance; }
        }

        public static bool Initialized
        {
            get { return instance.handler != null; }
        }

        public void Initialize(IExceptionHandler exceptionHandler)
        {
            List<Tuple<Exception, ExceptionSeverity>> earlier;
            lock (this.sync)
            {
                this.handler = exceptionHandler;
                // The queue is copied and cleared under the lock and replayed after the lock is
                // released, so the handler is never called while the lock is held.
                earlier = new List<Tuple<Exception, ExceptionSeverity>>(this.pending);
                this.pending.Clear();
            }
            foreach (var item in earlier)
            {
                this.Handle(item.Item1, item.Item2);
            }
        }

        public void Handle(Exception ex, ExceptionSeverity severity)
        {
            IExceptionHandler target;
            lock (this.sync)
            {
                // The ignore check compares exact types, so an exception whose type derives from
                // an ignored type is still handled.
                if (ex == null || this.ignored.Contains(ex.GetType()))
                {
                    return;
                }
                target = this.handler;
                if (target == null)
                {
                    this.pending.Add(Tuple.Create(ex, severity));
                    return;
                }
            }
            target.Handle(ex, severity);
        }

        public void IgnoreException(Type exception)
        {
            lock (this.sync)
            {
                this.ignored.Add(exception);
            }
            // The ignore is also passed on to the current handler, when one has been set.
            this.handler?.IgnoreException(exception);
        }
    }
}
