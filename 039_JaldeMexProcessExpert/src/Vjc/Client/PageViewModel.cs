/*
 * Provides the explorer tree node for a Page and opens its editor wrap. InitializeWrap builds a
 * PageEditViewModel through WrapContainerViewModel.Create and attaches save, save-failure,
 * before-terminate and terminate callbacks to the same WrapParameters. The editor is held in
 * ContainerRefineViewModel, and its EntityModelPropertyChanged event drives title updates. On
 * termination, DoCleanup unsubscribes, disposes and clears the editor. Save outcomes are only
 * reported through OnInnerCommandCompleted when the result is a GenerationResult that failed or
 * carries validation results.
 */
namespace JaldeMex.ProcessExpert.Vjc.Client
{
    using System.Linq;
    using System.Globalization;
    using JaldeMex.ProcessExpert.Client;
    using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
    using JaldeMex.ProcessExpert.Project;
    using JaldeMex.ProcessExpert.Project.Commands;
    using JaldeMex.ProcessExpert.ProjectWorkArea.ExplorerSelection;
    using ClientEssentials.UIFramework.Explorer.ViewModels;
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
    using JaldeMex.ProcessExpert.ProjectWorkArea.Explorer;
    using Resources;
    using JaldeMex.ProcessExpert.Vjc.Client.PageEdit;
    using JaldeMex.ProcessExpert.Vjc.Project;

    public class PageViewModel : ExplorerContainerViewModelBase
    {
        private readonly Page page;

        public PageViewModel(Page model, ProjectTreeItemViewModel parent, IViewFrame viewFrame)
              : base(model, parent, viewFrame)
        {
            this.page = model;
            IconBrushKey = "BR_SE_Honeysuckle_orange";
            IconResourceKey = "Vjc_Pages";
        }

        /// <summary>
        /// The parent is cast directly rather than with "as", so this node must sit under an
        /// InnerContentContainerTreeItemViewModel. The flag is raised before anything else is
        /// prepared.
        /// </summary>
        public override Result InitializeWrap(WrapParameters wrapParameters)
        {
            ((InnerContentContainerTreeItemViewModel)ParentViewModel).IsWrapEditorOpenInProgress = true;
            // This result is what the method returns; nothing assigned to wrapParameters
            // afterwards changes it.
            var result = InitializeWrapParameters(wrapParameters);

            wrapParameters.HelpKey = "PE.EditPageVMEditor";
            wrapParameters.OnTerminate = DoCleanup;
            // HelpKey and OnTerminate are assigned before the editor is created, while the save
            // and before-terminate handlers are assigned after it.
            ContainerRefineViewModel = WrapContainerViewModel.Create<PageEditViewModel>(ParentViewModel as InnerContentContainerTreeItemViewModel,
                    wrapParameters,
                    this);
            wrapParameters.OnSaveSuccess = OnSaveComplete;
            wrapParameters.OnSaveFailure = this.OnSaveFailure;
            wrapParameters.BeforeTerminate = () => this.OnBeforeTerminateWrap();

            // The null check means the title subscription is only made when an editor was actually
            // created.
            if (ContainerRefineViewModel != null)
            {
                ContainerRefineViewModel.EntityModelPropertyChanged += UpdateTitleBarText;
            }

            return result;
        }

        /// <summary>
        /// Results that are not a GenerationResult are ignored, and so is a clean success. For
        /// example, IsSuccess true with two validation results is still reported under the
        /// SaveRefinement action name, but IsSuccess true with zero results reports nothing.
        /// </summary>
        private void OnSaveComplete(Result result)
        {
            var savedresult = result as GenerationResult;
           
            if (savedresult != null)
            {
                var validationResults = savedresult.ValidationResults; 
                if (!result.IsSuccess || validationResults.Count > 0)
                {
                    ActionName = VjcTextResources.SaveRefinement;
                    OnInnerCommandCompleted(result);
                }
            }
        }

        /// <summary>
        /// Unlike OnSaveComplete, validation results play no part here: only a GenerationResult
        /// whose IsSuccess is false is reported.
        /// </summary>
        private void OnSaveFailure(Result result)
        {
            var savedresult = result as GenerationResult;
            if (savedresult != null)
            {
                if (!savedresult.IsSuccess)
                {
                    ActionName = VjcTextResources.SaveRefinement;
                    OnInnerCommandCompleted(result);
                }
            }
        }

        public override string DisplayTypeName
        {
            get
            {
                return VjcTextResources.Page;
            }
        }

        protected override void OnInnerCommandCompleted(Result commandResult)
        {
            base.OnInnerCommandCompleted(commandResult);
        }

        /// <summary>
        /// Builds a string such as "&lt;entity&gt; : &lt;Project text&gt; 'P1.Page1' Edit", using
        /// the current UI culture. It reads ContainerRefineViewModel, so it expects the editor to
        /// exist when called.
        /// </summary>
        protected override string ConstructDomainIdentifier()
        {
            string ddIdentifier = string.Format(
                CultureInfo.CurrentUICulture,
                "{0} : {1} '{2}.{3}' {4}",
                ContainerRefineViewModel.EntityIdentifier,
                ProjectWorkArea.Resources.ProjectTextResources.Project,
                Project.Identifier,
                ((Container)Model).Identifier,
                "Edit");

            return ddIdentifier;
        }

        /// <summary>
        /// Gets the <see cref="HelpContext"/> of the specified item.
        /// </summary>
        /// <param name="item">The contextual help item to retrieve the help context from.</param>
        /// <param name="invokeContext">The context from which help is invoked</param>
        /// <returns>The retrieved <see cref="HelpContext"/> for the specified item if successful,
        /// <c>null</c> otherwise.
        /// </returns>

        public override HelpContext GetHelpContext(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            // The help key is fixed and does not depend on the item or the invoke context.
            return new HelpContext("PE.PageContainerView", false, "");
        }

        /// <summary>
        /// Runs as the wrap's OnTerminate callback. The handler is removed before Dispose, and the
        /// field is then cleared so later code sees no editor.
        /// </summary>
        private void DoCleanup()
        {
            // this is required to avoid memory leak in VJC
            ContainerRefineViewModel.EntityModelPropertyChanged -= UpdateTitleBarText;
            ContainerRefineViewModel.Dispose();
            ContainerRefineViewModel = null;
        }
    
        /// <summary>
        /// Before the page editor's wrap terminates, its frame and the explorer node's inner workspace are released as for any wrap.
        /// </summary>
        private void OnBeforeTerminateWrap()
        {
            WrapContainerViewModel.OnBeforeTerminate(ParentViewModel as InnerContentContainerTreeItemViewModel, ContainerRefineViewModel.Owner, ContainerRefineViewModel);
        }
    }
}
