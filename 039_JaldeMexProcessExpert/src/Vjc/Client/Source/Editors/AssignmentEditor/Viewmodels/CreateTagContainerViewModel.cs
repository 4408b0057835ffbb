/*
 * Backs the dialog that creates a tag container in a VjcProject. It validates the typed name on
 * each change and turns creation on or off to match. A null or empty name fails with a fixed
 * message. Any other name is sent to the ValidateContainerName command, whose returned string is
 * treated as the error text. It also answers contextual-help requests with one fixed help context.
 */
using System.Linq.Expressions;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Queries;
using JaldeMex.ProcessExpert.ProjectWorkArea.AssignmentEditor;
using JaldeMex.ProcessExpert.ProjectWorkArea.Resources;

namespace JaldeMex.ProcessExpert.Vjc.Client.Source.Editors.AssignmentEditor.Viewmodels
{
    using Project;
    using Vjc.Project.Commands;
    using Vjc.Project.Queries;

    public class CreateTagContainerViewModel : CreateContainerViewModel, IContextualHelpProvider
    {
        private readonly VjcProject vjcProject;
        private readonly IViewFrame frame;
        private string containerName;

        public string ContainerName
        {
            get
            {
                return this.containerName;
            }

            set
            {
                // Setting the same value again skips validation and the change notification.
                if (value != this.containerName)
                {

                    // Null and empty are treated alike, and neither is sent to the domain service.
                    if (string.IsNullOrEmpty(value))
                    {
                        this.CanExecuteCreateContainer = false;
                        var objectCreateresult = new Result { IsSuccess = false, ReasonForFailure = ProjectTextResources.NameCannotEmpty };
                        ValidateObject(objectCreateresult, "ContainerName");
                    }
                    else
                    {
                        var checkContainerNameCmd = new ValidateContainerName { Target = this.vjcProject, ContainerName = value };
                        // The command's result is read as a string message; null or empty means
                        // the name was accepted.
                        var systemMessageResult = (this.frame.DomainObjectService.ExecuteCommand(checkContainerNameCmd).Result as ResultObject<string>).Result;
                        if(!string.IsNullOrEmpty(systemMessageResult))
                        {
                            this.CanExecuteCreateContainer = false;
                            var objectCreateresult = new Result { IsSuccess = false, ReasonForFailure = systemMessageResult };
                            ValidateObject(objectCreateresult, "ContainerName");
                        }
                        else
                        {
                            this.CanExecuteCreateContainer = true;
                            this.RemoveValidationErrors("ContainerName");
                        }
                    }

                    // The value is stored and announced even when invalid, so the field keeps what
                    // the user typed next to its error.
                    this.containerName = value;
                    this.RaiseViewModelPropertyChanged(() => ContainerName);
                }
            }
        }

        public CreateTagContainerViewModel(VjcProject vjcProject, IViewFrame frame)
            : base(vjcProject, frame)
        {
            this.frame = frame;
            this.vjcProject = vjcProject;
        }

        /// <summary>
        /// Accepts every help request, whatever the item or invocation context.
        /// </summary>
        public bool CanHandle(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            return true;
        }

        public HelpContext GetHelpContext(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            return new HelpContext("AE.VjcAssignmentViewerCommands", false, "");
        }
    }
}
