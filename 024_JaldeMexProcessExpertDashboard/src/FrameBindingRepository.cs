/*
 * Keeps a single shared map from each view model to the ContentControl created for it, so a later
 * request for the same view model returns that same control. The instance comes from the Instace
 * property and is created on first access. A null view model is never stored, and looking one up
 * returns null.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows.Controls;

namespace JaldeMex.ProcessExpert.Dashboard
{
    /// <summary>
    /// Static repository that stores all the mappings between
    /// the bounded ViewModel and its associated View.
    /// </summary>
    public class FrameBindingRepository
    {
        /// <summary>
        /// The keys are held weakly, so an entry does not keep its view model alive and is dropped
        /// once that view model is collected.
        /// </summary>
        private readonly ConditionalWeakTable<object, ContentControl> dataBindingMap = new ConditionalWeakTable<object, ContentControl>();
        private static readonly Lazy<FrameBindingRepository> LazyInstace = new Lazy<FrameBindingRepository>(() => new FrameBindingRepository());

        private FrameBindingRepository()
        {
        }

        public static FrameBindingRepository Instace
        {
            get
            {
                return LazyInstace.Value;
            }
        }

        public void StoreControlBinding(object viewModel, ContentControl control)
        {
            if (viewModel != null)
            {
                // ConditionalWeakTable.Add throws if the key is already present, so callers must
                // check with GetBoundControl first.
                dataBindingMap.Add(viewModel, control);
            }
        }

        public ContentControl GetBoundControl(object viewModel)
        {
            ContentControl control = null;

            if (viewModel != null)
            {
                dataBindingMap.TryGetValue(viewModel, out control);
            }

            return control;
        }
    }
}
