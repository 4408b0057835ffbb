using JaldeMex.ProcessExpert.ClientEssentials.Commands;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Context;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands.Editor
{
	/// <summary>
    /// Base class that must be inherited by all commands in my visual editor.
	/// </summary>
	public abstract class GroupCommandEditorCommand : CommandGroupWithoutFeedback
	{
		/// <summary>
		/// Used to determine if the command is available or hidden when the template is in read only mode.
        /// 
		/// When the aggregate in readonly mode some commands don't have to be disabled simply hidden
		/// </summary>
		protected bool IsEditCommand
		{
			get;
			set;
		}

		/// <summary>
		/// Gets the parent Editor.
		/// </summary>
        public BaseTemplateEditorContext Context => Target is IViewModel ? (BaseTemplateEditorContext)((IContextProvider)((IViewModel)Target).Frame).ContextInfo : (BaseTemplateEditorContext)((IContextProvider)((FrameContent)Target).Owner).ContextInfo;

	    /// <summary>
	    /// Initialize the command properties.
	    /// </summary>
	    public override void Initialize()
		{
			// The base setup runs first, and the command then starts enabled, so availability
			// comes only from CanExecute.
			base.Initialize();
			IsEnabled = true;
		}

		/// <summary>
        /// Validates command 
		/// </summary>
		public override void ValidateVisibility()
		{    
            // Derived commands change visibility by overriding IsVisibleEditorCommand, since this
            // method always assigns IsVisible from it.
            IsVisible = this.IsVisibleEditorCommand();
		}

        /// <summary>
        /// For Validate visibility of the command inherited class
        /// </summary>
        /// <returns></returns>
        protected virtual bool IsVisibleEditorCommand()
        {
            return true;
        }

        /// <summary>
        /// Based on the current triggers sets the <see cref="UserCommand.IconResourceKey"/> depending on the <paramref name="resource"/>
        /// Force allows the resource to be used for the tree or context menu triggers.
        /// </summary>
        /// <param name="resource">Key resource used for the icon</param>
        /// <param name="force">Whether to force the icon to be set no matter the <see cref="UserCommand.Trigger"/></param>
        protected void TrySetIcon(string resource, bool force)
		{
			// Outside the toolbar no icon is set unless force is true, so tree and context menu
			// entries show text only by default.
			IconResourceKey = Trigger == CommandTriggers.Toolbar || force ? resource : null;
		}

		/// <summary>
		/// Based on the current triggers sets the <see cref="UserCommand.IconResourceKey"/> depending on the <paramref name="resource"/>
		/// </summary>
		/// <param name="resource">Key resource used for the icon</param>
		protected void TrySetIcon(string resource)
		{
			TrySetIcon(resource, false);
		}

		/// <summary>
		/// Validates the enabled state of the command.
		/// </summary>
		/// <returns>Whether the command can be enabled or disabled.</returns>
		public sealed override bool CanExecute()
		{            
			// In read-only mode an edit command is always disabled before the derived check runs;
			// CanExecute is sealed so no subclass can skip this rule.
			if (Context.Editor.Mode == EditorMode.ReadOnly && IsEditCommand)
			{
				return false;
			}
			// Commands that are not edit commands, or editors that are not read-only, depend only
			// on the derived check.
			return this.CanExecuteEditorCommand();
		}

		/// <summary>
        /// For Validatean executino flag on the command inherited class.
		/// </summary>
		/// <returns></returns>
		protected virtual bool CanExecuteEditorCommand()
		{
            return true;
        }
	}
}
