using JaldeMex.ProcessExpert.CommonResources.Resources;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands.Editor
{
	/// <summary>
	/// Available commands for <see cref="BaseTemplateEditorViewModel"/>, base class for template hierarchy resolution.
	/// </summary>
	public class BaseTemplateSaveAsCommand : EditorMultiCommand
	{
        /// <summary>
        /// Initialize the command.
        /// </summary>
		public override void Initialize()		
		{		    
		    // Passing true to Save asks for a new name instead of overwriting the current
		    // template.
		    this.IconResourceKey = "IxSaveAs";
		    // Save as counts as an edit, so it is disabled in read-only mode.
		    IsEditCommand = true;
		    this.DisplayName = TextResources.ToolTipSaveAs;			
			this.AdditionalInfo = Strings.MsgxSaveAs;		
		}

		/// <summary>
		/// Execute the command to save the template under a new name.
		/// </summary>
		protected override void Handle()
		{    
            ((BaseTemplateEditorViewModel)Target).Save(true);		    
		}
	}
}
