// Stand-in for the Blend SDK's System.Windows.Interactivity: a trigger attached to an element runs
// its actions when it fires.
using System.Collections.Generic;

namespace System.Windows.Interactivity
{
    /// <summary>An action a trigger runs, with the trigger's parameter.</summary>
    public abstract class TriggerAction : DependencyObject
    {
        public DependencyObject AssociatedObject { get; internal set; }

        internal void CallInvoke(object parameter) => Invoke(parameter);

        protected abstract void Invoke(object parameter);
    }

    /// <summary>A trigger attached to an element; when it fires it runs its actions.</summary>
    public abstract class TriggerBase : DependencyObject
    {
        public List<TriggerAction> Actions { get; } = new List<TriggerAction>();

        public DependencyObject AssociatedObject { get; private set; }

        public void Attach(DependencyObject dependencyObject)
        {
            AssociatedObject = dependencyObject;
            Actions.ForEach(a => a.AssociatedObject = dependencyObject);
            OnAttached();
        }

        public void Detach()
        {
            OnDetaching();
            AssociatedObject = null;
        }

        protected virtual void OnAttached()
        {
        }

        protected virtual void OnDetaching()
        {
        }

        protected void InvokeActions(object parameter)
        {
            foreach (var action in Actions)
            {
                action.CallInvoke(parameter);
            }
        }
    }

    /// <summary>A trigger attached to an element of the given type.</summary>
    public abstract class TriggerBase<T> : TriggerBase where T : DependencyObject
    {
        protected new T AssociatedObject => (T)base.AssociatedObject;
    }
}
