/*
 * Creates a new template from the template editor through Ctrl+N, the tool strip or the main menu,
 * and opens it in an editor. Execute asks the context to create the template and receives it in a
 * callback. The callback stores the template in baseTemplate and only then runs the base
 * OpenEditorCommand execution. The GetBaseTemplate override hands the stored template back.
 */
using JaldeMex.ProcessExpert.BaseLib;
using System.Xml.Serialization;
using JaldeMex.ProcessExpert.ClientEssentials.Base;
using JaldeMex.ProcessExpert.ClientEssentials.Commands;
using JaldeMex.ProcessExpert.ClientEssentials.Commands.Window;
using JaldeMex.ProcessExpert.ClientEssentials.Framework.Enums;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Extensions;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Settings;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Framework.Enums;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Context;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;
using Telerik.Windows.Controls.Docking;

using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;
using Templates = JaldeMex.ProcessExpert.Templatization;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands.Editor
{
    [CommandBinding(typeof(BaseTemplateEditorViewModel), CommandTriggers.ToolStrip, CommandInvokingEnvironments.Editor, null)]
    [CommandBinding(typeof(BaseTemplateEditorViewModel), CommandTriggers.MenuItem, CommandInvokingEnvironments.Editor, "Tws.MainMenuItem", DisplayCategory = 0, DisplayOrder = 20)]
    [KeyInputGestureBinding(ModifierKeys.Control, KeyData.N)] //CTRL + N
    public class BaseTemplateNewCommand : OpenEditorCommand
    {
        /// <summary>
        /// Holds the template from the most recent CreateNewTemplate callback, and stays null until
        /// the first callback runs.
        /// </summary>
        Templates.BaseTemplate baseTemplate;
        public override void Initialize()
        {
            DisplayName = Strings.LxNewxOpenDialog;
            AdditionalInfo = Strings.MsgxMenuxNewTemplate;
            // The cast expects a BaseTemplateEditorViewModel target, the type that both command
            // bindings use; a target of any other type throws InvalidCastException here.
            Frame = ((BaseTemplateEditorViewModel)Target).Owner;

            Mode = EditorMode.Edit;
        }

        protected override Templates.BaseTemplate GetBaseTemplate()
        {
            return baseTemplate;
        }

        public override JaldeMex.ProcessExpert.FoundationEssentials.DataContracts.Result 
            Execute()
        {
            ((BaseTemplateEditorViewModel)Target).Context.CreateNewTemplate((t) =>
                {
                    baseTemplate = t;
                    // The assignment must stay before base.Execute, so that GetBaseTemplate
                    // returns the new template rather than null or a previous one.
                    base.Execute();
                });
            // Returns null at once, whether or not the callback has run yet, so callers get no
            // result for the opening.
            return null;
        }
    }
}
