// Stands in for the outside WPF control suite (its docking panes), written from the project's callers:
// a docking host holding split containers, pane groups and panes that keep their state (selected,
// active, pinned, hidden); nothing floats or draws beyond the plain WPF templates.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Controls.Docking;

namespace Telerik.Windows.Controls
{
    public enum DockState
    {
        DockedLeft,
        DockedRight,
        DockedTop,
        DockedBottom
    }

    /// <summary>The docking host: its items are split containers; the document host is shown in the middle.</summary>
    public class RadDocking : ItemsControl
    {
        public static readonly DependencyProperty DocumentHostProperty = DependencyProperty.Register(
            "DocumentHost", typeof(object), typeof(RadDocking), new PropertyMetadata(null));

        public static readonly DependencyProperty HasDocumentHostProperty = DependencyProperty.Register(
            "HasDocumentHost", typeof(bool), typeof(RadDocking), new PropertyMetadata(true));

        private RadPane activePane;

        public object DocumentHost { get { return GetValue(DocumentHostProperty); } set { SetValue(DocumentHostProperty, value); } }

        public bool HasDocumentHost { get { return (bool)GetValue(HasDocumentHostProperty); } set { SetValue(HasDocumentHostProperty, value); } }

        /// <summary>Every pane in the host's groups.</summary>
        public IEnumerable<RadPane> Panes
        {
            get { return Items.OfType<RadSplitContainer>().SelectMany(c => c.PaneGroups).SelectMany(g => g.EnumeratePanes()).ToList(); }
        }

        /// <summary>The pane that has the focus; setting it selects it in its group and raises its Activated.</summary>
        public RadPane ActivePane
        {
            get
            {
                return activePane;
            }

            set
            {
                // Setting the active pane raises no ActivePaneChanged from the host here, unlike
                // RadDocking, which raises that event when the active pane changes; only the
                // pane's own Activated fires.
                if (activePane == value)
                {
                    return;
                }
                if (activePane != null)
                {
                    activePane.IsActive = false;
                }
                activePane = value;
                if (value != null)
                {
                    value.IsSelected = true;
                    value.IsActive = true;
                }
            }
        }

        /// <summary>Raised when panes are closed, with the closed panes.</summary>
        public event EventHandler<StateChangeEventArgs> Close;

        /// <summary>Closes panes as their close buttons would: hides them and raises Close.</summary>
        public void ClosePanes(IEnumerable<RadPane> panes)
        {
            var closed = panes.ToList();
            foreach (var pane in closed)
            {
                pane.IsHidden = true;
            }
            // Raises only Close, after the panes are already hidden. RadDocking first raises
            // PreviewClose, whose handlers can cancel the close before any pane is hidden; here no
            // step lets a caller stop it.
            Close?.Invoke(this, new StateChangeEventArgs(closed));
        }
    }

    /// <summary>Holds pane groups (or further split containers) docked at one side.</summary>
    public class RadSplitContainer : ItemsControl
    {
        public static readonly DependencyProperty InitialPositionProperty = DependencyProperty.Register(
            "InitialPosition", typeof(DockState), typeof(RadSplitContainer), new PropertyMetadata(DockState.DockedLeft));

        public DockState InitialPosition { get { return (DockState)GetValue(InitialPositionProperty); } set { SetValue(InitialPositionProperty, value); } }

        internal IEnumerable<RadPaneGroup> PaneGroups
        {
            get { return Items.OfType<RadPaneGroup>().Concat(Items.OfType<RadSplitContainer>().SelectMany(c => c.PaneGroups)); }
        }
    }

    public class RadSelectionChangedEventArgs : RoutedEventArgs
    {
        public RadSelectionChangedEventArgs(IList<object> removedItems, IList<object> addedItems)
        {
            RemovedItems = removedItems;
            AddedItems = addedItems;
        }

        public IList<object> AddedItems { get; private set; }

        public IList<object> RemovedItems { get; private set; }
    }

    /// <summary>A group of panes shown as tabs; one is selected.</summary>
    public class RadPaneGroup : ItemsControl
    {
        private RadPane selectedPane;

        public event EventHandler<RadSelectionChangedEventArgs> SelectionChanged;

