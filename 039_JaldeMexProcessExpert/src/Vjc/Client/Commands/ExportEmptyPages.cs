using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;


namespace JaldeMex.ProcessExpert.Vjc.Client.Commands
{
   /// <summary>
   /// The export empty pages command.
   /// </summary>
   /// <filterpriority>2</filterpriority>
   [CommandBinding(typeof(VjcProjectViewModel), CommandTriggers.KeyGesture, CommandInvokingEnvironments.ExplorerContextMenu, "ProjectExplorer", DisplayCategory = 2, DisplayOrder = 5)]
   public class ExportEmptyPages : StaticTargetCommand
   {
      #region Methods

      /// <summary>
      /// Executes operation
      /// </summary>
      public override FoundationEssentials.DataContracts.Result Execute()
      {
         // The cast throws if the target is not a VjcProjectViewModel; CanExecute does not check
         // the type.
         VjcProjectViewModel argActiveProject = (VjcProjectViewModel)this.Target;
         // A null file name means no export path was chosen, and nothing is exported.
         string fileName = argActiveProject.ExportEmptyPagesPath();
         if (fileName != null)
            argActiveProject.ExportPages(fileName);

         // In case of history, tell that command has succeeded so that it can be pushed
         return new FoundationEssentials.DataContracts.Result { IsSuccess = true };
      }

      /// <summary>
      /// Determines whether this command applies to the provided target.
      /// Checks if the target object is of the required type and passes any other constraint. 
      /// A null target is possible only if the command trigger is <see cref="CommandTriggers.KeyGesture"/> or <see cref="CommandTriggers.MenuItem"/>, otherwise a null target means the command is bound to the toolbar;
      /// in this case the command can be checked by the toolbar but never executed.
      /// </summary>
      /// <returns>True if the command can be executed, false otherwise.</returns>
      public override bool CanExecute()
      {
         // Always available; no type or null-target check is made here.
         return true;
      }

      /// <summary>
      /// Called whenever an instance of this command type is created.
      /// Override to perform needed initialization but DO NOT access the Target, because it's NULL at command initialization and this method is invoked either:
      /// a) when client requests to initialize all the command instances of a certain type (e.g. when the app loads and client requests module information through WorkAreaService.GetModuleInformation())
      /// b) when the command gets added to the CommandManager
      /// Any other operation happening after command invocation (e.g. change of selection) will NOT cause Initialize() to be called again.
      /// </summary>
      public override void Initialize()
      {
         // The display name is set here because Target is null during initialization.
         base.DisplayName = Resources.VjcTextResources.ExportEmptyPages;
      }
   }
   #endregion
}
