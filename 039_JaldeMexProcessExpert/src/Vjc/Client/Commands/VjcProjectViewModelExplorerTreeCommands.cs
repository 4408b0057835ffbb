/*
 * Defines the context-menu commands for the project explorer and the assignment editor.
 * GenerateContainer picks its inner domain command from the number of selected targets: one
 * container or many. Each Create…Wrapper reuses CreateExplorerItem with a specific create command
 * and sets its own display text. The board, cluster and supervision wrappers stop there. The
 * IoDevice, port and service wrappers first run the base creation and then open the matching frame
 * on their target view model. CreateSupervisionWrapper also limits where it applies, and it ties
 * its menu visibility to that check.
 */
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.Project.Commands;
using TextResources = JaldeMex.ProcessExpert.Vjc.Client.Resources.VjcTextResources;
using Explorer = JaldeMex.ProcessExpert.ProjectWorkArea.Explorer;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.CommonResources.Resources;
using JaldeMex.ProcessExpert.Vjc.Client.AssignmentEditor;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Explorer.Commands;
using JaldeMex.ProcessExpert.Vjc.Project.Commands;
using JaldeMex.ProcessExpert.ProjectWorkArea.Explorer;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using System.Linq;

namespace JaldeMex.ProcessExpert.Vjc.Client.Commands
{
   /// <summary>
   /// Context menu command for generating single/multi container.
   /// </summary>
   [CommandBinding(typeof(AssignmentEditor.EventsViewModel), CommandTriggers.KeyGesture, CommandInvokingEnvironments.AssignmentViewer, "AssignmentEditor", requireWrite: false, DisplayCategory = 1, DisplayOrder = 3, SharedBehaviorGroup = "Generate")]
   [CommandBinding(typeof(AssignmentEditor.PageContainerViewModel), CommandTriggers.KeyGesture, CommandInvokingEnvironments.AssignmentViewer, "AssignmentEditor", requireWrite: false, DisplayCategory = 1, DisplayOrder = 3, SharedBehaviorGroup = "Generate")]
   [CommandBinding(typeof(AssignmentEditor.TagContainerViewModel), CommandTriggers.KeyGesture, CommandInvokingEnvironments.AssignmentViewer, "AssignmentEditor", requireWrite: false, DisplayCategory = 1, DisplayOrder = 3, SharedBehaviorGroup = "Generate")]
   [CommandBinding(typeof(TagContainerViewModel), CommandTriggers.KeyGesture, CommandInvokingEnvironments.ExplorerContextMenu, "ProjectExplorer", requireWrite: false, DisplayCategory = 1, DisplayOrder = 3)]
   [CommandBinding(typeof(EventsViewModel), CommandTriggers.KeyGesture, CommandInvokingEnvironments.ExplorerContextMenu, "ProjectExplorer", requireWrite: false, DisplayCategory = 1, DisplayOrder = 3)]
   [CommandBinding(typeof(PageViewModel), CommandTriggers.KeyGesture, CommandInvokingEnvironments.ExplorerContextMenu, "ProjectExplorer", requireWrite: false, DisplayCategory = 1, DisplayOrder = 3)]
   public class GenerateContainer : Explorer.Commands.Generate
   {
      /// <summary>
      /// Target's Model is cast to Container, so each bound view model must wrap a Container.
      /// ProjectKey and ContainerKey come from this Target in both branches below.
      /// </summary>
      public override void Initialize()
      {
         base.DisplayName = JaldeMex.ProcessExpert.ProjectWorkArea.Resources.ProjectTextResources.Generate;

         var target = (JaldeMex.ProcessExpert.Project.Container)((JaldeMex.ProcessExpert.ClientEssentials.UIFramework.IViewModel)Target).Model;

         // With more than one selected target, the models of all of them go to
         // GenerateMultiContainers. For example, three selected pages give a list of three models,
         // while the key properties still name only Target.
         if (this.AllTargets.Count > 1)
         {
            var toTargets = (AllTargets).Select(target1 => ((JaldeMex.ProcessExpert.ClientEssentials.UIFramework.IViewModel)target1).Model).ToList();
            var command = new GenerateMultiContainers()
            {
               ProjectKey = target.ParentProject.Key,
               ContainerKey = target.Key
            };
            command.AllTargets = toTargets;
            InnerCommand = command;
         }
         else
         {
            // A single selection uses the plain domain GenerateContainer command, built from the
            // same two keys.
            InnerCommand = new JaldeMex.ProcessExpert.Project.Commands.GenerateContainer()
            {
               ProjectKey = target.ParentProject.Key,
               ContainerKey = target.Key
            };
         }
      }
   }

