#region Using

using System;
using System.Collections.Specialized;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using JaldeMex.ProcessExpert.ClientEssentials.Repository;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.CommonResources.Resources;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.Templatization.Commands;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Components;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Context;
using JaldeMex.ProcessExpert.Utilities.MVVM;


#endregion

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.Repository
{
    public class SaveLocationNodeViewModel : ViewModelBaseWithContext
    {
        #region Properties
        /// <summary>
        /// Gets the model.
        /// </summary>
        /// <value>The model.</value>
        public new Group Model => (Group)base.Model;

        /// <summary>
        /// Gets the name to show.
        /// </summary>
        /// <value>The name to show.</value>
        public string NameToShow => Model != null ? (!(Model is Root) ? Model.Identifier : TextResources.LabelTemplateExplorer) : null;

        /// <summary>
        /// Gets the full path.
        /// </summary>
        /// <value>The full path.</value>
        public string FullPath
        {
            get { return Helper.GetFullNameLocation(Model); }
        }

        /// <summary>
        /// Gets or sets the adapter.
        /// </summary>
        /// <value>The adapter.</value>
        [RaisePropertyChanged]
        public SaveLocationAdapter Adapter
        {
            get => _mAdapter;
            set
            {
                if (_mAdapter == value) return;
                _mAdapter = value;
                RaiseViewModelPropertyChanged("Adapter");
            }
        }
        private SaveLocationAdapter _mAdapter;

        /// <summary>
        /// Gets or sets a value indicating whether this instance is checked.
        /// </summary>
        /// <value><c>true</c> if this instance is checked; otherwise, <c>false</c>.</value>
        public bool IsChecked
        {
            get => isChecked;
            set
            {
                if (value == isChecked) return;
                isChecked = value;
                RaiseViewModelPropertyChanged("IsChecked");
                // Every change of the check, including unchecking, is reported to the owning pane,
                // which reads IsChecked to tell a check from an uncheck.
                parent.OnSelectionChange(this);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is selected.
        /// </summary>
        /// <value><c>true</c> if this instance is selected; otherwise, <c>false</c>.</value>
        [RaisePropertyChanged]
        public bool IsSelected
        {
            get => isSelected;
            set
            {
                if (isSelected == value) return;
                isSelected = value;
                RaiseViewModelPropertyChanged("IsSelected");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is expanded.
        /// </summary>
        /// <value><c>true</c> if this instance is expanded; otherwise, <c>false</c>.</value>
        [RaisePropertyChanged]
        public bool IsExpanded
        {
            get => isExpanded;
            set
            {
                if (isExpanded == value) return;
                isExpanded = value;
                RaiseViewModelPropertyChanged("IsExpanded");
            }
        }
        #endregion

        #region Commands
        /// <summary>
        /// Gets or sets the remove selection command.
        /// </summary>
        /// <value>The remove selection command.</value>
        [RaisePropertyChanged]
        public RelayCommand<RoutedEventArgs> RemoveSelectionCommand
        {
            get => removeSelectionCommand;
            set
            {
                if (removeSelectionCommand == value)
                {
                    return;
                }
                removeSelectionCommand = value;
                RaiseViewModelPropertyChanged("RemoveSelectionCommand");
            }
        }
        #endregion
        #region Private Variables

        private readonly ISaveLocationOwner parent;
        private bool isChecked, isSelected, isExpanded;
        private RelayCommand<RoutedEventArgs> removeSelectionCommand;

        #endregion


        #region Initialize

        public SaveLocationNodeViewModel(Group model, ISaveLocationOwner parent, IViewFrame frame)
            : base(model, frame)
        {
            this.parent = parent;

            // Child adapters only show groups; their parent is the owning pane, so they build
            // their items too.
            Adapter = new SaveLocationAdapter(this.parent, frame, (INotifyCollectionChanged)model.Children, null, null,
                                              (n => n is Group));

            RemoveSelectionCommand = new RelayCommand<RoutedEventArgs>(RemoveSelection);
        }

        /// <summary>
        /// Focuses the stack.
        /// </summary>
        /// <param name="stack">The stack.</param>
        /// <param name="sender">The sender.</param>
        public void FocusStack(Stack<Node> stack, Group sender)
        {
            // The stack holds the path from this node downward, and its top must be this node's
            // model; it is popped before any checks.
            stack.Pop();
            // An empty stack after the pop means this node is the end of the path.
            var node = stack.Count != 0 ? stack.Peek() : null;
            // Only the node whose model equals sender becomes checked; nodes on the way are just
            // expanded.
            if (sender.Equals(Model))
            {
                IsChecked = true;
            }
            if (node == null) return;
            IsExpanded = true;
            // If no child matches the next path entry, the walk stops quietly.
            var obj = Adapter.Collection.FirstOrDefault(v => v.Model.Equals(node));
            obj?.FocusStack(stack, sender);
        }
        /// <summary>
        /// Removes the selection.
        /// </summary>
        /// <param name="e">The e.</param>
        private void RemoveSelection(RoutedEventArgs e)
        {
            IsChecked = false;
        }


        #endregion

        protected override void CleanUpmanagedResources()
        {
            RemoveSelectionCommand = null;
            // Disposing the child adapter releases the whole subtree below this node.
            Adapter.Dispose();
            base.CleanUpmanagedResources();
        }
    }
}
