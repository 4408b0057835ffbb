/*
 * Runs a multi-page wizard that gathers settings for a new template and then sends a single
 * creation command. LoadDataContext builds the page list: the main page, then a page and its
 * sub-pages for each extension that supplies one, then the composition summary page. It chains the
 * pages through PreviousPageViewModel and hooks their enable events to the Next and Previous
 * button flags. Navigation walks VisiblePages, a filtered view of Pages recomputed on each access,
 * and keeps CurrentPage and the private CurrentPageIndex in step, while facet selection decides
 * which pages are visible. Going Next from the last visible page asks for confirmation and then
 * runs CreateTemplate, which gathers per-page and common parameters, releases the target folder's
 * view frame lock and sends the command. On success it closes and navigates to the new template;
 * on a fault it returns to the first page, and on a failed completion it sets the lock again.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.MessageBox;
using JaldeMex.ProcessExpert.Core.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.ClientNotification;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationUtils;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Context;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Source.ViewModels.Explorer.WizardViewModels;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.WizardViewModels;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.Templatization.Commands;
using JaldeMex.ProcessExpert.Templatization.Wizard;
using JaldeMex.ProcessExpert.Utilities;
using JaldeMex.ProcessExpert.Utilities.MVVM;
using JaldeMex.ProcessExpert.CommonResources.Resources;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    /// <summary>
    /// Hosted in a frame whose Owner provides the domain command service, the close event and the
    /// icon key; contextual help is forwarded to whichever page is current.
    /// </summary>
    public class TemplateWizardViewModel : FrameContent, IContextualHelpProvider
    {
        #region Private Member
        /// <summary>
        /// Set only through the CurrentPage setter, which also keeps the IsCurrentPage and
        /// IsCurrentParentPage flags of the old and new pages in line.
        /// </summary>
        private TemplateWizardPageBaseViewModel currentPage;

        private RelayCommand moveNextCommand;
        private RelayCommand movePreviousCommand;
        /// <summary>
        /// Next starts enabled and Previous disabled, which matches the first page; the
        /// CurrentPageIndex setter and the page events update both afterwards.
        /// </summary>
        private bool enableNextButton = true;
        private bool enablePreviousButton;

        #region using command pattern

        public ICommand MoveNextCommand
        {
            // The command is created on first access and cached, so every binding gets the same
            // instance.
            get { return moveNextCommand ?? (moveNextCommand = new RelayCommand(  MoveToNextPage)); }
        }

        public ICommand MovePreviousCommand
        {
            get
            {
                return movePreviousCommand ?? (movePreviousCommand = new RelayCommand( MoveToPreviousPage));
            }
        }



        /// <summary>
        /// Moves forward one visible page, or on the last visible page asks whether to create the
        /// template.
        /// </summary>
        public void MoveToNextPage()
        {

            // The current page's own validation gates every forward move; when it refuses, nothing
            // changes and no message is shown from here.
            if (CurrentPage.CanGotoNextPage())
            {
                // The bound is taken from the visible pages as they are now. For example, with 4
                // visible pages index 2 moves to 3, while at index 3 the confirmation branch runs.
                if (currentPageIndex < VisiblePages.Count() - 1)
                {
                    // The page is set before the index, so the setter takes Next enablement from
                    // the new page and the index setter then recomputes the last-page and Previous
                    // flags. OnLoad is called only on forward moves.
                    CurrentPage = VisiblePages.ToArray()[currentPageIndex + 1];
                    CurrentPageIndex = currentPageIndex + 1;
                    CurrentPage.OnLoad();
                }
                else
                {

                    // The main page is found by type in all Pages. The resulting identifier and
                    // version string is used both as the first detail line and as the prefix of
                    // the dialog title.
                    TemplateWizardMainPageViewModel mainValidationPage = Pages.FirstOrDefault(x => x is TemplateWizardMainPageViewModel) as TemplateWizardMainPageViewModel; string tooltip = String.Format(CultureInfo.InvariantCulture, Strings.VersionInformation, mainValidationPage.TemplateIdentifier, mainValidationPage.TemplateVersion);
                    List<string> messageDetails = new List<string>();
                    messageDetails.Add(tooltip);
                    messageDetails.Add(String.Format(CultureInfo.InvariantCulture, TextResources.DetailInformation, TextResources.SWType, TemplateType.SinglePage.ToString()));
                    // The outer format is invariant, but DateTime.ToString() with no arguments
                    // formats the timestamp in the current culture.
                    messageDetails.Add(String.Format(CultureInfo.InvariantCulture, TextResources.DetailInformation, TextResources.DateCreated, DateTime.Now.ToString()));
                    messageDetails.Add(String.Format(CultureInfo.InvariantCulture, TextResources.DetailInformation, TextResources.SWAuthor, ClientContext.Instance.Host.LogonService.LoggedInUser.DisplayName));

                    MessageBoxDetail detailDeclareUsage = new MessageBoxDetail(messageDetails,Owner.IconResourceKey,this.Owner);
                    string resultMessage = string.Format(CultureInfo.CurrentUICulture, TextResources.CreateTemplateMessage);
                 
                    string title = string.Format(CultureInfo.InvariantCulture, "{0}: {1}",tooltip, TextResources.Create);
                    // The dialog defaults to No; only an explicit Yes starts creation, and any
                    // other answer leaves the wizard on the last page.
                    if (ClientContext.Instance.Host.MessageService.ShowMessageBlockingAll(Owner, resultMessage, title, Owner.IconResourceKey,
                        MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No, detailDeclareUsage) == MessageBoxResult.Yes)
                    {
                       CreateTemplate();

                    }

                }
            }
        }

        /// <summary>
        /// Steps back one visible page without consulting the page's validation and without calling
        /// OnLoad; at index 0 it does nothing.
        /// </summary>
        public void MoveToPreviousPage()
        {
            if(currentPageIndex > 0)
            {
                CurrentPage = VisiblePages.ToArray()[currentPageIndex - 1];
                CurrentPageIndex = currentPageIndex - 1;
            }
        }

        public HelpContext GetHelpContext(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            // This fixed help context is returned only when no page is current; otherwise the
            // current page supplies the context.
            var retVal = new HelpContext("GT.GlobalTemplate", false, "");


            if(CurrentPage != null)
            {
                retVal = CurrentPage.GetHelpContext(item, invokeContext);
            }
            return retVal;
        }
       
        public bool CanHandle(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            // Help is handled only when a page is current and that page accepts the item.
            return CurrentPage != null && CurrentPage.CanHandle(item, invokeContext);
        }
        #endregion

        public TemplateWizardPageBaseViewModel CurrentPage
        {
            get { return currentPage; }
            // Only this class sets the page. Assigning the same page again is ignored, so no flags
            // change and no notification is raised.
            protected set
            {
                if (value != currentPage)
                {
                    if(currentPage != null)
                    {
                        currentPage.IsCurrentPage = false;
                        if(null != currentPage.ParentPage)
                        {
                            currentPage.ParentPage.IsCurrentParentPage = false;
                        }
                    }

                    currentPage = value;

                    // Each page switch replaces the Next enablement with the new page's
                    // EnableNext, overriding any value set by facet selection for the previous
                    // page.
                    EnableNextButton = currentPage.EnableNext;

                    if (currentPage != null)
                    {
                        currentPage.IsCurrentPage = true;
                        // A sub-page with a hidden tab is shown inside its parent's tab, so the
                        // parent is marked as the current parent, but only while the parent's tab
                        // is displayed.
                        if (currentPage.IsTabHidden && currentPage.ParentPage.CanDisplayTab)
                        {
                            currentPage.ParentPage.IsCurrentParentPage = true;
                        }
                    }

                    RaiseViewModelPropertyChanged("CurrentPage");
                }
            }
        }


        /// <summary>
        /// Set by OnFacetSelectionChanged when too few pages are visible to move on.
        /// </summary>
        [RaisePropertyChanged]
        public string NextButtonTooltip
        {
            get
            {
                return nextButtonTooltip;
            }
            set
            {
                if (nextButtonTooltip != value)
                {
                    nextButtonTooltip = value;
                    RaiseViewModelPropertyChanged("NextButtonTooltip");
                }
            }
        }

        [RaisePropertyChanged]
        public bool ShowNextButtonToolTip
        {
            get
            {
                return showNextButtonToolTip; 
            }
            set
            {
                if (showNextButtonToolTip != value)
                {
                    showNextButtonToolTip = value;
                    RaiseViewModelPropertyChanged("ShowNextButtonToolTip");
                }
            }
        }

        /// <summary>
        /// Starts at -1 so that the first assignment of 0 in LoadDataContext passes the inequality
        /// check and computes the derived button flags.
        /// </summary>
        private int currentPageIndex = -1;
        /// <summary>
        /// Setting the index recomputes IsOnLastPage, ShowPreviousButton and EnablePreviousButton,
        /// but only when the value actually changes.
        /// </summary>
        private int CurrentPageIndex
        {
            get 
            {
                return currentPageIndex;
            }
            set
            {
                if (currentPageIndex != value)
                {
                    currentPageIndex = value;
                    // Uses the visible page count at the moment of the change. For example, with 3
                    // visible pages, index 2 gives IsOnLastPage true.
                    IsOnLastPage = currentPageIndex == VisiblePages.Count() - 1;
                    ShowPreviousButton = currentPageIndex != 0;
                    // A page's PrevbuttonEnabled event can later override this value through
                    // OnPagePrevEnabled.
                    EnablePreviousButton = currentPageIndex != 0;
                }
            }
        }

        [RaisePropertyChanged]
        public bool IsOnLastPage
        {
            get { return isOnLastPage; }
            set
            {
                if (isOnLastPage != value)
                {
                    isOnLastPage = value;
                    RaiseViewModelPropertyChanged("IsOnLastPage");
                }
            }
        }

        /// <summary>
        /// Written by the CurrentPage setter, OnPageNextEnabled and OnFacetSelectionChanged; the
        /// last write wins.
        /// </summary>
        public bool EnableNextButton
        {
            get { return enableNextButton; }
            set
            {
                if (value != enableNextButton)
                {
                    enableNextButton = value;
                    RaiseViewModelPropertyChanged("EnableNextButton");
                }
            }
        }

        [RaisePropertyChanged]
        public bool ShowPreviousButton
        {
            get { return showPreviousButton; }
            set
            {
                if (showPreviousButton != value)
                {
                    showPreviousButton = value;
                    RaiseViewModelPropertyChanged("ShowPreviousButton");
                }
            }
        }

        public bool EnablePreviousButton
        {
            get { return enablePreviousButton; }
            set
            {
                if (value != enablePreviousButton)
                {
                    enablePreviousButton = value;
                    RaiseViewModelPropertyChanged("EnablePreviousButton");
                }
            }
        }


        /// <summary>
        /// Gets the facet creation parameters
        /// </summary>
        /// <returns>The parameters</returns>
        public List<FacetCreationParameter> GetFacetCreationParameters()
        {
            // Only visible pages contribute, so facets the user has deselected add no parameters.
            var facetPages = VisiblePages.Where(x => x is IFacetCreationParameterProvider);
            List<FacetCreationParameter> pageParameters = new List<FacetCreationParameter>();

            foreach (IFacetCreationParameterProvider provider in facetPages.OfType<IFacetCreationParameterProvider>())
            {

                FacetCreationParameter parameter = provider.GetParameter();

                // Providers that return null are skipped, so the list can be shorter than the
                // number of providers, or empty.
                if (parameter != null)
                {
                    pageParameters.Add(parameter);
                }
            }

            return pageParameters;
        }

        /// <summary>
        /// Gets the facet common creation parameters
        /// </summary>
        /// <returns>The paramters</returns>
        public FacetCommonParameter GetCommonParameters()
        {
            // Both pages are found by type in all Pages, whether or not they are visible.
            var mainPage = Pages.FirstOrDefault(x => x is TemplateWizardMainPageViewModel) as TemplateWizardMainPageViewModel;
            CompositionSummaryPageViewModel compositionsummPage = Pages.FirstOrDefault(x => x is CompositionSummaryPageViewModel) as CompositionSummaryPageViewModel;

            return new FacetCommonParameter()
            {
                Folder = mainPage.TargetFolder,
                TemplateIdentifier = mainPage.TemplateIdentifier,
                TemplateVersion = new Version(mainPage.TemplateVersion),
                UsabilityState = compositionsummPage.SelectedState,
                ChangeDescription = mainPage.ChangeDescription
            };
        }

        #region Private Method
        /// <summary>
        /// Sends the creation command asynchronously and registers success, fault and completion
        /// callbacks on the returned invocation.
        /// </summary>
        private void CreateTemplate()
        {
            this.LoadingIndicatorInformation = Strings.CreatingTemplate; 
            // The busy indicator stays on until the completion callback clears it.
            IsBusy = true;

            List<FacetCreationParameter> creationParameters = GetFacetCreationParameters();
            FacetCommonParameter commonParams = GetCommonParameters();
            // The include-document flag, optional templates and descriptions are read from the
            // current page cast to the summary page, because creation starts from the last visible
            // page.
            CompositionSummaryPageViewModel summaryPageViewModel = CurrentPage as CompositionSummaryPageViewModel;
            commonParams.IncludeDocument = summaryPageViewModel.IncludeDocumentTemplate;
            commonParams.OptionalTemplates = summaryPageViewModel.GetOptionalTemplates();
            commonParams.TemplateDescriptions = summaryPageViewModel.GetTemplateDescriptions();
            var mainPage = Pages.FirstOrDefault(x => x is TemplateWizardMainPageViewModel) as TemplateWizardMainPageViewModel;
            // The target folder's view frame lock is released before creation and set again in the
            // completion callback if creation did not succeed.
            if (null != mainPage)
            {
                Owner?.DomainObjectService.ExecuteCommand(new ReleaseViewFrameLock()
                {
                    Target = mainPage.TargetFolder
                });
            }


            CommandInvocation createTemplateCommand = Owner.DomainObjectService.ExecuteCommand(new CreateTemplateFromWizard()
            {
                 CommonParameter = commonParams,
                 Parameters = creationParameters
            });

            // On success the wizard closes first. If the returned reference is non-null,
            // navigation then opens a new explorer when the target folder has no frame, or selects
            // that frame and navigates within it.
            createTemplateCommand.ProceedWith((result) =>
            {
                if (result.IsSuccess)
                {
                    this.Owner.Close();
            
                    Reference templateRef = (result as ResultObject<Templatization.Reference>).Result;
                    if (templateRef != null)
                    {
                        if (this.TargetFolder.Frame == null)
                        {
                            TemplatizationContext.InitializeExplorer(this.Owner.RootWorkspace, this.TargetFolder.Model, templateRef);
                        }
                        else
                        {
                            TemplatizationContext context = new TemplatizationContext(this.TargetFolder.Frame);
        
                            this.TargetFolder.Frame.IsSelected = true;
        
                            context.Navigate(templateRef);
                        }
                    }
                }
            });

            // A fault is shown in an error box, and the wizard returns to the first visible page
            // with index 0 so that the user can go through the pages again.
            createTemplateCommand.HandleFaults((fault) =>
            {
                if (fault != null)
                {
                    ClientContext.Instance.Host.MessageService.ShowMessageBlockingAll(Owner, fault.Fault.Message,
                       "Template Creation Wizard", Owner.IconResourceKey, MessageBoxButton.OK, MessageBoxImage.Error,
                       MessageBoxResult.OK);
                }

                CurrentPage = VisiblePages.First();
                CurrentPageIndex = 0;
            });

            // mainPage is captured from the enclosing method. The lock is set again when the
            // result reports failure or carries a fault, and nothing is done when there is no
            // result.
            createTemplateCommand.OnInvocationCompleted(() =>
            {
                IsBusy = false;

                if (createTemplateCommand.Result != null)
                {
                    if (!createTemplateCommand.Result.IsSuccess || createTemplateCommand.Result.Fault != null)
                    {
                        Owner?.DomainObjectService.ExecuteCommand(new SetViewFrameLock()
                        {
                            Target = mainPage.TargetFolder,
                            Purpose = "Template Creation Wizard"
                        });
                    }
                }
            });
        }
        #endregion

        #endregion
        #region Protected / Private Properties
        [RaisePropertyChanged]
        public ObservableCollection<TemplateWizardPageBaseViewModel> Pages
        {
            get { return pages; }
            set
            {
                if (pages != value)
                {
                    pages = value;
                    RaiseViewModelPropertyChanged("Pages");
                }
            }
        }

        /// <summary>
        /// A page is visible when its tab is displayed, or when it is a sub-page with a hidden tab
        /// whose parent's tab is displayed. The filter is re-evaluated on every access, so index
        /// arithmetic always sees the current selection.
        /// </summary>
        private IEnumerable<TemplateWizardPageBaseViewModel> VisiblePages
        {
            get
            {
                return Pages.Where(page => page.CanDisplayTab || (page.IsSubPage && page.ParentPage.CanDisplayTab && page.IsTabHidden));
            }
        }

        /// <summary>
        /// Must be set before LoadDataContext, which reads its Model. Its Frame decides how
        /// navigation happens after creation.
        /// </summary>
        public GraphGroup TargetFolder
        {
            get;
            set;
        }
        #endregion

        #region Constructor

        public TemplateWizardViewModel()
        {
            TitleBarText = "Template Creation Wizard";
        }



        /// <summary>
        /// LoadDataContext calls this last, so the close handler is attached only after the pages
        /// exist; CleanUpmanagedResources detaches it.
        /// </summary>
        protected override void LoadDataContextFinished()
        {
            base.LoadDataContextFinished();
            Owner.Closing += OnWizardClosing;
        }

        /// <summary>
        /// Asks before the wizard closes. The dialog defaults to No, and No cancels the close so
        /// the wizard stays open.
        /// </summary>
        private void OnWizardClosing(object sender, CancellableEventArgs e)
        {

            if (ClientContext.Instance.Host.MessageService.ShowMessageBlockingAll(Owner, 
                Strings.CancelWizardConfirmation , Strings.CancelTemplateWizard , "Library",
                MessageBoxButton.YesNo , MessageBoxImage.Question , MessageBoxResult.No , null ) == MessageBoxResult.Yes)
            {
                TemplateWizardMainPageViewModel mainValidationPage = Pages.FirstOrDefault(x => x is TemplateWizardMainPageViewModel) as TemplateWizardMainPageViewModel;

                // The lock is released and the cancel command sent only when the main page has
                // recorded both a non-blank identifier and a non-blank version.
                if((!string.IsNullOrWhiteSpace(mainValidationPage.lastValidIdentifier)) && (!string.IsNullOrWhiteSpace(mainValidationPage.lastValidVersion)))
                {
                    Owner?.DomainObjectService.ExecuteCommand(new ReleaseViewFrameLock()
                    {
                        Target = mainValidationPage.TargetFolder
                    });

                    Owner.DomainObjectService.ExecuteCommand(new CancelTemplateWizard());
                }
            }
            else
            {
                e.Cancel = true;
            }
        }
        #endregion

        #region Overriden Method
        /// <summary>
        /// Builds the pages in order: main page, extension pages with their sub-pages, then the
        /// summary page. It then selects the first page, hooks the button events, chains the
        /// previous-page links and finishes loading.
        /// </summary>
        public override void LoadDataContext()
        {
            Context = new TemplatizationContext(Owner);

            Pages = new ObservableCollection<TemplateWizardPageBaseViewModel>();

            TemplateWizardMainPageViewModel mainValidationPage = new TemplateWizardMainPageViewModel(Owner, TargetFolder.Model);
            // The main page forbids moving back, since it is always the starting page.
            mainValidationPage.EnablePrev = false;
            Pages.SortedAdd(mainValidationPage);

            TemplateWizardPageBaseViewModel previousPage = null;

            // Create Tabs for each available extension that provide a view model.
            // ViewModels are created with null as a Model reference.
            foreach (IViewModelFactoryExtensionProvider provider in ExtensionManager.GetExtensions().OfType<IViewModelFactoryExtensionProvider>())
            {
                // Extensions whose view model is not a wizard page are skipped.
                TemplateWizardPageBaseViewModel viewModel = provider.ViewModelFactoryExtension.CreateViewModel(null, Owner, null, null) as TemplateWizardPageBaseViewModel;

                if (viewModel != null)
                {
                    // The facet item is built from the main page's identifier, version and
                    // location as they are at load time.
                    viewModel.CreateFacetItemViewModel(mainValidationPage.TemplateIdentifier, mainValidationPage.TemplateVersion, mainValidationPage.TemplateLocation);
                    Pages.SortedAdd(viewModel);

                    foreach (TemplateWizardPageBaseViewModel subpageViewModel in viewModel.SubPages)
                    {
                        Pages.SortedAdd(subpageViewModel);
                    }

                    // Every page with a facet item reports selection changes here, but its facet
                    // appears on the main page only if its tab is displayed at load time.
                    if (viewModel.FacetItemViewModel != null)
                    {
                        viewModel.FacetItemViewModel.FacetSelectionChanged += this.OnFacetSelectionChanged;

                        if (viewModel.CanDisplayTab)
                        {
                            mainValidationPage.FacetViewModels.SortedAdd(viewModel.FacetItemViewModel);
                        }
                    }
                }
            }

            CompositionSummaryPageViewModel compositionSummaryViewModel = new CompositionSummaryPageViewModel(Owner, mainValidationPage);
            // The summary page gets the main page in its constructor and this wizard as its
            // Parent.
            compositionSummaryViewModel.Parent = this;
            Pages.SortedAdd(compositionSummaryViewModel);

            // Select the first page to render.
            CurrentPage = Pages[0];
            // Moving the index from -1 to 0 computes IsOnLastPage and sets both Previous flags to
            // false.
            CurrentPageIndex = 0;

            IsBusy = false;

            // The handlers are attached after the first page is chosen, so the initial Next state
            // comes only from the CurrentPage setter.
            Pages.ForEach(p => p.NextbuttonEnabled += OnPageNextEnabled);
            Pages.ForEach(p => p.PrevbuttonEnabled += OnPagePrevEnabled);

            // Each page is linked to the page before it in Pages order, hidden ones included; the
            // first page gets null.
            foreach (TemplateWizardPageBaseViewModel page in Pages)
            {
                page.PreviousPageViewModel = previousPage;
                previousPage = page;
            }

            this.LoadDataContextFinished();
        }

        /// <summary>
        /// Turns an extension page's tab on or off when its facet is selected or deselected, then
        /// recomputes the Next button.
        /// </summary>
        private void OnFacetSelectionChanged(object sender, bool isSelected)
        {
            TemplateWizardFacetItemViewModel facetItem = (sender as TemplateWizardFacetItemViewModel);
            TemplateWizardPageBaseViewModel viewModel = facetItem?.ParentPage;

            if (viewModel != null)
            {
                viewModel.CanDisplayTab = isSelected;

                foreach (TemplateWizardPageBaseViewModel subpageViewModel in viewModel.SubPages)
                {
                    // A sub-page gets its own tab only when the facet is selected and the
                    // sub-page's tab is not hidden. Hidden-tab sub-pages become visible through
                    // their parent instead.
                    subpageViewModel.CanDisplayTab = !subpageViewModel.IsTabHidden & isSelected;
                }

                // Next needs the current page to be free of errors and the main page's identifier
                // to be non-blank. With only the main and summary pages visible (2 pages), it
                // stays disabled.
                bool hasErrorsAndIdentSelcted = this.CurrentPage.HasErrors || string.IsNullOrWhiteSpace((this.CurrentPage as TemplateWizardMainPageViewModel).TemplateIdentifier);
                EnableNextButton = !hasErrorsAndIdentSelcted && VisiblePages.Count() > 2; //If there is only a single tab with definitions, don't enable the next button

                // With two or fewer visible pages, the tooltip explains why Next is disabled;
                // otherwise the tooltip is hidden.
                if (VisiblePages.Count() <= 2)
                {
                    NextButtonTooltip = "No facets selected to configure";
                    ShowNextButtonToolTip = true;
                }
                else
                {
                    ShowNextButtonToolTip = false;
                }
            }
        }

        /// <summary>
        /// Only the current page's events change the Next button; events from other pages are
        /// ignored until those pages become current.
        /// </summary>
        private void OnPageNextEnabled(object sender, EventArgs e)
        {
            TemplateWizardPageBaseViewModel page = (sender as TemplateWizardPageBaseViewModel);
            if (page != null)
            {
                if (CurrentPage == page)
                {
                    EnableNextButton = page.EnableNext;
                }
            }
        }

        /// <summary>
        /// As with Next, only the current page's EnablePrev is applied.
        /// </summary>
        private void OnPagePrevEnabled(object sender, EventArgs e)
        {
            TemplateWizardPageBaseViewModel page = (sender as TemplateWizardPageBaseViewModel);
            if (page != null)
            {
                if (CurrentPage == page)
                {
                    EnablePreviousButton = page.EnablePrev;
                }
            }
        }


        /// <summary>
        /// Notifications are ignored by this wizard.
        /// </summary>
        protected override void OnNotification(NotificationItemBase message)
        {
            
        }

        /// <summary>
        /// Detaches the handlers attached in LoadDataContext and LoadDataContextFinished before the
        /// base cleanup runs.
        /// </summary>
        protected override void CleanUpmanagedResources()
        {
            Pages.ForEach(p => p.NextbuttonEnabled -= OnPageNextEnabled);
            Pages.ForEach(p => p.PrevbuttonEnabled -= OnPagePrevEnabled);
            Owner.Closing -= OnWizardClosing;
            base.CleanUpmanagedResources();
            TemplatizationContext.Explorer.WizardFrameId = Guid.Empty;
        }

        /// <summary>
        /// Created from Owner at the start of LoadDataContext.
        /// </summary>
        public TemplatizationContext Context { get; private set; }

        private bool isOnLastPage;
        private bool showNextButtonToolTip;

        private string nextButtonTooltip;
        private bool showPreviousButton;
        private ObservableCollection<TemplateWizardPageBaseViewModel> pages;

        #endregion
    }
}
