/*
 * Defines the template editor's commands: View-menu, main-menu, shortcut and context-menu entries
 * that open tool windows, navigate from a base template, close the editor, and forward edits to
 * Templatization commands. Attributes bind each class to a view-model type, a trigger and a menu
 * position, and Initialize fills in display text, icons and any inner command. Tool-window
 * commands share BaseTemplateOpenToolCommand, whose Handle reuses the tool found by GetTool or
 * falls back to GetNewInstanceTool. Edit commands wrap a Templatization command built from
 * Context.BaseTemplate and the target's model, and tie their visibility or executability to that
 * inner command's IsEnabled.
 */
using System;
using System.Linq;
using JaldeMex.ProcessExpert.ClientEssentials;
using JaldeMex.ProcessExpert.ClientEssentials.Commands;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Extensions;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Context;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.Contracts;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.RulesTable;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Templatization;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands.Editor
{
    /// <summary>
    /// All behaviour comes from ParametersShortcutCommand; the attributes only add a View-menu
    /// entry and the Ctrl+Alt+P shortcut on template editors.
    /// </summary>
    [CommandBinding(typeof(TemplateEditorViewModel), CommandTriggers.ViewMenu, CommandInvokingEnvironments.Graphical, "Tws.$ViewMenuItem", DisplayOrder = 20, DisplayCategory = 5)]
    [CommandBinding(typeof(TemplateEditorViewModel), CommandTriggers.KeyDown, CommandInvokingEnvironments.Graphical, null)]
    [KeyInputGestureBinding(ModifierKeys.Control | ModifierKeys.Alt, KeyData.P)]
    public class ParametersViewCommand : ParametersShortcutCommand
    {
    }

    /// <summary>
    /// Bound to BaseTemplateEditorViewModel rather than TemplateEditorViewModel, so the find-usages
    /// entry appears in every base template editor's View menu.
    /// </summary>
    [CommandBinding(typeof(BaseTemplateEditorViewModel), CommandTriggers.ViewMenu, CommandInvokingEnvironments.Graphical, "Tws.$ViewMenuItem", DisplayOrder = 60, DisplayCategory = 1)]
    public class TemplateFindUsagesNavigatorCommand : FindUsagesShortcutCommand
    {
    }


    /// <summary>
    /// Context-menu group, titled with the Inspect string, whose entries are rebuilt from the
    /// target base template in PopulateGroup.
    /// </summary>
    [CommandBinding(typeof(IBaseTemplateProvider), CommandTriggers.ContextualMenu, CommandInvokingEnvironments.Global, null, DisplayOrder = 0, DisplayCategory=75)]
    public class BaseTemplateNavigateToCommand : CommandGroupWithoutFeedback
    {
       
        public override void Initialize()
        {
            // Base initialization runs first, so the name and enabled state assigned after it are
            // the ones kept.
            base.Initialize();
            DisplayName = Resources.Base.Strings.Inspect;
            IsEnabled = true;
        }

        public override void PopulateGroup()
        {
            // Fetched once up front only to decide whether the external-request entry is added.
            var targetBaseTemplate = ((IBaseTemplateProvider)Target).GetTargetBaseTemplate();

            
            InnerCommands.Add(new NavigationBaseTemplateUsagesCommand() { Target = Target });
            InnerCommands.Add(new NavigationBaseTemplateDependencyTreeCommand() { Target = Target });
            // Interfaces stop here, so an Interface target gets two entries (usages, dependency
            // tree) and any other template gets three.
            if (targetBaseTemplate is Interface)
            {
                return;
            }

            InnerCommands.Add(new NavigationBaseTemplateExternalRequestCommand { Target = Target });
        }

        public override void ValidateVisibility()
        {
            // Hidden on graph include nodes and their ports even though those may provide a base
            // template.
            IsVisible = !(Target is GraphIncludeViewModel) && !(Target is GraphIncludedPortViewModel);
        }
    }

    /// <summary>
    /// Open command preset to Edit mode with its own icon, name and message;
    /// NavigationBaseTemplateOpenViewMode below is the read-only counterpart.
    /// </summary>
    public class NavigationBaseTemplateOpenEditMode : BaseTemplateOpenCommand
    {
        public override void Initialize()
        {
            base.Initialize();

            IconResourceKey = "TwsEdit";
            Mode = EditorMode.Edit;
            DisplayName = Resources.Base.Strings.EditMode;
            AdditionalInfo = Resources.Base.Strings.OpenEditModeMessage;
        }
    }

    public class NavigationBaseTemplateOpenViewMode : BaseTemplateOpenCommand
    {
        public override void Initialize()
        {
            base.Initialize();
            IconResourceKey = "TwsView";
            Mode = EditorMode.ReadOnly;
            DisplayName = Resources.Base.Strings.ViewMode;
            AdditionalInfo = Resources.Base.Strings.OpenViewOnlyModeMessage;
        }
    }

    public class NavigationBaseTemplateUsagesCommand : Command
    {
        public override void Initialize()
        {
            DisplayName = Resources.Base.Strings.UsedFrom;
            AdditionalInfo = Resources.Base.Strings.MsgxUsedBy;
            IconResourceKey = "IxTwsxUsedBy";
        }

        protected override void Handle()
        {
            // When the target is an editor, the template it edits (Original) is searched; any
            // other target must implement IBaseTemplateProvider or the cast throws
            // InvalidCastException.
            var aggregate = Target as BaseTemplateEditorViewModel;
            //Find usages for aggregate base template or target base template
            var baseTemplate = aggregate != null ? aggregate.Original : ((IBaseTemplateProvider)Target).GetTargetBaseTemplate();
            Context.Usages(baseTemplate);
        }
    }

    [CommandBinding(typeof(GraphNestedViewModel), CommandTriggers.ContextualMenu, CommandInvokingEnvironments.Graphical, null, false, DisplayOrder = 100, DisplayCategory = 50)]
    public class NestedAddRuleColumn : EditorServerCommand
    {
        /// <summary>
        /// Builds the Templatization command against the open base template and the clicked nested
        /// node's model.
        /// </summary>
        public override void Initialize()
        {
            IsEditCommand = true;
            // The chained assignment gives DisplayName and AdditionalInfo the same string.
            DisplayName = AdditionalInfo = Resources.Base.Strings.AddRuleColumn;
            InnerCommand = new Templatization.Commands.CreateNestedRuleColumn { Aggregate = Context.BaseTemplate, Target = ((IViewModel)Target).Model };
        }

        /// <summary>
        /// Visibility follows the inner command's IsEnabled.
        /// </summary>
        protected override bool IsVisibleCommand()
        {
            return InnerCommand.IsEnabled;
        }
    }

    [CommandBinding(typeof(GraphNestedViewModel), CommandTriggers.ContextualMenu, CommandInvokingEnvironments.Graphical, null, false, DisplayOrder = 20, DisplayCategory = 90)]
    public class NestedDeleteRuleColumn : EditorServerCommand
    {
        public override void Initialize()
        {
            IsEditCommand = true;
            DisplayName = AdditionalInfo = Resources.Base.Strings.RemoveRuleColumn;
            // Mirrors NestedAddRuleColumn, but with the delete command; it is also shown only
            // while that command is enabled.
            InnerCommand = new Templatization.Commands.DeleteNestedRuleColumn
                           {
                               Aggregate = Context.BaseTemplate,
                               Target = ((IViewModel)Target).Model
                           };
        }

        protected override bool IsVisibleCommand()
        {
            return InnerCommand.IsEnabled;
        }
    }

    [CommandBinding(typeof(TemplateEditorViewModel), CommandTriggers.ViewMenu, CommandInvokingEnvironments.Graphical, "Tws.$ViewMenuItem", DisplayOrder = 55, DisplayCategory = 1)]
    [CommandBinding(typeof(TemplateEditorViewModel), CommandTriggers.KeyDown, CommandInvokingEnvironments.Graphical, null)]
    [KeyInputGestureBinding(ModifierKeys.Control | ModifierKeys.Alt, KeyData.D)]
    public class TemplateTaxonomyExplorerNavigatorCommand : TaxonomyExplorerShortcutCommand
    {
    }

    /// <summary>
    /// Reachable by Ctrl+W and from the main menu; DisplayCategory int.MaxValue is the highest
    /// possible category value.
    /// </summary>
    [CommandBinding(typeof(BaseTemplateEditorViewModel), CommandTriggers.KeyDown, CommandInvokingEnvironments.Graphical, null)]
    [KeyInputGestureBinding(ModifierKeys.Control, KeyData.W)]
    [CommandBinding(typeof(BaseTemplateEditorViewModel), CommandTriggers.ViewMenu, CommandInvokingEnvironments.Graphical, "Tws.MainMenuItem", DisplayOrder = 50, DisplayCategory = int.MaxValue)]
    public class BaseTemplateCloseItemCommand : EditorMultiCommand
    {
        public override void Initialize()
        {
            DisplayName = Resources.Base.Strings.MenuClose;
        }

        /// <summary>
        /// Closes through the editor's Owner rather than the editor view model; the cast throws if
        /// Owner does not implement ICloseable.
        /// </summary>
        protected override void Handle()
        {
            ((ICloseable)((BaseTemplateEditorViewModel)Target).Owner).TryClose();
        }
    }

    [CommandBinding(typeof(BaseTemplateEditorViewModel), CommandTriggers.ViewMenu, CommandInvokingEnvironments.Graphical, "Tws.MainMenuItem", DisplayOrder = 50, DisplayCategory = 10)]
    public class BaseTemplateViewMenuCommand : CommandGroupContext
    {
        public override void Initialize()
        {
            DisplayName = Resources.Base.Strings.MenuView;
            // This is the same context string that the View-menu bindings in this file use, tying
            // those commands to this group; it is set before base.Initialize, so the base already
            // sees it.
            ExecutionContext = "Tws.$ViewMenuItem";
            base.Initialize();
        }
    }

    [CommandBinding(typeof(TemplateEditorViewModel), CommandTriggers.ViewMenu, CommandInvokingEnvironments.Graphical, "Tws.$ViewMenuItem", DisplayOrder = 50, DisplayCategory = 6)]
    [CommandBinding(typeof(TemplateEditorViewModel), CommandTriggers.KeyDown, CommandInvokingEnvironments.Graphical, null)]
    [KeyInputGestureBinding(ModifierKeys.Control | ModifierKeys.Alt, KeyData.X)]
    public class TemplateToolboxNavigatorCommand : BaseTemplateOpenToolCommand
    {
        public override void Initialize()
        {
            DisplayName = Resources.Base.Strings.Toolbox;
            IconResourceKey = "IxToolbox";
            // Used by the inherited GetTool to look for an already open tool of this type before a
            // new one is built.
            TypeTool = typeof(ToolboxViewModel);
            IsEditCommand = true;
        }

        public override IGraphicalTool GetNewInstanceTool()
        {
            // Only reached when no existing tool was found; the new toolbox is pinned and may be
            // closed.
            return new ToolboxEditorViewModel(Context.ViewFrame)
                        {
                            IsPinned = true,
                            AllowClose = true
                        };
        }
    }

    [CommandBinding(typeof(TemplateEditorViewModel), CommandTriggers.ViewMenu, CommandInvokingEnvironments.Graphical, "Tws.$ViewMenuItem", DisplayOrder = 55, DisplayCategory = 6)]
    [CommandBinding(typeof(TemplateEditorViewModel), CommandTriggers.KeyDown, CommandInvokingEnvironments.Graphical, null)]
    [KeyInputGestureBinding(ModifierKeys.Control | ModifierKeys.Alt, KeyData.B)]
    public class TemplateBrowserNavigatorCommand : BaseTemplateOpenToolCommand
    {
        public override void Initialize()
        {
            DisplayName = Resources.Base.Strings.Browser;
            TypeTool = typeof(BrowserViewModel);
            IconResourceKey = "IxBrowser";
            IsEditCommand = true;
        }

        public override IGraphicalTool GetNewInstanceTool()
        {
            // The browser instance comes from the editor instead of being constructed here.
            return Context.Editor.GetBrowserInstance();
        }
    }

    [CommandBinding(typeof(CompositeEditorViewModel), CommandTriggers.ViewMenu, CommandInvokingEnvironments.Graphical, "Tws.$ViewMenuItem", DisplayOrder = 51, DisplayCategory = 5)]
    public class CompositeElementRulesNavigatorCommand : BaseTemplateOpenToolCommand
    {
        public override void Initialize()
        {
            DisplayName = Resources.Base.Strings.ElementsRules;
            IconResourceKey = "IxTwsxRuleTable";
            TypeTool = typeof(RulesTableViewModel);
        }

        public override IGraphicalTool GetTool()
        {
            // Several rules tables can be open, so only the one of type Template is reused;
            // FirstOrDefault yields null when none exists, which makes Handle create a new table.
            return ((BaseTemplateEditorViewModel)Target).Tools.Collection.OfType<RulesTableViewModel>().FirstOrDefault(t => t.RuleTableType == RuleTableType.Template);
        }

        public override IGraphicalTool GetNewInstanceTool()
        {
            // The tool name is set explicitly to the same string as the menu entry.
            return new RulesTableViewModel(Context.ViewFrame, RuleTableType.Template) { ToolName = Resources.Base.Strings.ElementsRules, IsPinned = true, AllowClose = true };
        }
    }

    [CommandBinding(typeof(TemplateEditorViewModel), CommandTriggers.ViewMenu, CommandInvokingEnvironments.Graphical, "Tws.$ViewMenuItem", DisplayOrder = 50, DisplayCategory = 1)]
    public class TemplateDocumentOutlineExplorerNavigatorCommand : BaseTemplateOpenToolCommand
    {
        public override void Initialize()
        {
            DisplayName = Resources.Base.Strings.DocumentOutLine;

            IconResourceKey = "IxTwsxDocumentOutline";
            TypeTool = typeof(DocumentOutlineViewModel);
        }

        public override IGraphicalTool GetNewInstanceTool()
        {
            // Pinned, while AllowClose is left at its default, unlike the toolbox and rules table.
            return new DocumentOutlineViewModel(Context.ViewFrame) { IsPinned = true };
        }

    }

    [CommandBinding(typeof(TemplateEditorViewModel), CommandTriggers.ViewMenu, CommandInvokingEnvironments.Graphical, "Tws.$ViewMenuItem", DisplayOrder = 50, DisplayCategory = 15)]
    [CommandBinding(typeof(TemplateEditorViewModel), CommandTriggers.KeyDown, CommandInvokingEnvironments.Graphical, null)]
    public class TemplatePropertiesNavigatorCommand : InspectorPropertiesCommand
    {
        /// <summary>
        /// Supplies no entity, so this command names no specific entity to inspect.
        /// </summary>
        protected override Entity GetEntityToInspect()
        {
            return null;
        }
    }

    /// <summary>
    /// Shared base for tool-window commands: subclasses set TypeTool in Initialize and may override
    /// lookup and creation.
    /// </summary>
    public class BaseTemplateOpenToolCommand : EditorMultiCommand
    {
        public Type TypeTool { get; protected set; }

        /// <summary>
        /// Left empty, so no base initialization runs for subclasses that do not call it
        /// themselves.
        /// </summary>
        public override void Initialize()
        {
        }

        protected override void Handle()
        {
            // GetNewInstanceTool is only called when GetTool returns null, so an already open tool
            // is selected instead of duplicated.
            Context.Editor.SelectOrOpenTool(GetTool() ?? GetNewInstanceTool());
        }

        public virtual IGraphicalTool GetTool()
        {
            // Default lookup asks the context for a tool of TypeTool; subclasses with extra
            // criteria, such as the rules table, override this.
            return Context.GetTool(TypeTool);
        }

        public virtual IGraphicalTool GetNewInstanceTool()
        {
            // Default has no factory, so a subclass that finds no existing tool and does not
            // override this passes null on.
            return null;
        }
    }

    /// <summary>
    /// Save As (DisplayOrder 51) and Save below (DisplayOrder 50) share DisplayCategory 30 in the
    /// main menu.
    /// </summary>
    [CommandBinding(typeof(BaseTemplateEditorViewModel), CommandTriggers.ViewMenu, CommandInvokingEnvironments.Graphical, "Tws.$MainMenu", DisplayOrder = 51, DisplayCategory = 30)]
    public class BaseTemplateSaveAsMainMenuCommand : BaseTemplateSaveAsCommand
    {
    }

    [CommandBinding(typeof(BaseTemplateEditorViewModel), CommandTriggers.ViewMenu, CommandInvokingEnvironments.Graphical, "Tws.$MainMenu", DisplayOrder = 50, DisplayCategory = 30)]
    public class BaseTemplateSaveMainMenuCommand : BaseTemplateSaveCommand
    {
    }

    /// <summary>
    /// Bound to exposed ports for both the Ctrl+E shortcut and the context menu.
    /// </summary>
    [CommandBinding(typeof(GraphExposedPortViewModel), CommandTriggers.KeyDown | CommandTriggers.ContextualMenu, CommandInvokingEnvironments.Graphical, null, false, DisplayOrder = 75, DisplayCategory = 50)]
    [KeyInputGestureBinding(ModifierKeys.Control, KeyData.E)]
    public class CreateExtendedPortCommand : EditorServerCommand
    {
        public override void Initialize()
        {
            IsEditCommand = true;
            IsExpectedObjectCommand = true;
            DisplayName = AdditionalInfo = Resources.Base.Strings.CreateExtended;
            // The target is read as ViewModelBase here but as IExtendableViewModel and
            // GraphExposedPortViewModel below, so an exposed-port target has to satisfy all three.
            InnerCommand = new Templatization.Commands.CreateExtendedPort { Aggregate = Context.BaseTemplate, Target = ((ViewModelBase)Target).Model };
        }

        protected override bool CanExecuteEditorCommand()
        {
            // Both the view model's own CanBeExtended check and the inner command's IsEnabled must
            // pass.
            return ((IExtendableViewModel)Target).CanBeExtended() && InnerCommand.IsEnabled;
        }

        protected override void Handle()
        {
            var aggregate = InnerCommand as Templatization.Commands.CreateExtendedPort;
            var templateBinder = Context.Graph.Binder as GraphCompositeEditorBinder;
            // If the inner command is not CreateExtendedPort or the graph binder is not a
            // GraphCompositeEditorBinder, base.Handle is skipped and nothing runs.
            if (aggregate == null || templateBinder == null)
            {
                return;
            }

            // The port's position is computed from the exposed port and assigned to the inner
            // command before base.Handle runs.
            aggregate.Position = templateBinder.GetExtendedPoint((GraphExposedPortViewModel)Target);
            base.Handle();
        }
    }
}
