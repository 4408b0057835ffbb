/*
 * Deletes the selected elements in the template editor through the Delete key or the tool strip,
 * and reuses the delete behaviour of GraphDeleteElementCommand. Initialize marks the command as an
 * edit command and then hands over to the base setup. Handle acts as a guard in front of the base
 * deletion. The deletion runs only when onlyBindingElements is false and no selected item
 * implements IDeletableBindingViewModel; otherwise nothing happens here.
 */
using System.Linq;



using JaldeMex.ProcessExpert.BaseLib;
using JaldeMex.ProcessExpert.BaseLib.Entities;

using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.Contracts;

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
    using JaldeMex.ProcessExpert.FoundationEssentials.Collections.Extensions;

    using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.Inspector.PartNavigator;
    using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.Inspector.Properties;
    using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.Inspector.Properties.PinDef;
    using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.Inspector.Properties.VariableDef.Binding;
    using JaldeMex.ProcessExpert.CommonResources.Resources;

    [CommandBinding(typeof(TemplateEditorViewModel), CommandTriggers.ToolStrip, CommandInvokingEnvironments.Editor, "")]
    [KeyInputGestureBinding(ModifierKeys.None, KeyData.Delete)]
    public class BaseTemplateEditorDeleteCommand : GraphDeleteElementCommand
    {
        #region Initialization

        public override void Initialize()
        {
            // The flag is set before base.Initialize, so it is already in place while the base
            // setup runs.
            this.IsEditCommand = true;

            base.Initialize();
        }
        #endregion

        #region Command Handling

        protected override void Handle()
        {
            // Both conditions must hold. For example, a selection of two graph nodes and one
            // deletable binding skips the whole deletion, nodes included, because Any finds the
            // binding. An empty selection with onlyBindingElements false still reaches
            // base.Handle.
            if (!this.onlyBindingElements && !this.Context.Editor.SelectionStack.OfType<IDeletableBindingViewModel>().Any())
                base.Handle();
        }


        #endregion
    }
}
