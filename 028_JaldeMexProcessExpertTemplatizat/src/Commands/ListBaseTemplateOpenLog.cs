/*
 * Opens the log tool for a base template list item. Handle first looks in the template explorer
 * context for an existing tool of the LogViewModel type and selects it. If there is none, it
 * creates a pinned TemplateLogViewModel for the item's base template and opens that. Both paths
 * depend on the Context property resolving the context from the target.
 */
using System;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Extensions;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Context;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;
using TemplatizationResources = JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands
{
    [CommandBinding(typeof(ListBaseTemplate), CommandTriggers.Click, CommandInvokingEnvironments.Desktop, DisplayOrder = 19, DisplayCategory = 70)]
    public class ListBaseTemplateOpenLog : MultiCommand
    {
        public TemplateExplorerContext Context
        {
            get
            {
                // Uses the target's own context when it implements IContextualizedObject.
                // Otherwise it takes ContextInfo from a view model's frame, or from the owner when
                // the target is FrameContent. A target of any other type makes the cast throw
                // InvalidCastException.
                var contextInfoable = Target as IContextualizedObject;
                return contextInfoable == null
                    ? (TemplateExplorerContext)(Target is IViewModel ? (IContextProvider)((IViewModel)Target).Frame : (IContextProvider)((FrameContent)Target).Owner).ContextInfo
                    : (TemplateExplorerContext)contextInfoable.Context;
            }
        }

        public Type TypeTool { get; protected set; }

        public override void Initialize()
        {
            DisplayName = AdditionalInfo = TemplatizationResources.Strings.CmxOpenLog;
            TypeTool = typeof(LogViewModel);
        }

        protected override void Handle()
        {
            Context.Editor.SelectOrOpenTool(GetTool() ?? GetNewInstanceTool());
        }

        public virtual IGraphicalTool GetTool()
        {
            return Context.GetTool(TypeTool);
        }

        public virtual IGraphicalTool GetNewInstanceTool()
        {
            var tmpLogVM = new TemplateLogViewModel(Context.ViewFrame, ((ListBaseTemplate)Target).BaseTemplate);
            tmpLogVM.IsPinned = true;
            return tmpLogVM;
        }
    }
}
