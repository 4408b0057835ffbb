/*
 * Holds a conflict object, its templatization context and a callback. Derived classes implement
 * Handle and report their decision through Resolve, which forwards the MessageBoxResult and the
 * chosen value to the callback given at construction.
 */
using System;
using System.Windows;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Context
{
    /// <summary>
    /// Base class for conflict resolvers.
    /// </summary>
    public abstract class ConflictResolver : ObservableViewModelBase
    {
        private readonly Action<MessageBoxResult, object> invoke;

        protected ConflictResolver(object conflict, TemplatizationContext context, Action<MessageBoxResult, object> invoke)
        {
            Conflict = conflict;

            Context = context;

            this.invoke = invoke;
        }

        public abstract void Handle();

        public object Conflict { get; private set; }

        public object Target { get; set; }

        public TemplatizationContext Context { get; private set; }

        protected void Resolve(MessageBoxResult result, object value)
        {
            // A null callback turns Resolve into a no-op, so Handle can still run on a resolver
            // built without one.
            if (invoke != null)
                invoke.Invoke(result, value);
        }
    }
}
