/*
 * Specializes the template editor for Composite templates. It names the editor, wraps the
 * aggregate in a CompositeViewModel, adds a pinned element rules table tool, and supplies a
 * composite browser and graph view. Contextual help picks a topic by examining the clicked element
 * in a fixed order: radar overview, graph content, frames, then pane-specific topics chosen from
 * ChildEditorName. The "BrowserViewModel" value checked there is the name BrowserViewModel sets on
 * the editor.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using JaldeMex.ProcessExpert.ClientEssentials.Commands;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Extensions;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Context;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.Utilities;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;
using System.Collections.Generic;
using System.Linq;
using JaldeMex.ProcessExpert.ClientEssentials.Commands;
using JaldeMex.ProcessExpert.CommonResources.Resources;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Actions;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Context;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Controls;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.Templatization.Commands;
using JaldeMex.ProcessExpert.Templatization.Queries;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.RulesTable;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Views.RulesTable;
using JaldeMex.ProcessExpert.Utilities.Commands;
using JaldeMex.ProcessExpert.Utilities.WPF;
using System;
using System.Windows.Controls;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    public class CompositeEditorViewModel : TemplateEditorViewModel, IContextualHelpProvider
    {
        public CompositeEditorViewModel(Reference sender, EditorMode mode)
            : base(sender, mode)
        {

        }

        public CompositeEditorViewModel(Reference sender)
            : base(sender)
        {

        }

        public CompositeEditorViewModel(BaseTemplate sender)
            : base(sender)
        {

        }

        public CompositeEditorViewModel(BaseTemplate baseTemplate, EditorMode mode)
            : base(baseTemplate, mode)
        {

        }

        public CompositeEditorViewModel(BaseTemplate baseTemplate, EditorMode mode, BaseTemplateEditorViewModel parent)
            : base(baseTemplate, mode, parent)
        {

        }

        protected override void OnEditorInstantiated()
        {
            base.OnEditorInstantiated();
            // Runs after the base instantiation so this name replaces any name the base set.
            EditorName = Strings.CompositeEditor;
        }

        protected override BaseTemplateViewModel GenerateAggregateViewMode(BaseTemplate sender)
        {
            // The cast requires the aggregate to be a Composite.
            return new CompositeViewModel((JaldeMex.ProcessExpert.Templatization.Composite)sender, Owner);
        }

        protected override IEnumerable<IGraphicalTool> GetToolsCollection()
        {
            // Appends a closable, pinned rules table of the Template type to the base tools.
            return base.GetToolsCollection().Union(new[] { new RulesTableViewModel(Owner, RuleTableType.Template) { ToolName = Strings.ElementsRules, IsPinned = true, AllowClose = true } });
        }

        /// <summary>
        /// The browser pane is the composite-specific browser, pinned and closable.
        /// </summary>
        internal protected override BrowserViewModel GetBrowserInstance()
        {
            return new BrowserCompositeEditorViewModel(Owner) { IsPinned = true, AllowClose = true };
        }

        protected override GraphBaseTemplateEditor GenerateGraphViewMode()
        {
            return new GraphCompositeEditor(Aggregate, Owner);
        }

        /// <summary>
        /// Checks run in order and the first match wins, so a click inside the radar view returns
        /// the radar topic even when it sits over graph content.
        /// </summary>
        public HelpContext GetHelpContext(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            
            FrameworkElement originalSource = item.OriginalSource as FrameworkElement;
            YWorkGraphOverviewControl YWorkGraphOverviewControlItem = VisualTreeHelperEx.FindVisualAncestorOfType<YWorkGraphOverviewControl>(originalSource);
            // The expander is found by type and by the name "YRadarExpander"; a renamed expander
            // no longer matches.
            Expander YRadarExpanderItem = VisualTreeHelperEx.FindVisualAncestorOfTypeByName<Expander>(originalSource, "YRadarExpander");
            if (YWorkGraphOverviewControlItem != null || YRadarExpanderItem != null)
            {
                return new HelpContext("GT.RadarView", false);
            }
            
            // Clicks on graph items or on the graph editor open help for the edited template
            // itself, using its identifier and version.
            if (originalSource != null && (originalSource.DataContext is GraphObject || originalSource.DataContext is GraphCompositeEditor))
            {
                return new HelpContext(this.Original.Identifier, true, this.Original.Version.ToString());
            }

            if (originalSource != null && originalSource.DataContext is IViewFrame)
            {
                return new HelpContext("GT.ContextHelpOnCompositeEditor", false);
            }
            
            FrameworkElement Source = item.Source as FrameworkElement;
            // The remaining pane-specific checks apply only when the routed source belongs to a
            // composite editor.
            if (Source != null && Source.DataContext is CompositeEditorViewModel)
            {
                if (originalSource == null)
                {
                    return new HelpContext("GT.CompositeEditor", false);
                }

                // A command whose target is the rules table skips the general topic and continues
                // to the pane checks.
                ClientCommand command = originalSource.DataContext as ClientCommand;
                if (command != null)
                {
                    if (command.UserCommand != null)
                    {
                        if (!(command.UserCommand.Target is RulesTableViewModel))
                        {

                            return new HelpContext("GT.CompositeEditor", false);
                        }
                    }
                }

                if (originalSource.DataContext is CompositeEditorViewModel)
                {
                    // Only TitleElement continues to the pane checks; any other element bound to
                    // the editor gets the general topic.
                    if (!originalSource.Name.Equals("TitleElement"))
                    {
                        return new HelpContext("GT.CompositeEditor", false);
                    }
                }

                CompositeEditorViewModel sourceItem = Source.DataContext as CompositeEditorViewModel;
                // ChildEditorName holds the name of the last pane that registered itself, so it
                // decides which pane's topic is returned.
                if (sourceItem.ChildEditorName == "InterfaceRulesEditorViewModel")
                {
                    return new HelpContext("GT.InterfaceRulesPane", false);
                }
                if (sourceItem.ChildEditorName == "ElementRulesEditorViewModel")
                {
                    return new HelpContext("GT.ElementRulesPane", false);
                }
                if (sourceItem.ChildEditorName == "BrowserViewModel")
                {
                    return new HelpContext("GT.CE.TemplateBrowserPane", false);
                }
            }
            // Anything unmatched falls back to the general composite editor topic.
            return new HelpContext("GT.CompositeEditor", false);
        }

        /// <summary>
        /// Also requires that no HelpItem has been resolved yet.
        /// </summary>
        public bool CanHandle(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            // An item.Source that is not a FrameworkElement is not handled.
            // Frames are excluded here even though GetHelpContext has a topic for them.
            return item.HelpItem == null && item.Source is FrameworkElement && !(((FrameworkElement)item.Source).DataContext is IViewFrame);
        }
    }
}
