/*
 * Copies the graph elements selected in the template editor and is bound to Ctrl+C and to the
 * editor tool strip. Handle reduces the editor's selection stack to GraphElementViewModel items,
 * takes each item's Model and passes the list to the context's Copy. The context's CanCopy decides
 * whether the command is enabled. The command is shown only while the context's editor is a
 * TemplateEditorViewModel.
 */
using System.Linq;



using JaldeMex.ProcessExpert.BaseLib;

using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;

using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.Data.Geometry;
using JaldeMex.ProcessExpert.FoundationEssentials.Collections;
using JaldeMex.ProcessExpert.FoundationEssentials.Dialogs;
using JaldeMex.ProcessExpert.FoundationEssentials.Framework.Enums;
using JaldeMex.ProcessExpert.FoundationEssentials.Framework.Modeling;
using JaldeMex.ProcessExpert.FoundationEssentials.Framework.Modeling.Extensions;
using JaldeMex.ProcessExpert.FoundationEssentials.Framework.Modeling.Mapping;
using JaldeMex.ProcessExpert.FoundationEssentials.Framework.Tree.Components;
using JaldeMex.ProcessExpert.FoundationEssentials.Framework.Tree.Interfaces;
using JaldeMex.ProcessExpert.FoundationEssentials.Framework.Tree.Model;
using JaldeMex.ProcessExpert.FoundationEssentials.Model.Contract;
using JaldeMex.ProcessExpert.FoundationEssentials.Model.TypeSystem.Operations.Definitions.Data;
using JaldeMex.ProcessExpert.FoundationEssentials.Properties;

using JaldeMex.ProcessExpert.Repository.Contract;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands.Editor;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Context;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Context.Settings;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Drawings.Model;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.GraphModel;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Messages;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.Errors;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.ExternalReferences;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.Inspector.RepositoryNavigator;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.Search;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.Xaml;

using JaldeMex.ProcessExpert.TemplatizationWorkArea;
using System.Linq.Expressions;

using JaldeMex.ProcessExpert.Templatization;


namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands.Editor
{
    using JaldeMex.ProcessExpert.CommonResources.Resources;
    using JaldeMex.ProcessExpert.FoundationEssentials.Collections.Extensions;

    
    [KeyInputGestureBinding(ModifierKeys.Control, KeyData.C)]
    [CommandBinding(typeof(TemplateEditorViewModel), CommandTriggers.ToolStrip,
    CommandInvokingEnvironments.Editor, "")]
    public class BaseTemplateEditorCopyCommand : EditorMultiCommand
    {

        #region Initialization

        public override void Initialize()
        {
            IconResourceKey = PeConstants.Symbol.IxCopy;
            IsEditCommand = true;
            // The chained assignment gives the caption and the additional info the same copy text.
            DisplayName = AdditionalInfo = TextResources.ActionCopy;
        }
        #endregion

        #region Command Handling

        protected override void Handle()
        {
            // OfType drops selected items that are not GraphElementViewModel, so a selection made
            // up only of other items passes an empty list. The models are cast to object to match
            // Copy's element type, and ToList takes a snapshot of the selection at the moment of
            // the call.
            Context.Copy(Context.Editor.SelectionStack.OfType<GraphElementViewModel>().Select(g => g.Model).Cast<object>().ToList());
        }

        #endregion

        #region State

        protected override bool CanExecuteEditorCommand()
        {
            // Enabling rests wholly on the context, and the current selection is not checked here.
            return Context.CanCopy();
        }

        protected override bool IsVisibleCommand()
        {
            // This is a type test, so a null editor or an editor of any other type hides the
            // command, while subclasses of TemplateEditorViewModel pass.
            return Context.Editor is JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.TemplateEditorViewModel;
        }
        #endregion
    }
}
