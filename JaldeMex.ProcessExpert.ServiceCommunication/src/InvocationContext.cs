using System;

namespace JaldeMex.ProcessExpert.ServiceCommunication
{
    /// <summary>
    /// What the calls made on this thread tell the server about their caller: the frame that
    /// called (CallerID), the caller's name and the invocation's id. Set inside a scope from
    /// <see cref="ICommunicationService.CreateInvocationContextScope"/>; the headers of each call
    /// are taken from it.
    /// </summary>
    public class InvocationContext
    {
        [ThreadStatic]
        private static InvocationContext current;

        public static InvocationContext Current
        {
            get { return current; }
            internal set { current = value; }
        }

        public Guid CallerId { get; set; }

        public string CallerName { get; set; }

        public Guid InvocationId { get; set; }

        /// <summary>
        /// Makes a new context current on this thread until disposed.
        /// </summary>
        internal sealed class Scope : IDisposable
        {
            private readonly InvocationContext previous;

            public Scope()
            {
                this.previous = current;
                current = new InvocationContext();
            }

            public void Dispose()
            {
                current = this.previous;
            }
        }
    }
}
