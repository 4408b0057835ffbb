/*
 * Editor for interface templates, built on the base graph editor. It supplies its own factories
 * and binder. Dropping an Interface opens a flow-selection dialog, and on OK a nested element of
 * that interface and flow is created in the current base template. Deleting an edge between two
 * port children deletes the source member through a command, instead of only removing the edge.
 */
using System;
using System.Collections.Generic;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
    using JaldeMex.ProcessExpert.CanvasFoundation.Core.Graph.Events;
    using JaldeMex.ProcessExpert.CanvasFoundation.Core.Port;
    using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
    using JaldeMex.ProcessExpert.Templatization;
    using JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands.Editor;
    using JaldeMex.ProcessExpert.TemplatizationWorkArea.Context;
    using JaldeMex.ProcessExpert.TemplatizationWorkArea.Controls;
    using System.Windows;
    using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Views;
    using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;
    using Templatization.Commands;

    public class GraphInterfaceEditor : GraphBaseTemplateEditor
    {
        public GraphInterfaceEditor(Object model, IViewFrame frame)
            : base(model, frame)
        {
        }

        protected override GraphFactories OnGenerateFactories()
        {
            return new GraphInterfaceEditorFactories(Context);
        }

        protected override BaseTemplateEditorBinder OnGenerateBinder()
        {
            return new GraphInterfaceEditorBinder(this);
        }

        /// <summary>
        /// An Interface goes to flow selection instead of base creation, and type, position and
        /// etymon are ignored on that path.
        /// </summary>
        protected override void CreateElement(object sender, Type type, Position position, string etymon)
        {
            var sendInterface = sender as Interface;

            if (sendInterface != null)
            {
                SelectFlow(sendInterface);
            }
            else
            {
                base.CreateElement(sender, type, position, etymon);
            }
        }

        protected override void InteractionDeleteBinding(DeleteEdgeEventArgs e)
        {
            var bindingContext = e.EdgeContext as GraphBindingViewModel;
            if (bindingContext == null)
            {
                return;
            }
            // When both ends are port children, the source member is deleted with a command and
            // the event is marked handled; any other edge falls back to base handling.
            if (bindingContext.SourceViewModel is IPortChild && bindingContext.DestinationViewModel is IPortChild)
            {
                GraphDeleteMemberCommand command = new GraphDeleteMemberCommand()
                {
                    Target = bindingContext.SourceViewModel
                };
                command.AllTargets = new List<Object>() { bindingContext.SourceViewModel };
                command.Initialize();
                command.Execute();
                e.Handled = true;
            }
            else
            {
                base.InteractionDeleteBinding(e);
            }
        }

        private void NestedTryCreate(Templatization.Interface @interface, Templatization.FlowType flow)
        {
            // The nested element is added to the base template this editor is working on.
            Context.Execute(new CreateNested { Aggregate = Context.BaseTemplate, Type = @interface, Flow = flow });
        }

        internal void SelectFlow(Templatization.Interface @interface)
        {
            SelectPortDialog dialog = new SelectPortDialog()
            {
                CommandHeader = Strings.SelectNestedFlow,
                AssociatedTargets = new List<object>() { @interface }
            };

            // The dialog view model is also passed to the callback, so the callback can read the
            // flow the user picked.
            var selectFlowDialogViewModel = new SelectFlowDialogViewModel(@interface);
            dialog.DataContext = selectFlowDialogViewModel;

            // The callback reads its parameters by position, interface first and then the view
            // model, so this order must stay the same.
            Context.ShowDialog(dialog, SelectFlowDialogCallBack, @interface, selectFlowDialogViewModel);
        }

        private void SelectFlowDialogCallBack(MessageBoxResult messageBoxResult, params object[] parameters)
        {
            // Any result other than OK throws away the selection and creates nothing.
            if (messageBoxResult == MessageBoxResult.OK)
            {
                NestedTryCreate((Interface)parameters[0], ((SelectFlowDialogViewModel)parameters[1]).SelectedFlow);
            }
        }
    }
}
