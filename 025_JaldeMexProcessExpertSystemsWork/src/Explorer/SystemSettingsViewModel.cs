/*
 * Represents one node of the settings tree. It passes a settings model to the base class and adds
 * a display identifier, an expanded flag and a collection of child nodes. The child collection
 * starts empty and is filled by the code that builds the tree. A double-click command toggles the
 * expanded flag, and like the other bindable properties it raises a change notification only on an
 * actual change.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Input;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.Collections;
using JaldeMex.ProcessExpert.Utilities.MVVM;

namespace JaldeMex.ProcessExpert.SystemsWorkArea.Explorer
{
    public class SystemSettingsViewModel : InteractiveViewModelBase
    {
        private bool isExpanded;
        /// <summary>
        /// Holds nested nodes, and the settings dialog fills it for the root node only.
        /// </summary>
        private IObservableCollection<SystemSettingsViewModel> childTreeItems;

        /// <summary>
        /// Set by the creator from the setting's identifier, with no change notification.
        /// </summary>
        public string Identifier { get; set; }

        [RaisePropertyChanged]
        public bool IsExpanded
        {
            get
            {
                return isExpanded;
            }
            set
            {
                if (isExpanded != value)
                {
                    isExpanded = value;
                    RaiseViewModelPropertyChanged("IsExpanded");
                }
            }
        }

        /// <summary>
        /// Created in the constructor and bound to double-clicks on the node.
        /// </summary>
        public RelayCommand<MouseButtonEventArgs> MouseDoubleClickCommand { get; private set; }

        #region Public Properties

        [SuppressMessage(
            "Microsoft.Usage",
            "CA2227:CollectionPropertiesShouldBeReadOnly",
            Justification = "OK")]
        [RaisePropertyChanged]
        public IObservableCollection<SystemSettingsViewModel> ChildTreeItems
        {
            get
            {
                return childTreeItems;
            }
            set
            {
                if (childTreeItems != value)
                {
                    childTreeItems = value;
                    RaiseViewModelPropertyChanged("ChildTreeItems");
                }
            }
        }
        #endregion

        public SystemSettingsViewModel(object model, IViewFrame frame)
            : base(model, frame)
        {
            // Created here, before any caller adds children, so the tree builder can add to it
            // right after construction.
            this.ChildTreeItems = new ObservableCollection<SystemSettingsViewModel>();
            this.MouseDoubleClickCommand = new RelayCommand<MouseButtonEventArgs>(this.MouseDoubleClickCommandHandler);
        }

        private void MouseDoubleClickCommandHandler(MouseButtonEventArgs eventArgs)
        {
            // Each double-click flips the flag; for example, a collapsed node expands on the first
            // double-click and collapses on the second.
            this.IsExpanded = !this.IsExpanded;
        }
    }
}
