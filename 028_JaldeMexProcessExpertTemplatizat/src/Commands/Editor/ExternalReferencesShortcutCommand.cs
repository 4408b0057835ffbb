/*
 * Base command for opening the external references tool in a template editor. It carries no
 * binding attribute, so its subclasses supply the menu placement. Initialize sets the caption, the
 * help text, the icon and the tool type. Enabling depends on the roles of the logged-in user.
 * GetNewInstanceTool builds a pinned ExternalReferencesViewModel from the editor's Original and
 * the context's view frame.
 */
using System;
using System.Linq;

using JaldeMex.ProcessExpert.BaseLib;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;

using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.Data.Geometry;
using JaldeMex.ProcessExpert.FoundationEssentials.Framework.Enums;

using JaldeMex.ProcessExpert.ClientEssentials.Base;
using JaldeMex.ProcessExpert.ClientEssentials.Commands;
using JaldeMex.ProcessExpert.ClientEssentials.Commands.Window;
using JaldeMex.ProcessExpert.ClientEssentials.Framework.Enums;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Extensions;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Settings;

using JaldeMex.ProcessExpert.TemplatizationWorkArea;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands.Editor;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Context;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.ExternalReferences;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands.Editor
{
    /// <summary>
    /// This command handle the External References tool
    /// </summary>
    public class ExternalReferencesShortcutCommand : BaseTemplateOpenToolCommand
    {
        public override void Initialize()
        {
            DisplayName = Strings.ExternalReferences;
            AdditionalInfo = Strings.MsgxExternalReferences;
            this.IconResourceKey = PeConstants.Symbol.IxTwsxExternalReferences;
            // TypeTool names ExternalReferencesViewModel, the same type that GetNewInstanceTool
            // creates.
            this.TypeTool = typeof(ExternalReferencesViewModel);
        }

        protected override bool CanExecuteEditorCommand()
        {
            // The user must hold both roles at once; having only one of them, or neither, disables
            // the command. Roles are matched as exact strings through Contains.
            if (ClientContext.Instance.Host.LogonService.LoggedInUser.Roles.Contains("ESX HDCS Template Designer") &&
                ClientContext.Instance.Host.LogonService.LoggedInUser.Roles.Contains("ESX HDCS Engineer"))
            {
                return true;
            }

            return false;
        }

        public override IGraphicalTool GetNewInstanceTool()
        {
            // Each call creates a new view model.
            var refsViewModel = new ExternalReferencesViewModel(this.Context.Editor.Original, this.Context.ViewFrame);
            refsViewModel.IsPinned = true;
            return refsViewModel;
        }
    }
}
