/*
 * Lets the user bind graph elements in two steps on the canvas: GraphBindingGetOrigin stores its
 * target in the shared Context.BindingSourceCached, and GraphBindingSetDestination later reads
 * that cached source to create a binding to its own target. So "get origin" must run before "set
 * destination", which stays hidden until a source is cached. Both commands are edit commands, are
 * hidden in the interface editor, and ask the aggregate view model whether the binding is allowed
 * or possible before acting.
 */
namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands.Editor
{
    using Helper = JaldeMex.ProcessExpert.TemplatizationWorkArea.Helper;
    using System.Reflection;

    using JaldeMex.ProcessExpert.CanvasFoundation.Core.Binder;
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
    using JaldeMex.ProcessExpert.ClientEssentials.Utilities;
    using JaldeMex.ProcessExpert.CommonResources.StringResourcesManager;
    using JaldeMex.ProcessExpert.Core.ObjectContracts;
    using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
    using JaldeMex.ProcessExpert.Templatization;
    using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;

    [CommandBinding(typeof(IGraphBindingDestinationProvider), CommandTriggers.Click | CommandTriggers.Enter, CommandInvokingEnvironments.Canvas, DisplayCategory = 80, DisplayOrder = 21)]
    [KeyInputGestureBinding(ModifierKeys.Control, KeyData.B)]
    public class GraphBindingSetDestination : EditorMultiCommand
    {
        public override void Initialize()
        {
            this.IsEditCommand = true;

            if (this.Context.BindingSourceCached != null)
            {
                // Identifier is read through dynamic, so any cached source must expose a string
                // Identifier at runtime.
                string s0 = ((dynamic)this.Context.BindingSourceCached).Identifier;
                string sName = string.Empty;

                var gmvm = this.Context.BindingSourceCached as GraphMemberViewModel;
                if (gmvm != null)
                {
                    // For a dotted identifier, only the final character of s0 is appended after
                    // the dot. For example, "a.b" yields the full identifier plus ".b".
                    if (s0.Contains("."))
                    {
                        sName = Helper.GetFullIdentifier(gmvm.Model, (IIdentifiable)gmvm.Model, this.Context) + "." + s0[s0.Length - 1];
                    }
                    else
                    {
                        sName = Helper.GetFullIdentifier(gmvm.Model, (IIdentifiable)gmvm.Model, this.Context);
                    }
                }
                else
                {
                    // Sources that are not graph members fall back to their DisplayInformation if
                    // they are input values, or to the raw identifier otherwise.
                    var giavm = this.Context.BindingSourceCached as GraphInputValueViewModel;
                    if (giavm != null)
                    {
                        sName = giavm.DisplayInformation;
                    }
                    else
                    {
                        sName = s0;
                    }
                }

                DisplayName = string.Format(Resources.Base.Strings.CreateBindingFromSource, sName);
            }
        }

        protected override void Handle()
        {
            // An input-value source needs the InputValue binding type; every other source gets a
            // plain Input binding.
            var bindingType = BindingType.Input;
            if (this.Context.BindingSourceCached is GraphInputValueViewModel)
            {
                bindingType = BindingType.InputValue;
            }

            this.Context.AggregateViewModel.CreateBinding(this.Context.BindingSourceCached, this.Target, bindingType);
        }
        
        protected override bool IsVisibleCommand()
        {
            // Only the target is checked here (the source argument is null), so visibility does
            // not depend on which source was cached.
            return !(this.Context.Editor is InterfaceEditorViewModel) && this.Context.BindingSourceCached != null && this.Context.AggregateViewModel.IsAllowedBindingTo(new GraphBindingCreationArgs(null, this.Target));
        }

        protected override bool CanExecuteEditorCommand()
        {
            // The explicit cast throws if the cached source is not a GraphObject.
            return this.Context.BindingSourceCached != null && this.Context.AggregateViewModel.CanCreateBinding(new GraphBindingCreationArgs((GraphObject)this.Context.BindingSourceCached, this.Target));
        }
    }

    [KeyInputGestureBinding(ModifierKeys.Control, KeyData.G)]
    [CommandBinding(typeof(IGraphBindingSourceProvider), CommandTriggers.Click | CommandTriggers.Enter, CommandInvokingEnvironments.Canvas, DisplayCategory = 80, DisplayOrder = 20)]
    public class GraphBindingGetOrigin : EditorMultiCommand
    {
        public override void Initialize()
        {
            IsEditCommand = true;

            DisplayName = Resources.Base.Strings.CreateBindingFromHere;
        }

        /// <summary>
        /// No binding is made at this point. Remembering the target lets GraphBindingSetDestination
        /// use it as the source later.
        /// </summary>
        protected override void Handle()
        {
            // cache the binding source
            this.Context.BindingSourceCached = this.Target;
        }

        protected override bool IsVisibleCommand()
        {
            return
                !(this.Context.Editor is InterfaceEditorViewModel)
                && this.Context.AggregateViewModel.IsAllowedBindingFrom(new GraphBindingCreationArgs(this.Target))
                && base.IsVisibleCommand();
        }

        protected override bool CanExecuteEditorCommand()
        {
            bool canExecute = false;
            // A simplified view blocks starting a binding, even if the aggregate would allow one.
            if (((YDefaultGraphBinder)this.Context.Graph.Binder).BaseGraph.ContentManager.IsViewSimplified)
            {
                canExecute = false;
            }
            else
            {
                canExecute = this.Context.AggregateViewModel.CanCreateBindingFrom(new GraphBindingCreationArgs(this.Target));
            }
            return canExecute;
        }
    }
}
