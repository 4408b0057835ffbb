/*
 * Models one node in a tree of pins that a user can pick in the binding dialogs. Each node holds
 * its children in TreeItems, and AddItem links a child back through Parent. Each state property
 * raises a change notification only when its value really changes. IsPinSelected works with
 * Source, the selection dialog, to allow just one choice among plain output pins. The expand and
 * collapse methods walk the whole subtree on the dispatcher.
 */
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.CanvasFoundation.Model;
using System.Collections.ObjectModel;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Source.ViewModels.Editor.Graph.Dialogs;
using System.Linq;
using JaldeMex.ProcessExpert.Utilities.WPF;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Communication.DataSerialization;
using JaldeMex.ProcessExpert.Communication.Contracts;
using JaldeMex.ProcessExpert.Communication;
using JaldeMex.ProcessExpert.Data.Contracts;
using JaldeMex.ProcessExpert.Utilities.IO;
using JaldeMex.ProcessExpert.Branding.Contract;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Source.ViewModels.Editor.Graph
{
    public class CompatiblePin : InteractiveViewModelBase
    {
        public ObservableCollection<CompatiblePin> TreeItems { get; private set; } = new ObservableCollection<CompatiblePin>();

        public CompatiblePin(IViewFrame frame) : base(null, frame)
        {
            TreeItems = new ObservableCollection<CompatiblePin>();
        }

        public CompatiblePin Parent { get; internal set; }

        /// <summary>
        /// Parent is set before the add, so anything that reacts to the collection change already
        /// sees the link. The child is not removed from an earlier parent's TreeItems.
        /// </summary>
        public void AddItem(CompatiblePin sender)
        {
            sender.Parent = this;
            TreeItems.Add(sender);
        }

        public string Identifier { get; set; }

        public PortDirection Direction { get; set; }

        public string Type { get; set; }

        public string FullPath { get; set; }

        public string FullPathWithoutIdentifier { get; set; }

        public int ExistingEdges { get; set; }

        /// <summary>
        /// Only its runtime type is checked here. If it is an exposed or extended port view model,
        /// the pin does not follow the single-choice rule in IsPinSelected.
        /// </summary>
        public object TargetViewModel { get; set; }

        private bool isPinSelected;

        /// <summary>
        /// Deselecting a plain output pin also clears the others, because the branch does not look
        /// at the new value. The field is written after the loop, so another pin's setter that
        /// reaches this pin during the loop sees the old value.
        /// </summary>
        public bool IsPinSelected
        {
            get { return isPinSelected; }
            set
            {
                if (isPinSelected != value)
                {
                    // Single choice applies only to output pins that are not exposed or extended
                    // ports. Picking one clears every other selected pin, hidden ones too. Other pins
                    // allow more than one choice. Source must be set for such pins, or this
                    // throws.
                    if (!(TargetViewModel is GraphExposedPortViewModel) && !(TargetViewModel is GraphExtendedPortViewModel) && Direction == PortDirection.Output)
                    {
                        // The loop runs over a ToList copy, so deselecting pins, which may change
                        // SelectedItems, does not alter the sequence being walked. Each deselected
                        // plain output pin runs this same branch in its own setter.
                        Source.SelectedItems.ToList().ForEach(port => { if (port != this) { port.IsPinSelected = false; } });
                    }
                    isPinSelected = value;
                    RaiseViewModelPropertyChanged("IsPinSelected");
                }
            }
        }

        private bool isMoveBindingPinSelected;

        public bool IsMoveBindingPinSelected
        {
            get { return isMoveBindingPinSelected; }
            set
            {
                if (isMoveBindingPinSelected != value)
                {
                    isMoveBindingPinSelected = value;
                    RaiseViewModelPropertyChanged("IsMoveBindingPinSelected");
                }
            }
        }

        private bool _canSelected;

        /// <summary> 
        /// 指示是否可选択状态
        /// </summary>
        [RaisePropertyChanged]
        public bool CanSelected
        {
            get { return _canSelected; }
            set
            {
                if (_canSelected != value)
                {
                    _canSelected = value;
                    RaiseViewModelPropertyChanged("CanSelected");
                }
            }
        }

        private bool _isEnabled;

        /// <summary> 
        /// 指示是否可操作状态
        /// </summary>
        [RaisePropertyChanged]
        public bool IsEnabled
        {
            get { return _isEnabled; }
            set
            {
                if (_isEnabled != value)
                {
                    _isEnabled = value;
                    RaiseViewModelPropertyChanged("IsEnabled");
                }
            }
        }

        private string _toolTip;

        [RaisePropertyChanged]
        public string ToolTip
        {
            get { return _toolTip; }
            set
            {
                if (_toolTip != value)
                {
                    _toolTip = value;
                    RaiseViewModelPropertyChanged("ToolTip");
                }
            }
        }

        /// <summary>
        /// This must be set before IsPinSelected changes on a plain output pin, because the setter
        /// reads Source.SelectedItems.
        /// </summary>
        public SelectBindingViewModel Source { get; set; }

        public MoveBindingViewModel MoveBindingSource { get; set; }

        public Entity ModelInfo { get; set; }

        private bool _isExpanded;

        [RaisePropertyChanged]
        public bool IsExpanded
        {
            get { return _isExpanded; }
            set
            {
                if (_isExpanded != value)
                {
                    _isExpanded = value;
                    RaiseViewModelPropertyChanged("IsExpanded");
                }
            }
        }

        /// <summary>
        /// The work is queued with background priority, so the tree is not yet expanded when this
        /// method returns. The recursion sets this node again, which is a no-op because the value
        /// has not changed.
        /// </summary>
        public void ExpandAllHierarchy()
        {
            DispatchHelper.DispatcherQueueBackground(() =>
            {
                ExpandFolder();
                NavigateAndExpandFolderHierarchy(this);
            });
        }
        public void ExpandFolder()
        {
            IsExpanded = true;
        }
        private void NavigateAndExpandFolderHierarchy(CompatiblePin folder)
        {
            folder.IsExpanded = true;
            // OfType skips null entries in TreeItems. The recursion goes as deep as the tree.
            foreach (var childFolder in folder.TreeItems.OfType<CompatiblePin>())
            {
                NavigateAndExpandFolderHierarchy(childFolder);
            }
        }

        public void CollapseAllHierarchy()
        {
            DispatchHelper.DispatcherQueueBackground(() =>
            {
                CollapseFolder();
                NavigateAndCollapseFolderHierarchy(this);
            });
        }
        public void CollapseFolder()
        {
            IsExpanded = false;
        }
        private void NavigateAndCollapseFolderHierarchy(CompatiblePin folder)
        {
            folder.IsExpanded = false;
            foreach (var childFolder in folder.TreeItems.OfType<CompatiblePin>())
            {
                NavigateAndCollapseFolderHierarchy(childFolder);
            }
        }
    }
}
