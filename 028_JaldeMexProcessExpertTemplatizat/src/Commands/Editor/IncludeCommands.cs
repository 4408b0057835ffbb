/*
 * Defines editor commands that send work to the server for exposed ports, parameters, selections
 * and includes. Each one builds an InnerCommand in Initialize that acts on Context.BaseTemplate.
 * ExposedPortUpdateIsExploded switches an exposed element between exploded and imploded. The
 * IncludeDeferAllUnbound family defers unbound interfaces, parameters or both, chosen through
 * virtual flags that subclasses override. The three CreateDeferred commands share Ctrl+D but bind
 * to different view model types, so each handles its own kind of target.
 */
namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands.Editor
{
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
    using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
    using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Commands;
    using JaldeMex.ProcessExpert.Templatization;
    using JaldeMex.ProcessExpert.Templatization.Commands;
    using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;
    using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.Contracts;

    [CommandBinding(typeof(GraphExposedNestedViewModel), CommandTriggers.Click, CommandInvokingEnvironments.Canvas, DisplayCategory = 60, DisplayOrder = 70)]
    [CommandBinding(typeof(GraphExposedPortViewModel), CommandTriggers.Click, CommandInvokingEnvironments.Canvas, DisplayCategory = 60, DisplayOrder = 70)]
    public class ExposedPortUpdateIsExploded : EditorServerCommand 
    {
        public sealed override void Initialize()
        {
            // Target.Model must be both a Member and an IExplodable, or these casts throw.
            var elt = (Member)Target.Model;
            var explodableElt = (IExplodable)Target.Model;

            // The label and NewValue both come from the current state, so the command always
            // offers the opposite state. For example, IsExploded true shows Implode and sends
            // false.
            DisplayName = explodableElt.IsExploded ? Resources.Base.Strings.Implode : Resources.Base.Strings.Explode;
            IsEditCommand = true;
            IsExpectedObjectCommand = true;
            AffectBindings = true;

            InnerCommand = new SwitchIsExploded
                               {
                                   Aggregate = Context.BaseTemplate, 
                                   Element = elt.Owner, 
                                   Target = elt, 
                                   NewValue = !explodableElt.IsExploded
                               };
        }

        protected override bool CanExecuteEditorCommand()
        {
            // Exploding is only possible inside a composite aggregate.
            var composite = Context.AggregateViewModel as CompositeViewModel;
            if (composite == null)
            {
                return false;
            }

            var bNested = Target as GraphExposedNestedViewModel;
            if (bNested != null)
            {
                // Nested elements that belong to an include block are excluded here and in
                // IsVisibleCommand.
                if (bNested.GraphBlock is GraphIncludeViewModel)
                {
                    return false;
                }
            }

            return Target.CanSwitchExplodableMode() && composite.CanExplode(Target);
        }

        protected override bool IsVisibleCommand()
        {
            var bNested = Target as GraphExposedNestedViewModel;
            if (bNested != null)
            {
                if (bNested.GraphBlock is GraphIncludeViewModel)
                {
                    return false;
                }
            }
            return true;
        }
    }

    public class IncludeDeferAllUnbound : EditorServerCommand
    {
        public sealed override void Initialize()
        {
            IsEditCommand = true;
            DisplayName = GetDisplayName();

            // The two flags come from virtual methods, so subclasses change what the server
            // command defers without overriding Initialize.
            InnerCommand = new DeferUnboundDeferrables
            {
                Aggregate = Context.BaseTemplate,
                Target = Target.Model,
                DeferUnboundInterfaces = DeferUnboundInterfaces(),
                DeferUnboundParameters = DeferUnboundParameters(),
            };
        }

        protected virtual string GetDisplayName()
        {
            return Resources.Base.Strings.DeferAllUnbound;
        }

        protected virtual bool DeferUnboundParameters()
        {
            return true;
        }

        protected virtual bool DeferUnboundInterfaces()
        {
            return true;
        }

        private bool CanDeferUnboundInterface()
        {
            // This check is the whole test, so the result equals DeferUnboundInterfaces().
            if(!DeferUnboundInterfaces())
            {
                return false;
            }

            return true;
        }

        private bool CanDeferUnboundParameters()
        {
            if(!DeferUnboundParameters())
            {
                return false;
            }

            return true;
        }

        private bool CanExecuteDefer()
        {
            // Given the helpers above, this equals DeferUnboundParameters() ||
            // DeferUnboundInterfaces(). For example, IncludeDeferUnboundInterfaces gives false ||
            // true, so it is true for all three shown classes.
            return (DeferUnboundParameters() && CanDeferUnboundParameters()) ||
                (DeferUnboundInterfaces() && CanDeferUnboundInterface());
        }

        protected sealed override bool CanExecuteEditorCommand()
        {
            return CanExecuteDefer();
        }

        protected override void Handle()
        {
            // This runs through ExecuteExpectedCommand with the InnerCommand built in Initialize.
            Context.ExecuteExpectedCommand(InnerCommand);
        }

    }

    public class IncludeDeferUnboundInterfaces : IncludeDeferAllUnbound
    {
        protected override string GetDisplayName()
        {
            return Resources.Base.Strings.DeferUnboundInterfaces;
        }

        /// <summary>
        /// This turns off parameter deferral, so only interfaces are deferred.
        /// </summary>
        protected override bool DeferUnboundParameters()
        {
            return false;
        }

    }

    public class IncludeDeferUnboundParameters : IncludeDeferAllUnbound
    {
        protected override string GetDisplayName()
        {
            return Resources.Base.Strings.DeferUnboundParameters;
        }

        /// <summary>
        /// This turns off interface deferral, so only parameters are deferred.
        /// </summary>
        protected override bool DeferUnboundInterfaces()
        {
            return false;
        }

    }

    #region DeferredCommands

    [KeyInputGestureBinding(ModifierKeys.Control, KeyData.D)]
    [CommandBinding(typeof(GraphExposedPortViewModel), CommandTriggers.Click | CommandTriggers.Enter, CommandInvokingEnvironments.Canvas, null, false, DisplayCategory = 50, DisplayOrder = 72)]
    public class CreateDeferredPortCommand : EditorServerCommand
    {
        public override void Initialize()
        {
            IsEditCommand = true;
            IsExpectedObjectCommand = true;
            // The chained assignment gives DisplayName and AdditionalInfo the same text.
            DisplayName = AdditionalInfo = Resources.Base.Strings.CreateDeferred;
            InnerCommand = new CreateDeferredPort
            {
                Aggregate = Context.BaseTemplate,
                Target = Target.Model,
            };
        }

        protected override bool CanExecuteEditorCommand()
        {
            // Unlike the selection and parameter variants, this also requires the InnerCommand
            // built in Initialize to report itself enabled.
            return Target.CanBeDeferred() && InnerCommand.IsEnabled;
        }
    }

    [KeyInputGestureBinding(ModifierKeys.Control, KeyData.D)]
    [CommandBinding(typeof(GraphSelectionViewModel), CommandTriggers.Click | CommandTriggers.Enter, CommandInvokingEnvironments.Canvas, null, false, DisplayCategory = 50, DisplayOrder = 70)]
    public class CreateDeferredSelectionCommand : EditorServerCommand
    {
        public override void Initialize()
        {
            IsEditCommand = true;
            IsExpectedObjectCommand = true;
            DisplayName = AdditionalInfo = Resources.Base.Strings.CreateDeferred;
            InnerCommand = new CreateDeferredSelection
            {
                Aggregate = Context.BaseTemplate,
                Target = Target.Model,
            };
        }

        protected override bool CanExecuteEditorCommand()
        {
            // Only the target's own CanBeDeferred decides here.
            return Target.CanBeDeferred();
        }
    }

    [KeyInputGestureBinding(ModifierKeys.Control, KeyData.D)]
    [CommandBinding(typeof(GraphExposedParameterViewModel), CommandTriggers.Click | CommandTriggers.Enter, CommandInvokingEnvironments.Canvas, null, false, DisplayCategory = 50, DisplayOrder = 71)]
    public class CreateDeferredParameterCommand : EditorServerCommand
    {
        public override void Initialize()
        {
            IsEditCommand = true;
            IsExpectedObjectCommand = true;
            DisplayName = AdditionalInfo = Resources.Base.Strings.CreateDeferred;
            InnerCommand = new CreateDeferredParameter
            {
                Aggregate = Context.BaseTemplate,
                Target = Target.Model,
            };
        }

        protected override bool CanExecuteEditorCommand()
        {
            return Target.CanBeDeferred();
        }
    }

    #endregion
}
