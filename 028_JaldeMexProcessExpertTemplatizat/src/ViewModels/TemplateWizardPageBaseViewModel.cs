using JaldeMex.ProcessExpert.ClientEssentials.Commands;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Source.ViewModels.Explorer.WizardViewModels;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Context;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    /// <summary>
    /// Base class for Template Wizard pages
    /// </summary>
    public abstract class TemplateWizardPageBaseViewModel : ObservableViewModelBase, IComparable<TemplateWizardPageBaseViewModel>, IContextualHelpProvider
    {
        private bool canDisplayTab;
        private bool isCurrentPage;
        private bool isCurrentParentPage;
        private bool enableNext;
        private bool enablePrev;
        private List<IContextMenuCommand> menuCommands;

        #region Public Properties
        /// <summary>
        /// Unique TabNumber to distinguish Tabs; used to sort Tabs displayed
        /// </summary>
        public int TabNumber { get; set; }

        /// <summary>
        /// Template Enablement Wizard is a separate Frame. Keeping a refernce to the Parent Frame and using this as Owner of Modal Dialogs
        /// </summary>
        public IViewFrame ParentFrame { get; set; }

        #region Wizard and Pages Navigation

        /// <summary>
        /// Previous page's Template Wizard Page ViewModel
        /// </summary>
        public TemplateWizardPageBaseViewModel PreviousPageViewModel { get; set; }

        /// <summary>
        /// null for parent Page: only Pages with a Parent Page are SubPages
        /// </summary>
        public TemplateWizardPageBaseViewModel ParentPage { get; set; }

        /// <summary>
        /// If it's the Parent Page, this collection contains View Models for SubPages (leaves).
        /// If null and this is a SubPage (ParentPage != null), it's a leaf
        /// </summary>
        public ObservableCollection<TemplateWizardPageBaseViewModel> SubPages { get; set; }
        #endregion

        /// <summary>
        /// Wrapper around ObservableViewModelBase.RaiseViewModelPropertyChanged
        /// </summary>
        [RaisePropertyChanged]
        public bool CanDisplayTab
        {
            get
            {
                return this.canDisplayTab;
            }
            set
            {
                // The notification is raised only on a real change, so setting the same value
                // again stays silent.
                if (this.canDisplayTab != value)
                {
                    this.canDisplayTab = value;
                    this.RaiseViewModelPropertyChanged("CanDisplayTab");
                }
            }
        }

        /// <summary>
        /// No change notification is raised for this property, so bindings to it do not see later
        /// changes.
        /// </summary>
        public bool IsTabHidden { get; set; }

        /// <summary>
        /// Property to determine if this Tab/Page is Selected in the Wizard UI
        /// </summary>
        public bool IsCurrentPage
        {
            get
            {
                return this.isCurrentPage;
            }
            set
            {
                // Unlike the other setters, this one has no equality check: the notification is
                // always raised, and LoadPage runs on every set to true, even when the page was
                // already current.
                this.isCurrentPage = value;
                this.RaiseViewModelPropertyChanged("IsCurrentPage");
                if (value)
                {
                    // The page loads its content only when it becomes the current page, so
                    // LoadPage overrides may run more than once and should tolerate being called
                    // again.
                    this.LoadPage();
                }
            }
        }

        /// <summary>
        /// Cheap and Dirty: set this to highlight just the Parent Tab (not the parent + sub-pages + sub-sub Pages...)
        /// </summary>
        [RaisePropertyChanged]
        public bool IsCurrentParentPage
        {
            get
            {
                return this.isCurrentParentPage;
            }
            set
            {
                if (this.isCurrentParentPage != value)
                {
                    this.isCurrentParentPage = value;
                    this.RaiseViewModelPropertyChanged("IsCurrentParentPage");
                }
            }
        }

        /// <summary>
        /// True if ParentPage != null
        /// </summary>
        public bool IsSubPage
        {
            get
            {
                return this.ParentPage != null;
            }
        }

        #region Wizard Framework Navigation

        public event EventHandler NextbuttonEnabled;
        public event EventHandler PrevbuttonEnabled;

        public bool EnableNext
        {
            get
            {
                return this.enableNext;
            }
            set
            {
                if (this.enableNext != value)
                {
                    this.enableNext = value;
                    // The event carries null instead of EventArgs.Empty, so handlers must not read
                    // its arguments. It fires only on a real change.
                    NextbuttonEnabled?.Invoke(this, null);
                }
            }
        }

        public bool EnablePrev
        {
            get
            {
                return this.enablePrev;
            }
            set
            {
                if (this.enablePrev != value)
                {
                    this.enablePrev = value;
                    // Same contract as NextbuttonEnabled: fired only when the value changes, with
                    // null arguments.
                    PrevbuttonEnabled?.Invoke(this, null);
                }
            }
        }
        #endregion

        /// <summary>
        /// Wrapper around ObservableViewModelBase.RaiseViewModelPropertyChanged
        /// </summary>
        [RaisePropertyChanged]
        public List<IContextMenuCommand> MenuCommands
        {
            get
            {
                return this.menuCommands;
            }
            set
            {
                if (this.menuCommands != value)
                {
                    this.menuCommands = value;
                    this.RaiseViewModelPropertyChanged("MenuCommands");
                }
            }
        }

        public abstract string DisplayName { get; set; }

        /// <summary>
        /// Facet item view model of the Template
        /// </summary>
        public TemplateWizardFacetItemViewModel FacetItemViewModel { get; protected set; }

        /// <summary>
        /// ViewFrame reference for services like, Navigation, Data and PromptingService
        /// </summary>
        public TemplatizationContext Context { get; private set; }
        #endregion
        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="mainPageViewModel"></param>
        protected TemplateWizardPageBaseViewModel(TemplateWizardPageBaseViewModel mainPageViewModel)
        {
            // This constructor shares the main page's Context; SubPages and ParentFrame stay null
            // unless a derived class sets them up.
            this.Context = mainPageViewModel?.Context;
            this.CanDisplayTab = true;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        protected TemplateWizardPageBaseViewModel(IViewFrame frame)
        {
            this.Context = new TemplatizationContext(frame);
            this.CanDisplayTab = true;
            // Parent pages built from a frame start with an empty, non-null SubPages collection,
            // unlike leaf sub-pages.
            this.SubPages = new ObservableCollection<TemplateWizardPageBaseViewModel>();
            this.ParentFrame = frame;
            // EnablePrev starts true, and setting it here raises PrevbuttonEnabled before any
            // handler can be attached, so the event stays silent. EnableNext stays false until a
            // page enables it.
            this.EnablePrev = true;
        }
        #endregion

        #region Methods
        public virtual void OnLoad()
        {
        }

        protected void UpdateMenu()
        {
            // The previous commands are cleaned before the list is replaced, so the old list is
            // not left behind undisposed once the property points at the new one.
            Helper.CleanCommands(this.MenuCommands);
            // The page passes itself both as the command source and as the target, asking only for
            // context menu triggers. ToList makes a fresh list, so the reference check in the
            // setter always sees a change and raises MenuCommands.
            this.MenuCommands = this.Context.ViewFrame.DomainObjectService.GetCommandTriggersCommands(this, this, null, CommandTriggers.ContextMenu, true).ToList();
        }

        /// <summary>
        /// Dispose all IContextMenuCommands associated with this ViewModel
        /// </summary>
        protected override void CleanUpmanagedResources()
        {
            // The commands are cleaned before the reference is nulled; the setter then raises
            // MenuCommands with null so bound menus let go of them.
            Helper.CleanCommands(this.MenuCommands);
            this.MenuCommands = null;
            base.CleanUpmanagedResources();
        }

        /// <summary>
        /// Compares pages by their TabNumber; a null page sorts before any page.
        /// </summary>
        /// <param name="other"></param>
        /// <returns></returns>
        public int CompareTo(TemplateWizardPageBaseViewModel other)
        {
            // The same instance compares equal without reading TabNumber.
            if (this == other)
            {
                return 0;
            }
            if (other == null)
            {
                // Any page sorts after null. For pages with TabNumber 2 and 5, the result is
                // negative, so the tab with the lower number shows first. Equal TabNumbers compare
                // as 0, so their order after sorting depends on the sort used.
                return 1;
            }
            return this.TabNumber.CompareTo(other.TabNumber);
        }

        /// <summary>
        /// Create the FacetItemViewModel
        /// </summary>
        /// <param name="identifier"></param>
        /// <param name="version"></param>
        /// <param name="location"></param>
        public virtual void CreateFacetItemViewModel(string identifier, string version, string location)
        { }

        /// <summary>
        /// Do the UI-Pop Stuff
        /// </summary>
        public virtual void LoadPage()
        { }

        public virtual bool CanGotoNextPage()
        {
            // By default leaving a page is never blocked; pages override this to validate before
            // moving on.
            return true;
        }

        #region Help Handling

        public virtual HelpContext GetHelpContext(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            // All pages share one help context by default; override to point a page at its own
            // topic.
            return new HelpContext("GT.GlobalTemplate", false, "");
        }

        public virtual bool CanHandle(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            // By default the page claims every help request.
            return true;
        }
        #endregion
        #endregion

    }
}
