/*
 * Builds and orders the container list of the Vjc assignment viewer and sends the chosen
 * containers for assignment. FillContainerList wraps each ContainerInformation in a
 * VjcAssignmentViewerContainerViewModel and appends the rows to ContainersList on the dispatcher
 * thread, grouped by state. It then checks the select-all box when the list has entries and runs
 * the base fill. ExecuteAssignment marks the pane busy, issues an
 * AssignBasedOnContainerNamePreference command for the project and clears the busy flags when the
 * command completes.
 */
namespace JaldeMex.ProcessExpert.Vjc.Client.AssignmentEditor
{
   using ClientEssentials.UIFramework;
   using Project;
   using Project.Commands;
   using JaldeMex.ProcessExpert.Project.Commands.Feedbacks;
   using Project.Queries;
   using Resources;
   using FoundationEssentials.DataContracts;
   using ProjectWorkArea.AssignmentEditor;
   using ProjectWorkArea.AssignmentViewer.ViewModels;
   using ProjectWorkArea.Explorer;
   using JaldeMex.ProcessExpert.Project;
   using System.Collections.Generic;
   using System.Collections.ObjectModel;
   using System.Linq;
   using System.Windows;

   public class VjcAssignmentViewerViewModel : AssignmentViewerViewModel
   {
      public List<ContainerInformation> containers { get; set; }

      public ContainersPaneViewModel containersPaneViewModel { get; set; }

      /// <summary>
      /// Project is set from model with an as-cast, so a model that is not a VjcProject leaves
      /// Project null.
      /// </summary>
      public VjcAssignmentViewerViewModel(object model, IViewFrame frame, ContainersPaneViewModel containersPaneViewModel, List<ContainerInformation> containers)
         : base(model, frame, containersPaneViewModel, containers)
      {
         this.containers = containers;
         Project = model as VjcProject;
         this.containersPaneViewModel = containersPaneViewModel;
      }


      public VjcProject Project { get; set; }

      protected override string GetOkButtonErrorToolTip()
      {
         return VjcTextResources.ContainersInvalidDisabledOKTooltip;
      }

      public override void FillContainerList()
      {
         ObservableCollection<AssignmentViewerContainerViewModel> duplicateList = new ObservableCollection<AssignmentViewerContainerViewModel>();

         foreach (var container in containers)
         {
            VjcAssignmentViewerContainerViewModel tempContainerViewModel = new VjcAssignmentViewerContainerViewModel(containersPaneViewModel.Frame, container, containersPaneViewModel);
            tempContainerViewModel.ParentViewModel = this;
            duplicateList.Add(tempContainerViewModel);
         }

         if (duplicateList.Count > 0)
         {
            // The rows are appended in three passes so the list reads: new containers in error
            // mode, then new containers without errors, then duplicates. Containers in any other
            // state are not added here. Example: Duplicate A, New-ok B and New-error C are
            // appended as C, B, A. Invoke waits until the additions are done, so the count check
            // below sees them.
            Application.Current.Dispatcher.Invoke((() =>
            {
               foreach (var item in duplicateList)
               {
                  if (item.ContainerState == JaldeMex.ProcessExpert.Project.ContainerState.New && item.IsInErrorMode && !ContainersList.Contains(item))
                     ContainersList.Add(item);
               }
               foreach (var item in duplicateList)
               {
                  if (item.ContainerState == JaldeMex.ProcessExpert.Project.ContainerState.New && !item.IsInErrorMode && !ContainersList.Contains(item))
                     ContainersList.Add(item);
               }
               foreach (var item in duplicateList)
               {
                  if (item.ContainerState == JaldeMex.ProcessExpert.Project.ContainerState.Duplicate && !ContainersList.Contains(item))
                     ContainersList.Add(item);
               }
               foreach (var item in ContainersList.Except(duplicateList))
               {
                  if (!ContainersList.Contains(item))
                     ContainersList.Add(item);
               }
            }));

         }

         // Select-all is checked whenever the list is non-empty, including entries that were there
         // before this call. The change is raised by name so that bound controls update.
         if (ContainersList.Count > 0)
         {
            SelectAllCheckBoxChecked = true;
            RaiseViewModelPropertyChanged("SelectAllCheckBoxChecked");
         }

         base.FillContainerList();
      }


      public override void ExecuteAssignment(List<ContainerInformation> containerInformations)
      {
         containersPaneViewModel.IsBusy = true;
         // SelectedContainerInformation is a new list filled from the argument, so later changes
         // to the caller's list do not reach the command.
         var command = new AssignBasedOnContainerNamePreference { Target = Project, ContainerSelectionInformation = new ContainerSelectionInformation { SelectedContainerInformation = new List<ContainerInformation>() } };
         command.ContainerSelectionInformation.SelectedContainerInformation.AddRange(containerInformations);
         Frame.DomainObjectService.ExecuteCommand(command).PostInvocationCompleteHandleBusyStatus(() =>
         {
            containersPaneViewModel.IsBusy = false;
            containersPaneViewModel.SelectedContainer.IsBusy = false;
         }, true);
      }
   }
}
