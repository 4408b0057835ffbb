/*
 * Gives a container row in the Vjc assignment viewer its own icon and a server-side identifier
 * check. The constructor passes everything to the base and sets the icon and brush resource keys.
 * ValidateContainerIdentifier sends the row's Identifier, the pane's project and the selected path
 * as a GetValidatedIdentifier query, shows the returned error message on the row and returns the
 * validity flag.
 */
namespace JaldeMex.ProcessExpert.Vjc.Client.AssignmentEditor
{
   using ClientEssentials.UIFramework;
   using Project;
   using Project.Queries;
   using FoundationEssentials.DataContracts;
   using ProjectWorkArea.AssignmentEditor;
   using ProjectWorkArea.AssignmentViewer.ViewModels;
   using JaldeMex.ProcessExpert.Project;

   public class VjcAssignmentViewerContainerViewModel : AssignmentViewerContainerViewModel
   {
      public VjcAssignmentViewerContainerViewModel(IViewFrame frame, ContainerInformation containerInformation, ContainersPaneViewModel containersPaneViewModel)
         : base(frame, containerInformation, containersPaneViewModel)
      {
         this.IconResourceKey = "Vjc_Tags";
         this.IconBrushKey = "BR_SE_Honeysuckle_orange";
      }

      public override bool ValidateContainerIdentifier()
      {
         IDomainObjectService objService = Frame.DomainObjectService;
         GetValidatedIdentifier validateQuery = new GetValidatedIdentifier();
         validateQuery.Target = this.Identifier;
         // The cast requires the pane's project to be a VjcProject; any other project type throws
         // InvalidCastException.
         validateQuery.VjcProject = (VjcProject)this.ContainersPaneViewModel.Project;
         validateQuery.SelectedPath = this.SelectedPathType;

         ValidatedIdentifierInformation result = ((ResultObject<ValidatedIdentifierInformation>)(objService.ExecuteQuery(validateQuery).Result)).Result;
         this.ShowIdentifierValidationError(result.IsValid, result.ErrorMessage);
         return result.IsValid;
      }
   }
}
