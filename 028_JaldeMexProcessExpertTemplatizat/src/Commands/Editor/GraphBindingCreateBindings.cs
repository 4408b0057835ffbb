/*
 * Offers a context-menu command on a port that opens a dialog for choosing and creating bindings
 * for the port's owner. CanExecute rules out view mode, simplified graph views, interface
 * templates and input-value owners. It then builds a SelectBindingViewModel through GetViewModel
 * and keeps it in a field, enabling the command only when that model exists and its Collection is
 * not known to be empty. Execute clears the graph's node selection, shows the dialog with the
 * stored model as its data context, and disposes the model once the dialog call returns. Execute
 * therefore depends on CanExecute having run first to fill the field.
 */
using JaldeMex.ProcessExpert.CanvasFoundation.Core.Binder;
using JaldeMex.ProcessExpert.CanvasFoundation.Core.Port;
using JaldeMex.ProcessExpert.CanvasFoundation.UI;
using JaldeMex.ProcessExpert.CommonResources.Resources;
using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.Core.ObjectContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.TemplatizationWorkArea;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Context;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Views;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.Contracts;
using ySelectionModel=yWorks.Controls.ISelectionModel<yWorks.Graph.INode>;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using yModelItem=yWorks.Graph.IModelItem;
using yNode=yWorks.Graph.INode;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands.Editor
{
    /// <summary>
    /// Define command Create Binding.
    /// </summary>
    public class GraphBindingCreateBindings : BaseContextMenuCommand
    {
        /// <summary>
        /// View model built by the latest CanExecute call and read by Execute; CanExecute disposes
        /// the previous instance before replacing it, and Execute disposes it after the dialog call
        /// returns.
        /// </summary>
        SelectBindingViewModel viewModel;
        /// <summary>
        /// Initializes a new instance of the <see cref="GraphBindingCreateBindings"/> class.
        /// </summary>
        /// <param name="dataContext"><see cref="DefaultPort"/></param>
        public GraphBindingCreateBindings(DefaultPort dataContext)
            : base(dataContext)
        {
            // Menu text comes from the localized resources and is reused as the tooltip; no
            // separator is drawn next to this item.
            this.Name = TextResources.CreateBinding;
            this.ToolTip = this.Name;
            this.HasSeparator = false;
        }
        
        /// <summary>
        /// Get ViewModel
        /// </summary>
        /// <returns>SelectBindingViewModel</returns>
        private SelectBindingViewModel GetViewModel()
        {
            // Starts at the enum's default value, which is what the model receives when none of
            // the checks below matches the port or its owner.
            DirectionType directionType = new DirectionType();
            SelectBindingViewModel viewModel = null;

            IPortContainer owner = this.Context.LogicalOwner as IPortContainer;
            // The port's own argument kind wins over the owner: an output argument binds toward a
            // link, an input argument from one. Only when the port is neither does the owner
            // decide, first through its Direction, then through an extended port's role.
            if (Context is PortOutputArgument)
            {
                directionType = DirectionType.ToLink;
            }
            else if (Context is PortInputArgument)
            {
                directionType = DirectionType.FromLink;
            }
            else if (owner is IDirectionableViewModel)
            {
                directionType = (owner as IDirectionableViewModel).Direction;
            }
            else if (owner is GraphExtendedPortViewModel)
            {
                // Output role maps to ToLink; every other role, including input, maps to FromLink.
                if ((owner as GraphExtendedPortViewModel).Role == RoleType.Output)
                {
                    directionType = DirectionType.ToLink;
                }
                else
                {
                    directionType = DirectionType.FromLink;
                }
            }
            // The model is built for the first of three owner kinds that matches, each supplying
            // its own ViewFrame; any other owner yields null, which CanExecute reports as
            // disabled.
            GraphMemberViewModel graphMember = Context.LogicalOwner as GraphMemberViewModel;
            if (graphMember != null)
            {
                viewModel = new SelectBindingViewModel(graphMember.Context.ViewFrame, graphMember, directionType, Context);
            }
            else
            {
                GraphParameterViewModel graphParameter = Context.LogicalOwner as GraphParameterViewModel;
                if (graphParameter != null)
                {
                    viewModel = new SelectBindingViewModel(graphParameter.Context.ViewFrame, graphParameter, directionType,
                                                           Context);
                }
                else
                {
                    GraphExtendedPortViewModel graphExtendedPort = Context.LogicalOwner as GraphExtendedPortViewModel;
                    if (graphExtendedPort != null)
                    {
                        viewModel = new SelectBindingViewModel(graphExtendedPort.Context.ViewFrame, graphExtendedPort,
                                                               directionType, Context);
                    }
                }
            }
            return viewModel;
        }
        /// <summary>
        /// This method show SelectBindingDialog to allow user select and create Binding.
        /// </summary>
        /// <param name="parameter">An object.</param>
        public override void Execute(object parameter)
        {
            RemoveNodeSelections();

            // Same three owner kinds as GetViewModel, checked in the same order, so the stored
            // viewModel matches the branch that shows it. The branches differ only in the dialog
            // title and the context that hosts the dialog.
            GraphMemberViewModel graphMember = Context.LogicalOwner as GraphMemberViewModel;
            if (graphMember != null)
            {
                // Members are titled with their full identifier from Helper, while parameters and
                // extended ports below use their plain Identifier.
                string fullIdentifierOfMember = Helper.GetFullIdentifier(graphMember.Model, (IIdentifiable)graphMember.Model);
                graphMember.Context.ShowDialogBlockingOnlyOwnerFrame(
                    new SelectBindingDialog
                        {
                            Title = fullIdentifierOfMember,
                            AssociatedTargets = new List<object> { graphMember.Context.Editor.Original },
                            DataContext = viewModel,
                            MaximizeButtonVisibility = Visibility.Visible
                        });
                // The model is disposed once the dialog call returns, and the return keeps the
                // later owner checks from running.
                viewModel.Dispose();
                return;
            }

            GraphParameterViewModel graphParameter = Context.LogicalOwner as GraphParameterViewModel;
            if (graphParameter != null)
            {
                // Formatting with "{0}" yields the identifier's string form under the current
                // culture.
                string fullIdentifierOfParameter = string.Format(CultureInfo.CurrentCulture, "{0}", graphParameter.Identifier);
                graphParameter.Context.ShowDialogBlockingOnlyOwnerFrame(
                    new SelectBindingDialog
                    {
                        Title = fullIdentifierOfParameter,
                        AssociatedTargets = new List<object> { graphParameter.Context.Editor.Original },
                        DataContext = viewModel,
                        MaximizeButtonVisibility = Visibility.Visible
                    });
                viewModel.Dispose();
                return;
            }

            GraphExtendedPortViewModel graphExtendedPort = Context.LogicalOwner as GraphExtendedPortViewModel;
            if (graphExtendedPort != null)
            {
                string fullIdentifierOfExtendedPort = string.Format(CultureInfo.CurrentCulture, "{0}", graphExtendedPort.Identifier);
                graphExtendedPort.Context.ShowDialogBlockingOnlyOwnerFrame(
                    new SelectBindingDialog
                    {
                        Title = fullIdentifierOfExtendedPort,
                        AssociatedTargets = new List<object> { graphExtendedPort.Context.Editor.Original },
                        DataContext = viewModel,
                        MaximizeButtonVisibility = Visibility.Visible
                    });
                viewModel.Dispose();
            }
        }

        /// <summary>
        /// Deselected nodes in graph
        /// </summary>
        private void RemoveNodeSelections()
        {
            // Null-conditional chain: if the port has no context, its owner is not a GraphObject,
            // or the editor has no graph binder, nothing is deselected.
            BaseTemplateEditorContext baseTemplateEditorContext = (this.Context?.LogicalOwner as GraphObject)?.Context as BaseTemplateEditorContext;
            YBaseGraph baseGraph = baseTemplateEditorContext?.Graph?.Binder?.BaseGraph;
            if (baseGraph != null)
            {
                // The base graph is cast to a yFiles GraphControl to read its current node
                // selection, which is handed to the selection manager as model items to unselect.
                ySelectionModel selectedNodes = ((yWorks.Controls.GraphControl)baseGraph).Selection.SelectedNodes;
                IEnumerable<yModelItem> nodes = selectedNodes;
                baseGraph.SelectionManager.UnselectGraphItems(nodes);
            }
        }

        /// <summary>
        /// Determines whether this command can execute in its current state.
        /// </summary>
        /// <param name="parameter">Data used by the command.</param>
        /// <returns>True if this command can be executed; otherwise false.</returns>
        public override bool CanExecute(object parameter)
        {
            var returnValue = false;
            // A port with no context can never create a binding.
            if (this.Context == null)
            {
                returnValue = false;
            }
            else
            {
                // Hard casts: the owner must be a GraphObject whose Context is a
                // BaseTemplateEditorContext; any other owner throws here instead of returning
                // false.
                var baseTemplateContext = (BaseTemplateEditorContext)((GraphObject)this.Context.LogicalOwner).Context;
                // Read-only view mode disables the command before any view model is built.
                if (baseTemplateContext.Editor.Mode == EditorMode.View)
                {
                    returnValue = false;
                }
                else
                {
                    returnValue = CanExecute(baseTemplateContext, returnValue);
                }
            }
            return returnValue;
        }

        /// <summary>
        /// Returns false for simplified graph views, interface templates and input-value owners;
        /// otherwise rebuilds the stored view model and enables the command only if a model was
        /// built and its Collection is null or has items. canExecuteDefault is replaced on every
        /// branch.
        /// </summary>
        private bool CanExecute(BaseTemplateEditorContext baseTemplateContext, bool canExecuteDefault)
        {
            bool returnValue = canExecuteDefault;
            // The binder is cast to YDefaultGraphBinder to reach its BaseGraph.
            YBaseGraph yBaseGraph = (baseTemplateContext != null) ? ((YDefaultGraphBinder)baseTemplateContext.Graph.Binder).BaseGraph : null;

            if (yBaseGraph != null && yBaseGraph.ContentManager.IsViewSimplified)
            {
                returnValue = false;
            }
            else if (baseTemplateContext != null && baseTemplateContext.BaseTemplate is Interface)
            {
                returnValue = false;
            }
            else if (this.Context.LogicalOwner is GraphInputValueViewModel)
            {
                returnValue = false;
            }
            else
            {
                // Disposing before rebuilding leaves only one live model in the field after each
                // call.
                this.viewModel?.Dispose();
                this.viewModel = this.GetViewModel();
                // Only a non-null, empty Collection disables the command. Example: a Collection
                // with 0 items gives false, one with 3 items gives true, and a null Collection
                // also gives true.
                if (this.viewModel == null || (this.viewModel.Collection != null && this.viewModel.Collection.Count == 0))
                {
                    returnValue = false;
                }
                else
                {
                    returnValue = true;
                }
            }

            return returnValue;
        }
    }
}