        /// <summary>The selected pane; until one is chosen, the first pane not hidden.</summary>
        public RadPane SelectedPane
        {
            get
            {
                return selectedPane ?? EnumeratePanes().FirstOrDefault(p => !p.IsHidden);
            }

            set
            {
                if (selectedPane == value)
                {
                    return;
                }
                var old = selectedPane;
                selectedPane = value;
                if (old != null)
                {
                    old.IsSelected = false;
                }
                if (value != null)
                {
                    value.IsSelected = true;
                }
                // Raised as a plain event on the group, unlike the real pane group, whose
                // SelectionChanged is a routed event that bubbles to its parents.
                SelectionChanged?.Invoke(this, new RadSelectionChangedEventArgs(
                    old == null ? new object[0] : new object[] { old }, value == null ? new object[0] : new object[] { value }));
            }
        }

        public IEnumerable<RadPane> EnumeratePanes()
        {
            return Items.OfType<RadPane>().ToList();
        }

        public void RemovePane(RadPane pane)
        {
            Items.Remove(pane);
        }

        protected override void OnItemsChanged(System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            base.OnItemsChanged(e);
            if (selectedPane != null && !Items.Contains(selectedPane))
            {
                SelectedPane = EnumeratePanes().FirstOrDefault(p => !p.IsHidden);
            }
        }
    }

    /// <summary>A pane: a titled content that is selected in its group, active, pinned or hidden.</summary>
    public class RadPane : HeaderedContentControl
    {
        public static readonly DependencyProperty TitleProperty = Register("Title", typeof(object), null);
        public static readonly DependencyProperty IsHiddenProperty = Register("IsHidden", typeof(bool), false);
        public static readonly DependencyProperty IsPinnedProperty = Register("IsPinned", typeof(bool), true);
        public static readonly DependencyProperty IsSelectedProperty = Register("IsSelected", typeof(bool), false);
        public static readonly DependencyProperty IsActiveProperty = Register("IsActive", typeof(bool), false);
        public static readonly DependencyProperty CanUserCloseProperty = Register("CanUserClose", typeof(bool), true);
        public static readonly DependencyProperty CanFloatProperty = Register("CanFloat", typeof(bool), true);

        private static DependencyProperty Register(string name, Type type, object defaultValue)
        {
            return DependencyProperty.Register(name, type, typeof(RadPane), new PropertyMetadata(defaultValue, OnStateChanged));
        }

        public event EventHandler<EventArgs> Activated;

        public object Title { get { return GetValue(TitleProperty); } set { SetValue(TitleProperty, value); } }

        public bool IsHidden { get { return (bool)GetValue(IsHiddenProperty); } set { SetValue(IsHiddenProperty, value); } }

        public bool IsPinned { get { return (bool)GetValue(IsPinnedProperty); } set { SetValue(IsPinnedProperty, value); } }

        public bool IsSelected { get { return (bool)GetValue(IsSelectedProperty); } set { SetValue(IsSelectedProperty, value); } }

        public bool IsActive { get { return (bool)GetValue(IsActiveProperty); } set { SetValue(IsActiveProperty, value); } }

        public bool CanUserClose { get { return (bool)GetValue(CanUserCloseProperty); } set { SetValue(CanUserCloseProperty, value); } }

        public bool CanFloat { get { return (bool)GetValue(CanFloatProperty); } set { SetValue(CanFloatProperty, value); } }

        /// <summary>The group holding the pane.</summary>
        public RadPaneGroup PaneGroup { get { return Parent as RadPaneGroup; } }

        public void RemoveFromParent()
        {
            PaneGroup?.RemovePane(this);
        }

        private static void OnStateChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var pane = (RadPane)d;
            if (e.Property == IsSelectedProperty && (bool)e.NewValue && pane.PaneGroup != null)
            {
                pane.PaneGroup.SelectedPane = pane;
            }
            else if (e.Property == IsActiveProperty && (bool)e.NewValue)
            {
                pane.Activated?.Invoke(pane, EventArgs.Empty);
            }
        }
    }
}

namespace Telerik.Windows.Controls.Docking
{
    public class StateChangeEventArgs : RoutedEventArgs
    {
        public StateChangeEventArgs(IEnumerable<RadPane> panes)
        {
            Panes = panes.ToList();
        }

        public IEnumerable<RadPane> Panes { get; private set; }
    }
}
