/*
 * Base for explorer commands that find their application context from the target and run one hook
 * when executed. Execute calls InstanceHandle, which is empty unless a subclass overrides it, then
 * always reports success; ValidateVisibility copies IsVisibleCommand into IsVisible.
 */
using JaldeMex.ProcessExpert.ApplicationWorkArea.Explorer.Context;
using JaldeMex.ProcessExpert.ApplicationWorkArea.Explorer.Search;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.ApplicationWorkArea.Explorer.Commands
{
    public abstract class ApplicationCommand : StaticTargetCommand
    {

        public ApplicationContext Context
        {
            get
            {
                // Target is tried as IContext, then as IViewModel through its frame, else cast to
                // FrameContent; a context of another type gives null.
                var context = Target as IContext;

                return context == null
                    ? Target is IViewModel
                    ? ((IViewModel)Target).Frame.ContextInfo as ApplicationContext
                    : ((FrameContent)Target).Owner.ContextInfo as ApplicationContext
                    : context.Context;
            }
        }

        public override Result Execute()
        {
            InstanceHandle();

            return new Result { IsSuccess = true };
        }

        protected virtual void InstanceHandle() { }

        public override void ValidateVisibility()
        {
            IsVisible = IsVisibleCommand();
        }

        public override bool CanExecute()
        {
            return true;
        }

        protected virtual bool IsVisibleCommand()
        {
            return true;
        }
    }
}