   /// <summary>
   /// A command to create a board.
   /// </summary>
   [CommandBinding(typeof(BoardsViewModel), CommandTriggers.KeyGesture, CommandInvokingEnvironments.ExplorerContextMenu, "ProjectExplorer", requireWrite: false)]
   public class CreateBoardWrapper : CreateExplorerItem<JaldeMex.ProcessExpert.Vjc.Project.Commands.CreateBoard>
   {
      /// <summary>
      /// DisplayName is set after base.Initialize, so this text is the one that remains, whatever
      /// the base assigns.
      /// </summary>
      public override void Initialize()
      {
         base.Initialize();
         base.DisplayName = TextResources.ActionCreateBoard;
      }

   }

   /// <summary>
   /// A command to create an Io device.
   /// </summary>
   [CommandBinding(typeof(IoDevicesViewModel), CommandTriggers.KeyGesture, CommandInvokingEnvironments.ExplorerContextMenu, "ProjectExplorer", requireWrite: false)]
   public class CreateIoDeviceWrapper : CreateExplorerItem<JaldeMex.ProcessExpert.Vjc.Project.Commands.CreateIoDevice>
   {
      public override void Initialize()
      {
         base.Initialize();
         base.DisplayName = TextResources.ActionCreateIoDevice;
      }

      /// <summary>
      /// The IoDevices frame is opened after the base creation and regardless of result.IsSuccess.
      /// The as-cast relies on the binding, which limits Target to IoDevicesViewModel.
      /// </summary>
      public override Result Execute()
      {
         Result result = base.Execute();

         IoDevicesViewModel device = (this.Target as IoDevicesViewModel);

         device.OpenIoDevicesFrame();

         return result;
      }

   }

   /// <summary>
   /// A command to create a port.
   /// </summary>
   [CommandBinding(typeof(BoardViewModel), CommandTriggers.KeyGesture, CommandInvokingEnvironments.ExplorerContextMenu, "ProjectExplorer", requireWrite: false)]
   public class CreatePortWrapper : CreateExplorerItem<JaldeMex.ProcessExpert.Vjc.Project.Commands.CreatePort>
   {
      public override void Initialize()
      {
         base.Initialize();
         base.DisplayName = TextResources.ActionCreatePort;
      }

      /// <summary>
      /// This follows the same pattern as the IoDevice wrapper, but opens the ports frame of the
      /// BoardViewModel target.
      /// </summary>
      public override Result Execute()
      {
         Result result = base.Execute();

         BoardViewModel viewmodel = (this.Target as BoardViewModel);

         viewmodel.openPortsFrame();

         return result;
      }

   }

   /// <summary>
   /// Creates a supervision item from the project root node. CanExecute restricts it to supervision
   /// projects shown in the project explorer.
   /// </summary>
   [CommandBinding(typeof(JaldeMex.ProcessExpert.ProjectWorkArea.Explorer.ProjectRootViewModel), CommandTriggers.KeyGesture, CommandInvokingEnvironments.ExplorerContextMenu, "ProjectExplorer", requireWrite: false, DisplayCategory = 1, DisplayOrder = 3)]
   public class CreateSupervisionWrapper : CreateExplorerItem<CreateSupervision>
   {

      public override void Initialize()
      {
         base.Initialize();
         base.DisplayName = TextResources.CreateSupervisionProject;
      }

      /// <summary>
      /// Returns true only when all three conditions hold: the target is a ProjectRootViewModel,
      /// its ProjectType is exactly SupervisionProject, and its frame currently shows a
      /// ProjectExplorerViewModel.
      /// </summary>
      public override bool CanExecute()
      {
         var rootViewModel = (Target as JaldeMex.ProcessExpert.ProjectWorkArea.Explorer.ProjectRootViewModel);

         if(rootViewModel != null && 
            rootViewModel.ProjectType == typeof(JaldeMex.ProcessExpert.Project.SupervisionProject) && 
            rootViewModel.Frame.Content is ProjectExplorerViewModel == true)
            return true;
         else
            return false;
      }

