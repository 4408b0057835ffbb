namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands.Editor
{
    using JaldeMex.ProcessExpert.CommandDefinition.CommandInfos;
    using JaldeMex.ProcessExpert.CommandDefinition.CommandServices;
    using JaldeMex.ProcessExpert.CommonResources.StringResourcesManager;
    using JaldeMex.ProcessExpert.ClientEssentials.Branding;
    using JaldeMex.ProcessExpert.ClientEssentials.Dialogs;
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
    using JaldeMex.ProcessExpert.ClientEssentials.Utilities;
    using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
    using JaldeMex.ProcessExpert.WorkspaceElementMetaDataExplorer.Extensions;
    using JaldeMex.ProcessExpert.Data;
    using System.Windows;
    using JaldeMex.ProcessExpert.Workspaces.Extensions;
    using JaldeMex.ProcessExpert.Communication;
    using JaldeMex.ProcessExpert.Base.Branding;
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Extensions;
    using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;
    using JaldeMex.ProcessExpert.Workspaces.ViewModels;
    using JaldeMex.ProcessExpert.Core.Information.References;
    using JaldeMex.ProcessExpert.Core.Information;
    using JaldeMex.ProcessExpert.ClientEssentials.Utilities.Copy;
    using JaldeMex.ProcessExpert.ClientEssentials.Extensions;
    using JaldeMex.ProcessExpert.Workspaces.Utilities;
    using JaldeMex.ProcessExpert.AdaptedFramework.CommandDefinition.CommandInfos;
    using JaldeMex.ProcessExpert.AdaptedFramework.CommandDefinition.CommandCategories;
    using JaldeMex.ProcessExpert.ClientEssentials.WorkspacesUIFramework.ViewModels.WorkspaceContent;
    using JaldeMex.ProcessExpert.Templatization;
    using JaldeMex.ProcessExpert.TemplatizationWorkArea.Contracts;
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.CommandDefinition.CommandExecutionContexts;
    using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Properties;
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.WorkspaceFramework;
    using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.CanvasViewModels;
    using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Commands;


    /// <summary>
    /// Class that defines the Command BaseTemplateSaveAsItemCommand
    /// </summary>
    [KeyInputGestureBinding(ModifierKeys.Control | ModifierKeys.Shift, KeyData.S)]
    [CommandBinding(typeof(BaseTemplateEditorViewModel),
     CommandTriggers.Menu,
     CommandInvokingEnvironments.Canvas, "Tws.MainMenuItem",
     DisplayCategory = 15, DisplayOrder = 51)]
    [CommandBinding(typeof(BaseTemplateEditorViewModel),
     CommandTriggers.Enter,
     CommandInvokingEnvironments.Canvas)]
    public class BaseTemplateSaveAsItemCommand : BaseTemplateSaveAsCommand
    {
    }//end class

    /// <summary>
    /// Class that defines the Command BaseTemplateSaveCommand
    /// </summary>
    public class BaseTemplateSaveItemCommand : BaseTemplateSaveCommand
    {
    }//end class
}//end namespace
