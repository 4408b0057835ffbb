using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using JaldeMex.ProcessExpert.ClientEssentials.Commands;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Design;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.ServiceCommunication;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Components;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    /// <summary>
    /// Base ViewModel for all navigation items shown in the Navigation Bar
    /// </summary>
    /// <typeparam name="T">Type of the model used inside the <see cref="ObservableCollection{T}"/> storing the data shown by a specified navigation</typeparam>
    public abstract class NavigationViewModel<T> : ToolViewModel, INavigationViewModel, IToolViewer, INotifiable where T : class
    {
        #region properties

        #region Owner
        /// <summary>
        /// Gets the owner of the current navigation.
        /// </summary>
        /// <value>The owner.</value>
        public BaseTemplate Owner { get; private set; }
        #endregion

        #region Current
        /// <summary>
        /// Gets the current of the navigation.
        /// </summary>
        /// <value>The current.</value>
        public BaseTemplate Current { get;  private set; }
        #endregion

        #region DynamicMenuCommands

        private List<IContextMenuCommand> menuCommands;
        /// <summary>
        /// Gets the menu commands.
        /// </summary>
        /// <value>The menu commands.</value>
        [RaisePropertyChanged]
        public List<IContextMenuCommand> MenuCommands
        {
            get { return menuCommands; }
            set
            {
                if (menuCommands != value)
                {
                    menuCommands = value;
                    RaiseViewModelPropertyChanged("MenuCommands");
                }
            }
        }
        #endregion

        #region Navigation
        /// <summary>
        /// The navigation
        /// </summary>
        private readonly Dictionary<BaseTemplate, ObservableCollection<T>> navigation = new Dictionary<BaseTemplate, ObservableCollection<T>>();
        /// <summary>
        /// Gets the navigation.
        /// </summary>
        /// <value>The navigation.</value>
        protected Dictionary<BaseTemplate, ObservableCollection<T>> Navigation { get { return navigation; } }
        #endregion

        #region DisplayName
        private string displayName;
        /// <summary>
        /// Gets the name of the display.
        /// </summary>
        /// <value>The name of the display.</value>
        [RaisePropertyChanged]
        public string NameToShow
        {
            get { return displayName; }
            private set
            {
                if (displayName != value)
                {
                    displayName = value;
                    RaiseViewModelPropertyChanged("NameToShow");
                }
            }
        }
        #endregion

        #region GraphicDesign
        private DesignObject design;
        /// <summary>
        /// Gets the graphic design information.
        /// </summary>
        /// <value>The graphic design.</value>
        [RaisePropertyChanged]
        public DesignObject GraphicDesign
        {
            get { return design; }
            set
            {
                if (design != value)
                {
                    design = value;
                    RaiseViewModelPropertyChanged("GraphicDesign");
                }
            }
        }
        #endregion

        #region Collection
        /// <summary>
        /// Private member for ResultCollection
        /// </summary>
        private ObservableCollection<T> collection;
        /// <summary>
        /// Gets or sets the result collection.
        /// </summary>
        /// <value>The result collection.</value>
        [RaisePropertyChanged]
        public ObservableCollection<T> Collection
        {
            get { return collection; }
            set
            {
                if (collection != value)
                {
                    collection = value;
                    RaiseViewModelPropertyChanged("Collection");
                }
            }
        }
        #endregion

        #endregion

        #region constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="NavigationViewModel{T}"/> class.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="viewFrame">The view frame.</param>
        protected NavigationViewModel(BaseTemplate owner, IViewFrame viewFrame)
            : base(viewFrame)
        {
            // The owner is registered first with a null collection, so it is the first key and the
            // point that Back and Home return to.
            Owner = owner;
            AllowClose = true; //The Navigation ViewModel supports shutdown
            if (owner != null)
            {
                // A null value marks a template whose collection is not built yet; NavigateTo
                // treats it as uninitialized and calls InitializeNavigation.
                Helper.UpdateValue(navigation, owner, null);
            }
        }

        #endregion

        #region methods

        /// <summary>
        /// Called when editor startup is complete.
        /// </summary>
        public override void OnEditorStartup()
        {
            base.OnEditorStartup();
            IsStartupComplete = true;
            // A template requested before startup finished wins over the owner, because NavigateTo
            // only records Current until IsStartupComplete is set.
            BaseTemplate templateToshow = Current ?? Owner;
            if (templateToshow != null)
            {
                NavigateTo(templateToshow);
            }
        }

        /// <summary>
        /// Updates the navigation commands.
        /// </summary>
        protected void UpdateNavigationCommands()
        {
            // Old commands are cleaned before they are replaced, so the previous list is not left
            // live once MenuCommands points to the new one.
            Helper.CleanCommands(MenuCommands);
            MenuCommands = Context.ViewFrame.DomainObjectService.GetCommandTriggersCommands(this, this, null,
                                                                                            CommandTriggers.MenuStrip,
                                                                                            true,
                                                                                            "Tws.$MainMenu").ToList();
        }
        #region InitializeNavigation
        /// <summary>
        /// Initializes the navigation. After the first time that the navigation is stored it will not be called for the same navigation
        /// </summary>
        /// <param name="sender">The sender.</param>
        protected abstract void InitializeNavigation(BaseTemplate sender);
        #endregion

        #region Home
        /// <summary>
        /// Allows the home.
        /// </summary>
        /// <returns><value>True</value> if allowed otherwise <value>false</value></returns>
        public bool AllowHome()
        {
            return Owner != null;
        }
        /// <summary>
        /// Determines whether this navigation is in Home
        /// </summary>
        /// <returns><see langword="true" /> if this instance is home; otherwise, <see langword="false" />.</returns>
        public bool CanHome()
        {
            return Owner != null && Current != Owner;
        }

        /// <summary>
        /// Homes this navigation to Owner
        /// </summary>
        public void Home()
        {
            if (Owner != null && Current != Owner)
            {
                NavigateTo(Owner);
            }
            UpdateNavigationCommands();
        }
        #endregion

        #region Back

        /// <summary>
        /// Gets the back information.
        /// </summary>
        /// <returns>The back information.</returns>
        public string GetBackInformation()
        {
            BaseTemplate target = null;
            if (Current != null && navigation.ContainsKey(Current))
            {
                // Back and forward follow the order in which templates were added to the
                // dictionary. With keys A, B, C and Current B, back targets A and forward targets
                // C.
                int currentIndex = navigation.Keys.ToList().IndexOf(Current);
                if (currentIndex != 0)
                {
                    target = navigation.Keys.ToList()[currentIndex - 1];
                }
            }
            else if (navigation.Count > 0)
            {
                target = navigation.Keys.First();
            }
            if (target == null)
            {
                return null;
            }
            return string.Format(CultureInfo.InvariantCulture, Strings.VersionInformation, target.Identifier, target.Version);
        }

        /// <summary>
        /// Determines whether this can back.
        /// </summary>
        /// <returns><see langword="true" /> if this instance can back; otherwise, <see langword="false" />.</returns>
        public bool CanBack()
        {
            // CanBack and CanForward compare only the first and last keys, so a Current missing
            // from the dictionary still enables both when two or more keys exist.
            return Current != null && navigation.Count > 1 && navigation.Keys.First() != Current;
        }

        /// <summary>
        /// Navigates this to the backward
        /// </summary>
        public void Back()
        {
            if (Current != null && navigation.ContainsKey(Current))
            {
                int currentIndex = navigation.Keys.ToList().IndexOf(Current);
                if (currentIndex != 0)
                {
                    NavigateTo(navigation.Keys.ToList()[currentIndex - 1]);
                }
            }
            else if (navigation.Count > 0)
            {
                NavigateTo(navigation.Keys.First());
            }
            UpdateNavigationCommands();
        }
        #endregion

        #region Forward

        /// <summary>
        /// Gets the forward information.
        /// </summary>
        /// <returns>The forward information.</returns>
        public string GetForwardInformation()
        {
            BaseTemplate target = null;
            if (Current != null && navigation.ContainsKey(Current))
            {
                int currentIndex = navigation.Keys.ToList().IndexOf(Current);
                if (currentIndex != navigation.Keys.Count - 1)
                {
                    target = navigation.Keys.ToList()[currentIndex + 1];
                }
            }
            else if (navigation.Count > 0)
            {
                target = navigation.Keys.Last();
            }
            if (target == null)
            {
                return null;
            }
            return string.Format(CultureInfo.InvariantCulture, Strings.VersionInformation, target.Identifier, target.Version);
        }

        /// <summary>
        /// Determines whether this instance can forward.
        /// </summary>
        /// <returns><see langword="true" /> if this instance can forward; otherwise, <see langword="false" />.</returns>
        public bool CanForward()
        {
            return Current != null && navigation.Count > 1 && navigation.Keys.Last() != Current;
        }

        /// <summary>
        /// Navigates this to forward
        /// </summary>
        public void Forward()
        {
            if (Current != null && navigation.ContainsKey(Current))
            {
                int currentIndex = navigation.Keys.ToList().IndexOf(Current);
                if (currentIndex != navigation.Keys.Count - 1)
                {
                    NavigateTo(navigation.Keys.ToList()[currentIndex + 1]);
                }
            }
            else if (navigation.Count > 0)
            {
                NavigateTo(navigation.Keys.Last());
            }
            UpdateNavigationCommands();
        }
        #endregion

        #region NavigateTo
        /// <summary>
        /// Navigates to.
        /// </summary>
        /// <param name="sender">The sender.</param>
        public void NavigateTo(BaseTemplate sender)
        {
            // Before startup the Context and editor may not be ready, so only Current is recorded
            // and the rest runs later from OnEditorStartup.
            if (!IsStartupComplete)
            {
                Current = sender;
                return;
            }
            BaseTemplate lastCurrent = Current;
            // The tool stays busy until a collection is present; InitializeNavigation fills it for
            // a template that is seen for the first time.
            IsToolBusy = true;
            Current = sender;
            BaseTemplateEditorViewModel baseTemplateEditor = Context.Editor as BaseTemplateEditorViewModel;
            BaseTemplate templateToShow = sender;
            // When the target is the aggregate open in the editor, the label is taken from the
            // editor's Original, so it shows that identifier and version rather than those of the
            // edited aggregate.
            if (baseTemplateEditor != null && Context.Aggregate == sender)
            {
                templateToShow = baseTemplateEditor.Original;
            }
            NameToShow = string.Format(CultureInfo.InvariantCulture, Strings.VersionInformation, templateToShow.Identifier, templateToShow.Version);
            GraphicDesign = new DesignObject(Frame, Context.GetGraphicDesign(sender));
            UpdateNavigationCommands();
            // The lookup uses Equals rather than reference identity, so an equal template reuses
            // the stored entry.
            BaseTemplate correspondingNavigation = navigation.Keys.FirstOrDefault(v => v.Equals(sender));
            if (correspondingNavigation == null || navigation[correspondingNavigation] == null)
            {
                Helper.UpdateValue(navigation, sender, null);
                InitializeNavigation(sender);
            }
            else if (Current != null && Current != lastCurrent)
            {
                Collection = navigation[sender];
                IsToolBusy = Collection == null;
            }
            else if (Current == lastCurrent)
            {
                IsToolBusy = false;
            }
        }
        #endregion

    #region INotifiable Members
        /// <summary>
        /// Notifies the specified message.
        /// </summary>
        /// <param name="message">The message.</param>
        public virtual void Notify(JaldeMex.ProcessExpert.FoundationEssentials.ClientNotification.NotificationItemBase message) { }
    #endregion

    #region IDispose implementation
        /// <summary>
        /// Cleanups the managed resources.
        /// </summary>
        protected override void CleanUpmanagedResources()
        {
            Helper.CleanCommands(MenuCommands);
            MenuCommands = null;
            if (Collection != null)
            {
                Collection.Clear();
            }
            //Remove all INavigationItemViewModel elements stored on the dictionary since they are not stored
            //on this child model collection and are model collection of diferent navigations stored here
            //to keep the navigation between them
            foreach (var childModel in navigation.Where(item => item.Value != null).SelectMany(item => item.Value).OfType<INavigationItemViewModel>())
            {
                childModel.Dispose();
            }
            base.CleanUpmanagedResources();
        }
    #endregion

        #endregion
    }
}