       /// <summary>
       /// Visibility follows CanExecute, so the menu entry is hidden in every case where the
       /// command could not run.
       /// </summary>
       public override void ValidateVisibility()
      {
         IsVisible = CanExecute();
      }
   }

   /// <summary>
   /// A command to create an alarm server.
   /// </summary>
   [CommandBinding(typeof(ServicesViewModel), CommandTriggers.KeyGesture, CommandInvokingEnvironments.ExplorerContextMenu, "ProjectExplorer", requireWrite: false, DisplayCategory = 2, DisplayOrder = 2)]
   public class CreateAlarmServerWrapper : CreateExplorerItem<JaldeMex.ProcessExpert.Vjc.Project.Commands.CreateAlarmServer>
   {
      public override void Initialize()
      {
         base.Initialize();
         base.DisplayName = TextResources.ActionCreateAlarmServer;
      }

      /// <summary>
      /// This wrapper and the client and report server wrappers all call openServiceFrame on the
      /// ServicesViewModel target after the base creation. They share one service frame path.
      /// </summary>
      public override Result Execute()
      {
         Result result = base.Execute();
         // The newly Created Items to be opened as a new Frame in FrameContainer
         ServicesViewModel viewmodel = (this.Target as ServicesViewModel);
         viewmodel.openServiceFrame();
         return result;
      }
   }

   /// <summary>
   /// A command to create a client.
   /// </summary>
   [CommandBinding(typeof(ServicesViewModel), CommandTriggers.KeyGesture, CommandInvokingEnvironments.ExplorerContextMenu, "ProjectExplorer", requireWrite: false, DisplayCategory = 2, DisplayOrder = 1)]
   public class CreateClientWrapper : CreateExplorerItem<JaldeMex.ProcessExpert.Vjc.Project.Commands.CreateClient>
   {
      public override void Initialize()
      {
         base.Initialize();
         base.DisplayName = TextResources.ActionCreateClient;
      }

      public override Result Execute()
      {
         Result result = base.Execute();
         // The newly Created Items to be opened as a new Frame in FrameContainer
         ServicesViewModel viewmodel = (this.Target as ServicesViewModel);
         viewmodel.openServiceFrame();
         return result;
      }

   }

   /// <summary>
   /// A command to create a cluster.
   /// </summary>
   [CommandBinding(typeof(VjcProjectViewModel), CommandTriggers.KeyGesture, CommandInvokingEnvironments.ExplorerContextMenu, "ProjectExplorer", requireWrite: false, DisplayCategory = 1, DisplayOrder = 1)]
   public class CreateClusterWrapper : CreateExplorerItem<JaldeMex.ProcessExpert.Vjc.Project.Commands.CreateCluster>
   {

      /// <summary>
      /// Unlike the service wrappers, creating a cluster opens no frame afterwards.
      /// </summary>
      public override void Initialize()
      {
         base.Initialize();
         base.DisplayName = TextResources.ActionCreateCluster;
      }

   }

   /// <summary>
   /// A command to create a report server.
   /// </summary>
   [CommandBinding(typeof(ServicesViewModel), CommandTriggers.KeyGesture, CommandInvokingEnvironments.ExplorerContextMenu, "ProjectExplorer", requireWrite: false, DisplayCategory = 2, DisplayOrder = 4)]
   public class CreateReportServerWrapper : CreateExplorerItem<JaldeMex.ProcessExpert.Vjc.Project.Commands.CreateReportServer>
   {
      public override void Initialize()
      {
         base.Initialize();
         base.DisplayName = TextResources.ActionCreateReportServer;
      }

      /// <summary>
      /// As with the alarm server, the service frame is opened even if base.Execute reports
      /// failure.
      /// </summary>
      public override Result Execute()
      {
         Result result = base.Execute();
         // The newly Created Items to be opened as a new Frame in FrameContainer
         ServicesViewModel viewmodel = (this.Target as ServicesViewModel);
         viewmodel.openServiceFrame();
         return result;
      }
   }
}
