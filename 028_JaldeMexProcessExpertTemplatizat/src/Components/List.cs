/*
 * Component base whose items source is produced once by the subclass during construction and
 * exposed for binding, raising a change only when the reference actually changes.
 */
using System.Collections.Specialized;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Context;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Components
{
    public abstract class List : ComponentFactory
    {
        [RaisePropertyChanged]
        public INotifyCollectionChanged ItemsSource
        {
            get { return itemsSource; }
            set
            {
                if (itemsSource != value)
                {
                    itemsSource = value;
                    RaiseViewModelPropertyChanged("ItemsSource");
                }                
            }
        }

        private INotifyCollectionChanged itemsSource;

        protected List(object model, PackageContext context)
            : base(model, context)
        {
            InitializeList();
        }

        private void InitializeList()
        {
            ItemsSource = OnItemsSourceInitialize();
        }

        /// <summary>
        /// Called from the constructor after ComponentFactory has set ViewModelFactory; assignments
        /// made in the subclass constructor body have not run yet.
        /// </summary>
        protected abstract INotifyCollectionChanged OnItemsSourceInitialize();
    }
}
