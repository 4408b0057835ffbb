/*
 * Supplies the frame that lists the projects included in a VJC project, and gives it a fixed
 * contextual help topic. LoadDataContext asks the view model factory for a file management dialog
 * view model for the stored project. It then raises a change notification so bindings pick up the
 * new dialog. The project and owner given to the constructor are held for that later call.
 */
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.FileManagement.Services;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.FileManagement.ViewModels;
using JaldeMex.ProcessExpert.ProjectWorkArea.Interfaces;
using JaldeMex.ProcessExpert.Utilities.MVVM;
using Vjc = JaldeMex.ProcessExpert.Vjc;
using JaldeMex.ProcessExpert.Vjc.Project;
using JaldeMex.ProcessExpert.Vjc.Client.Resources;
namespace JaldeMex.ProcessExpert.Vjc.Client
{
    public class IncludeContentFrameViewModel : FileManagementFrameViewModel<IContentViewModel>, IContextualHelpProvider
    {
        private readonly Vjc.Project.VjcProject supervisionProject;
        private readonly IViewModel owner;

        public IncludeContentFrameViewModel(VjcProject model, IViewModel ownerViewModel)
        {
            this.supervisionProject = model;
            this.owner = ownerViewModel;
        }

        public override void LoadDataContext()
        {
            // Owner here is the inherited property, while the owner given to the constructor goes
            // in through the extra construction state, and the factory result is cast, so a
            // different type throws InvalidCastException.
            this.FileManagementDialogViewModel = (FileManagementDialogViewModel<IContentViewModel>)this.ViewModelFactory.CreateViewModel(this.supervisionProject, Owner, VjcTextResources.IncludeProjects,
                new ViewModelExtraConstructionStateInfo() { Owner = this.owner });

            this.RaiseViewModelPropertyChanged(() => this.FileManagementDialogViewModel);
        }

        public bool CanHandle(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            // Every help request is accepted, whatever the item or invoke context.
            return true;
        }

        public HelpContext GetHelpContext(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            return new HelpContext("PE.SupervisionEntityProperties");
        }
    }
}
