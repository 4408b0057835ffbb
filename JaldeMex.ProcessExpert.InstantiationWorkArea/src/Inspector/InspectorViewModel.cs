namespace JaldeMex.ProcessExpert.InstantiationWorkArea.Inspector
{
    using System;
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;

    /// <summary>
    /// The instance inspector's view model: the item (an instance's view model) it shows.
    /// </summary>
    public class InspectorViewModel : IDisposable
    {
        public InspectorViewModel(IViewModel target)
        {
            Target = target;
        }

        /// <summary>
        /// Gets the view model of the inspected instance.
        /// </summary>
        public IViewModel Target { get; private set; }

        public void Dispose()
        {
            Target = null;
        }
    }
}
