/*
 * A TabControl that fills its Items with TabItem containers it builds from the view models in
 * TabItemsSource, instead of using ItemsSource. Setting TabItemsSource unhooks the old
 * collection's change events, hooks the new one and rebuilds all tabs. After that, each Add,
 * Remove, Move or Reset notification is applied tab by tab. Containers come from
 * FrameBindingRepository, so a view model that already has a TabItem gets that same TabItem back,
 * with its content made from the DataTemplate keyed by the view model's type. A list of tabs
 * ordered by when they last got focus decides which tab is refocused after a removal or a header
 * click.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using JaldeMex.ProcessExpert.Collections;

namespace JaldeMex.ProcessExpert.Dashboard
{
    /// <summary>
    /// A <see cref="TabControl"/> based implementation of a sharing control-like TabControl.
    /// </summary>
    [TemplatePart(Name = "PART_DropDown", Type = typeof(ToggleButton))]
    [TemplatePart(Name = "PART_NewTabButton", Type = typeof(ButtonBase))]
    [TemplatePart(Name = "PART_ScrollViewer", Type = typeof(ScrollViewer))]
    [TemplatePart(Name = "PART_RepeatLeft", Type = typeof(RepeatButton))]
    [TemplatePart(Name = "PART_RepeatRight", Type = typeof(RepeatButton))]
    [TemplatePart(Name = "HeaderGrid", Type = typeof(Grid))]
    [TemplatePart(Name = "ContentPanel", Type = typeof(Border))]
    public class FrameHostControl : TabControl
    {
        public const string ContentPanel = "ContentPanel";
        /// <summary>
        /// Only TabItemsSource has a change callback; the Visibility properties below have none,
        /// and their default is Visibility.Visible because it is the enum's zero value.
        /// </summary>
        public static readonly DependencyProperty TabItemsSourceProperty;
        public static readonly DependencyProperty CloseButtonVisibilityProperty;
        public static readonly DependencyProperty TabControlVisibilityProperty;
        public static readonly DependencyProperty ToggleStateVisibilityProperty;
        public static readonly DependencyProperty TabItemMinWidthProperty;
        public static readonly DependencyProperty TabItemMinHeightProperty;
        public static readonly DependencyProperty TabItemMaxWidthProperty;
        public static readonly DependencyProperty TabItemMaxHeightProperty;
        // Collection to track the most recently visited
        private readonly List<TabItem> lastVisitedTabs = new List<TabItem>();
        private readonly ObservableCollection<TabListItemCommand> tabListCommands = new ObservableCollection<TabListItemCommand>();
        private ToggleButton menuButton;
        private ButtonBase newTabButton;
        private VirtualizingTabPanel panel;

        static FrameHostControl()
        {
            // AffectsArrange re-arranges the control on change, and PropertyChangedCallback swaps
            // the collection subscription and rebuilds the tabs.
            TabItemsSourceProperty = DependencyProperty.Register(
                "TabItemsSource",
                typeof(object),
                typeof(FrameHostControl),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsArrange, PropertyChangedCallback));

            CloseButtonVisibilityProperty = DependencyProperty.Register(
                "CloseButtonVisibility",
                typeof(Visibility),
                typeof(FrameHostControl),
                new FrameworkPropertyMetadata((PropertyChangedCallback)null));

            TabControlVisibilityProperty = DependencyProperty.Register(
                "TabControlVisibility",
                typeof(Visibility),
                typeof(FrameHostControl),
                new FrameworkPropertyMetadata((PropertyChangedCallback)null));

            ToggleStateVisibilityProperty = DependencyProperty.Register(
                "ToggleStateVisibility",
                typeof(Visibility),
                typeof(FrameHostControl),
                new FrameworkPropertyMetadata((PropertyChangedCallback)null));

            // The four size limits start at 20 for the minimums and PositiveInfinity for the
            // maximums. Each one is coerced against its partner, and any change to one of them
            // re-measures the header panel through OnMinMaxChanged.
            TabItemMinWidthProperty = DependencyProperty.Register(
                "TabItemMinWidth",
                typeof(double),
                typeof(FrameHostControl),
                new FrameworkPropertyMetadata(20d, OnMinMaxChanged, CoerceMinWidth));

            TabItemMinHeightProperty = DependencyProperty.Register(
                "TabItemMinHeight",
                typeof(double),
                typeof(FrameHostControl),
                new FrameworkPropertyMetadata(20d, OnMinMaxChanged, CoerceMinHeight));

            TabItemMaxWidthProperty = DependencyProperty.Register(
                "TabItemMaxWidth",
                typeof(double),
                typeof(FrameHostControl),
                new FrameworkPropertyMetadata(Double.PositiveInfinity, OnMinMaxChanged, CoerceMaxWidth));

            TabItemMaxHeightProperty = DependencyProperty.Register(
                "TabItemMaxHeight",
                typeof(double),
                typeof(FrameHostControl),
                new FrameworkPropertyMetadata(Double.PositiveInfinity, OnMinMaxChanged, CoerceMaxHeight));

            CreateNewTabCommand = new RoutedCommand("CreateNewTab", typeof(FrameHostControl));
        }

        /// <summary>
        /// Command that gets called if the NewTabButton is used.
        /// user has to transmit a newly initialized child element manually
        /// </summary>
        public static RoutedCommand CreateNewTabCommand { get; private set; }

        /// <summary>
        /// Content used to display tabs. It accepts an object or a a collection of ViewModels.
        /// </summary>
        public object TabItemsSource
        {
            get
            {
                return GetValue(TabItemsSourceProperty);
            }

            set
            {
                SetValue(TabItemsSourceProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets a visibility flag for close buttons of the child TabItem content.
        /// </summary>
        public Visibility CloseButtonVisibility
        {
            get
            {
                return (Visibility)GetValue(CloseButtonVisibilityProperty);
            }

            set
            {
                SetValue(CloseButtonVisibilityProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets a visibility flag for this control.
        /// </summary>
        public Visibility TabControlVisibility
        {
            get
            {
                return (Visibility)GetValue(TabControlVisibilityProperty);
            }

            set
            {
                SetValue(TabControlVisibilityProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets a visibility flag for toggle state of the
        /// toggle button element with all its overflow menu elements.
        /// </summary>
        public Visibility ToggleStateVisibility
        {
            get
            {
                return (Visibility)GetValue(ToggleStateVisibilityProperty);
            }

            set
            {
                SetValue(ToggleStateVisibilityProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the minimum Width Constraint shared by all Items in the Control,
        /// individual child elements MinWidth property will overide this property
        /// </summary>
        [DefaultValue(20d)]
        [Category("Layout")]
        [Description("Gets or Sets the minimum Width Constraint shared by all Items in the Control, individual child elements MinWidth property will overide this property")]
        public double TabItemMinWidth
        {
            get
            {
                return (double)GetValue(TabItemMinWidthProperty);
            }

            set
            {
                SetValue(TabItemMinWidthProperty, value);
            }
        }

        /// <summary>
        /// Clamps the minimum width into the range 0 to TabItemMaxWidth. For example, 50 with a max
        /// of 30 gives 30, and -5 gives 0. Only this value is coerced; TabItemMaxWidth is not
        /// coerced again here.
        /// </summary>
        private static object CoerceMinWidth(DependencyObject d, object value)
        {
            var control = (FrameHostControl)d;
            var minWidth = (double)value;
            if (minWidth > control.TabItemMaxWidth)
            {
                return control.TabItemMaxWidth;
            }

            return (minWidth > 0) ? minWidth : 0;
        }

        /// <summary>
        /// Gets or sets the minimum Height Constraint shared by all Items in the Control,
        /// individual child elements MinHeight property will override this value
        /// </summary>
        [DefaultValue(20d)]
        [Category("Layout")]
        [Description("Gets or Sets the minimum Height Constraint shared by all Items in the Control, individual child elements MinHeight property will override this value")]
        public double TabItemMinHeight
        {
            get
            {
                return (double)GetValue(TabItemMinHeightProperty);
            }

            set
            {
                SetValue(TabItemMinHeightProperty, value);
            }
        }

        /// <summary>
        /// Same clamping as CoerceMinWidth, using TabItemMaxHeight as the upper bound: 40 with a
        /// max of 25 gives 25, and a negative value gives 0.
        /// </summary>
        private static object CoerceMinHeight(DependencyObject d, object value)
        {
            var control = (FrameHostControl)d;
            var minHeight = (double)value;
            if (minHeight > control.TabItemMaxHeight)
            {
                return control.TabItemMaxHeight;
            }

            return (minHeight > 0) ? minHeight : 0;
        }

        /// <summary>
        /// Gets or sets the Maximum Width Constraint shared by all items in the Tabcontrol,
        /// individual child elements MaxWidth property will override this value
        /// </summary>
        [DefaultValue(Double.PositiveInfinity)]
        [Category("Layout")]
        [Description("Gets or Sets the maximum width Constraint shared by all Items in the Control, individual child elements MaxWidth property will override this value")]
        public double TabItemMaxWidth
        {
            get
            {
                return (double)GetValue(TabItemMaxWidthProperty);
            }

            set
            {
                SetValue(TabItemMaxWidthProperty, value);
            }
        }

        /// <summary>
        /// Raises the maximum width to TabItemMinWidth if it is below it. For example, 10 with a
        /// min of 20 gives 20. There is no upper bound, so the default PositiveInfinity passes
        /// through unchanged.
        /// </summary>
        private static object CoerceMaxWidth(DependencyObject d, object value)
        {
            var control = (FrameHostControl)d;
            var maxWidth = (double)value;
            if (maxWidth < control.TabItemMinWidth)
            {
                return control.TabItemMinWidth;
            }

            return maxWidth;
        }

        /// <summary>
        /// Gets or sets the Maximum Height Constraint shared by all Items in the Control,
        /// individual child elements MaxHeight property will override thos eproperty
        /// </summary>
        [DefaultValue(Double.PositiveInfinity)]
        [Category("Layout")]
        [Description("Gets or Sets the maximum height Constraint shared by all Items in the Control, individual child elements MaxHeight property will override this value")]
        public double TabItemMaxHeight
        {
            get
            {
                return (double)GetValue(TabItemMaxHeightProperty);
            }

            set
            {
                SetValue(TabItemMaxHeightProperty, value);
            }
        }

        /// <summary>
        /// Raises the maximum height to TabItemMinHeight when it is smaller, otherwise returns it
        /// unchanged.
        /// </summary>
        private static object CoerceMaxHeight(DependencyObject d, object value)
        {
            var control = (FrameHostControl)d;
            var maxHeight = (double)value;
            if (maxHeight < control.TabItemMinHeight)
            {
                return control.TabItemMinHeight;
            }

            return maxHeight;
        }

        private static void OnMinMaxChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = (FrameHostControl)d;

            // Before a template is applied, the panel field has not been looked up yet, so there
            // is nothing to re-measure.
            if (control.Template == null)
            {
                return;
            }

            if (control.panel != null)
            {
                control.panel.InvalidateMeasure();
            }
        }

        /// <summary>
        /// Looks up each named part and wires only the ones that exist. A template without the
        /// dropdown, new-tab button or scroll viewer still works, just without that feature. Each
        /// call overwrites the part fields with the parts of the current template.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // Get the Menu Button
            menuButton = Template.FindName("PART_DropDown", this) as ToggleButton;

            if (menuButton != null)
            {
                // Build ContextMenu
                var menu = new ContextMenu
                    {
                        PlacementTarget = menuButton,
                        Placement = PlacementMode.Bottom,
                        Visibility = Visibility.Visible
                    };

                // Bind ContextMenu.IsOpen to the ToggleButton.IsChecked value
                var binding = new Binding
                    {
                        Source = menuButton,
                        Mode = BindingMode.TwoWay,
                        Path = new PropertyPath(ToggleButton.IsCheckedProperty)
                    };
                // The two-way binding keeps the menu and the toggle in step: checking the toggle
                // opens the menu, and closing the menu unchecks the toggle.
                menu.SetBinding(ContextMenu.IsOpenProperty, binding);

                menuButton.ContextMenu = menu;
                // Checking the toggle rebuilds the menu's entries just before it opens, so the
                // list matches the header panel at that moment.
                menuButton.Checked += MenuButtonCheck;

                // Bind ContextMenu ItemsSource to TabListItemCommandCollection for highlighting all children and selecting the currently open one
                menuButton.ContextMenu.ItemsSource = tabListCommands;
            }

            // The panel is used for the menu's entry list and for re-measuring after size-limit
            // changes. If the template has no VirtualizingTabPanel named HeaderPanel, it stays
            // null and both steps are skipped.
            panel = Template.FindName("HeaderPanel", this) as VirtualizingTabPanel;

            // Get new tab button
            newTabButton = Template.FindName("PART_NewTabButton", this) as ButtonBase;

            if (newTabButton != null)
            {
                newTabButton.Click += NewTabButtonClick;
            }

            var scrollViewer = Template.FindName("PART_ScrollViewer", this) as ScrollViewer;
            if (scrollViewer != null)
            {
                var rptLeft = Template.FindName("PART_RepeatLeft", this) as RepeatButton;
                if (rptLeft != null)
                {
                    // Each repeat-button click scrolls the header strip by one line step.
                    rptLeft.Click += (a, d) => scrollViewer.LineLeft();
                }

                var rptRight = Template.FindName("PART_RepeatRight", this) as RepeatButton;
                if (rptRight != null)
                {
                    rptRight.Click += (a, d) => scrollViewer.LineRight();
                }

                // Workaround for keeping scrollViewer in Position:
                // For some reason the FrameWork is attempting to focus used child elements
                // inside the contentviewer as a result of which the contentviewer scrolls;
                // a left click on the header panel refocuses the last visited tab
                scrollViewer.PreviewMouseDown += HeaderOnMouseDown;
            }

            // MinHeight and MinWidth of the control are bound to its template parts. MinHeight
            // combines the header grid's ActualHeight with the content border's MinHeight through
            // SumConverter, and MinWidth follows the content border's MinWidth directly.
            var mainPanel = Template.FindName("HeaderGrid", this) as Grid;
            var childBorder = Template.FindName(ContentPanel, this) as Border;

            var multibindHeight = new MultiBinding
            {
                Converter = new CommonResources.Converters.SumConverter(),
                Mode = BindingMode.OneWay
            };
            multibindHeight.Bindings.Add(
                new Binding("ActualHeight") { Source = mainPanel, Mode = BindingMode.OneWay });
            multibindHeight.Bindings.Add(
            new Binding("MinHeight") { Source = childBorder, Mode = BindingMode.OneWay });

            SetBinding(MinHeightProperty, multibindHeight);
            SetBinding(
                MinWidthProperty,
                new Binding("MinWidth") { Source = childBorder, Mode = BindingMode.OneWay });
        }

        /// <summary>
        /// Only a pressed left button triggers refocusing. Because this runs in the preview
        /// (tunnelling) phase, it happens before the clicked element handles the press.
        /// </summary>
        private void HeaderOnMouseDown(object sender, MouseButtonEventArgs mouseButtonEventArgs)
        {
            if (mouseButtonEventArgs.LeftButton == MouseButtonState.Pressed)
            {
                FocusLastVisitedTab();
            }
        }

        /// <summary>
        /// Rebuilds tabListCommands, the ItemsSource of the context menu. It creates one
        /// TabListItemCommand per header-panel child, named from that child's Header text, so
        /// choosing a menu entry selects that tab.
        /// </summary>
        private void MenuButtonCheck(object sender, RoutedEventArgs e)
        {
            if (menuButton == null)
            {
                return;
            }

            // Empty TabListItemCommandCollection & ReFill it
            tabListCommands.Clear();

            // set the direction of the Overflowmenu popup
            menuButton.ContextMenu.Placement = (TabStripPlacement == Dock.Bottom) ? PlacementMode.Top : PlacementMode.Bottom;

            // When there is no panel or it has no children, the menu is left with no entries.
            if ((panel == null) || (panel.Children.Count <= 0))
            {
                return;
            }

            foreach (TabItem item in panel.Children)
            {
                if (item == null)
                {
                    continue;
                }

                tabListCommands.Add(new TabListItemCommand(this, item, item.Header.ToString()));
            }
        }

        private void NewTabButtonClick(object sender, RoutedEventArgs e)
        {
            // Placeholder
        }

        /// <summary>
        /// AddItemUsingDataContext also calls this directly to create containers, so every view
        /// model without a stored container gets a fresh TabItem.
        /// </summary>
        protected override DependencyObject GetContainerForItemOverride()
        {
            // always set new Containers required
            return new TabItem();
        }

        /// <summary>
        /// Only sources that implement INotifyCollectionChanged are subscribed; any other value,
        /// such as null or a plain list, is ignored here.
        /// </summary>
        private void UnregisterDataSource(object dataSource)
        {
            var collectionChanged = dataSource as INotifyCollectionChanged;
            if (collectionChanged != null)
            {
                collectionChanged.CollectionChanged -= DataSourceOnCollectionChanged;
            }
        }

        private void RegisterDataSource(object dataSource)
        {
            var collectionChanged = dataSource as INotifyCollectionChanged;
            if (collectionChanged != null)
            {
                collectionChanged.CollectionChanged += DataSourceOnCollectionChanged;
            }
        }

        /// <summary>
        /// A null source leaves Items as they are. A source that is not an ICollection clears Items
        /// and adds nothing, so a single view model object yields no tabs. For a collection, one
        /// tab is added per element, in enumeration order.
        /// </summary>
        private void ResetBinding()
        {
            if (TabItemsSource != null)
            {
                // clear children i'll assume UI thread
                Items.Clear();

                var dataSourceCollection = TabItemsSource as ICollection;
                if (dataSourceCollection != null)
                {
                    foreach (object dataSourceItem in dataSourceCollection)
                    {
                        AddItemUsingDataContext(dataSourceItem);
                    }
                }
            }
        }

        private static void PropertyChangedCallback(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
        {
            var control = dependencyObject as FrameHostControl;
            if (control != null)
            {
                object oldVal = dependencyPropertyChangedEventArgs.OldValue;
                object newVal = dependencyPropertyChangedEventArgs.NewValue;

                // The order matters: unhooking the old value first stops its later changes from
                // editing this control's tabs. The rebuild then starts from the new contents.
                control.UnregisterDataSource(oldVal);
                control.RegisterDataSource(newVal);
                control.ResetBinding();
            }
        }

        private void DataSourceOnCollectionChanged(object sender, NotifyCollectionChangedEventArgs notifyCollectionChangedEventArgs)
        {
            switch (notifyCollectionChangedEventArgs.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    // Each new view model is inserted at NewStartingIndex. An index of -1 or one
                    // past the end is appended by AddItemUsingDataContext's bounds check.
                    foreach (object newItem in notifyCollectionChangedEventArgs.NewItems)
                    {
                        AddItemUsingDataContext(newItem, notifyCollectionChangedEventArgs.NewStartingIndex);
                    }

                    break;
                case NotifyCollectionChangedAction.Remove:
                    // Each removed view model loses the tab whose DataContext equals it. If no tab
                    // matches, nothing happens.
                    foreach (object oldItem in notifyCollectionChangedEventArgs.OldItems)
                    {
                        RemoveUsingDataContext(oldItem);
                    }

                    break;
                case NotifyCollectionChangedAction.Reset:
                    ResetBinding();
                    break;
                case NotifyCollectionChangedAction.Move:
                    {
                        MoveUsingDataContext(
                            notifyCollectionChangedEventArgs.OldStartingIndex,
                            notifyCollectionChangedEventArgs.NewStartingIndex,
                            notifyCollectionChangedEventArgs.NewItems);
                        break;
                    }
                // A Replace notification leaves the tabs unchanged.
                case NotifyCollectionChangedAction.Replace:
                    break;
            }
        }

        /// <summary>
        /// Tracking is stopped before refocusing, so FocusLastVisitedTab selects the previously
        /// visited tab rather than the one about to be removed.
        /// </summary>
        private void RemoveUsingDataContext(object viewModel)
        {
            // find TabItem holding viewModel as DataContext and remove it
            var tabItem = Items
                .OfType<TabItem>()
                .FirstOrDefault(i => i.DataContext.Equals(viewModel));

            if (tabItem != null)
            {
                StopTracking(tabItem);
                FocusLastVisitedTab();
                Items.Remove(tabItem);
            }
        }

        /// <summary>
        /// Every tab whose DataContext is in viewModels is shifted by the same offset. For example,
        /// oldIndex 1 and newIndex 3 give an offset of 2, so a matching tab at index 1 is removed
        /// and reinserted at index 3.
        /// </summary>
        private void MoveUsingDataContext(int oldIndex, int newIndex, System.Collections.IList viewModels)
        {
            // Note: it is expected that viewModels.Count == newIndex - oldIndex
            // this is the interface API promise of notifyCollectionChangedEventArgs
            // in implementation right now newIndex returns index after the object was moved
            int adjustedIndex = newIndex - oldIndex;
            // Iterating over a snapshot list lets Items be changed inside the loop without
            // invalidating the enumeration.
            var involvedTabs = Items.OfType<TabItem>().ToList();

            foreach (var tab in involvedTabs)
            {
                if (viewModels.Contains(tab.DataContext))
                {
                    // ReSharper disable once PossibleNullReferenceException
                    int tabIndex = Items.IndexOf(tab);
                    Items.RemoveAt(tabIndex);
                    Items.Insert(tabIndex + adjustedIndex, tab);
                }
            }
        }

        /// <summary>
        /// Gets or creates the TabItem for a view model and inserts it. A TabItem found in
        /// FrameBindingRepository is reused as is, keeping content that was already built.
        /// Otherwise a new TabItem is created, stored in the repository, given the view model as
        /// DataContext, and filled from the DataTemplate whose key is the view model's type.
        /// </summary>
        private void AddItemUsingDataContext(object viewModel, int insertAt = Int32.MaxValue)
        {
            var newTabContainer = FrameBindingRepository.Instace.GetBoundControl(viewModel) as TabItem;

            if (newTabContainer == null)
            {
                // did not find a container with viewmodel bound as DataContext, create a fresh new one
                newTabContainer = (TabItem)GetContainerForItemOverride();
                FrameBindingRepository.Instace.StoreControlBinding(viewModel, newTabContainer);
                // set the datacontext to item we want a template for
                newTabContainer.DataContext = viewModel;
                // FindResource throws when no resource with this key is found. The null check only
                // covers a resource that exists but is not a DataTemplate.
                var finalTemplate = FindResource(new DataTemplateKey(viewModel.GetType())) as DataTemplate;
                if (finalTemplate != null)
                {
                    newTabContainer.Content = finalTemplate.LoadContent();
                }
            }
            else
            {
                // already have a tab for viewmodel itself, lets recycle this to acquire lazyness benefits
                if (newTabContainer.Parent != null)
                {
                    ((FrameHostControl)newTabContainer.Parent).Items.Remove(newTabContainer);
                }
            }

            // compensate for invalid insertAt vals...
            int newIndex = (insertAt < 0 || insertAt > Items.Count) ? Items.Count : insertAt;

            // The default insertAt of Int32.MaxValue appends. With 3 items, insertAt 5 or -1
            // becomes 3, and insertAt 1 stays 1.
            Items.Insert(newIndex, newTabContainer);

            StartTracking(newTabContainer);
        }

        /// <summary>
        /// Registers a tab for most-recent focus tracking. A tab that is already selected is made
        /// current, focused and scrolled into view, then moved to the end of lastVisitedTabs.
        /// </summary>
        private void StartTracking(TabItem tab)
        {
            // Add as the top-most tracked child
            if (tab.IsSelected)
            {
                SelectedItem = tab;
                tab.Focus();
                Keyboard.Focus(tab);
                tab.BringIntoView();

                lastVisitedTabs.Remove(tab);
                lastVisitedTabs.Add(tab);
            }
            // Track which tab was the last visited followed by the focus
            tab.GotFocus -= TabOnGotFocus;
            tab.GotFocus += TabOnGotFocus;
        }

        /// <summary>
        /// Moving the tab to the end keeps lastVisitedTabs ordered from oldest to most recent, with
        /// each tab appearing at most once.
        /// </summary>
        private void TabOnGotFocus(object sender, RoutedEventArgs routedEventArgs)
        {
            var focusedTab = sender as TabItem;
            if (focusedTab != null)
            {
                lastVisitedTabs.Remove(focusedTab);
                lastVisitedTabs.Add(focusedTab);
            }
        }

        private void StopTracking(TabItem tab)
        {
            tab.GotFocus -= TabOnGotFocus;
            lastVisitedTabs.Remove(tab);
        }

        /// <summary>
        /// The last entry is the most recently focused tab. With an empty list, selection and focus
        /// are left unchanged.
        /// </summary>
        private void FocusLastVisitedTab()
        {
            var newTab = lastVisitedTabs.LastOrDefault();
            if (newTab != null)
            {
                SelectedItem = newTab;
                Keyboard.Focus(newTab);
                newTab.Focus();
            }
        }
    }
}
