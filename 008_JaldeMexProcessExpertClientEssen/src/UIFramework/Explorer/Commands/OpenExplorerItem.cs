using JaldeMex.ProcessExpert.ClientEssentials.Commands;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Explorer.ViewModels;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Explorer.Commands
{
    /// <summary>
    /// Abstract command class to open frames from Explorer tree.
    /// </summary>
    /// <typeparam name="TFrameContent">ViewModel type that is be shown in the opened frame</typeparam>
    /// <typeparam name="TCommandTarget">ViewModel type from which the command will be executed</typeparam>
    public abstract class OpenExplorerItem<TFrameContent, TCommandTarget> : OpenWorkFrame
        where TFrameContent : FrameContent
        where TCommandTarget : IExplorerTreeItemViewModel
    {
        /// <summary>
        /// Owner of the opened frame (read by the subclasses as their target's model type)
        /// </summary>
        protected dynamic Model{ get; private set; }                

        /// <summary>
        /// The view model the command runs on.
        /// </summary>
        protected new TCommandTarget Target
        {
            get { return (TCommandTarget)base.Target; }
        }

        /// <summary>
        /// Executes the command.
        /// </summary>
        public override Result Execute()
        {
            // The cast throws if Target is not TCommandTarget; Initialize relies on the same cast.
            TCommandTarget commandTarget = (TCommandTarget) Target;

            // The default work area is the owner of the source frame; OpenFrameArgs below can
            // override it.
            IWorkArea targetWorkArea = commandTarget.Frame.Owner;

            // The system, domain and internal name are copied from the source frame; RootId and
            // FrameContent come from subclasses.
            FrameCreationParameters frameParams = new FrameCreationParameters(
                commandTarget.Frame.System,
                commandTarget.Frame.Domain, 
                commandTarget.Frame.InternalName,
                typeof(TFrameContent),
                RootId(),
                FrameContent);

            OpenFrameArgs openFrameArgs = Arguments as OpenFrameArgs;
            if (openFrameArgs != null)
            {
                // An explicit work area in the arguments replaces the source frame's owner.
                targetWorkArea = openFrameArgs.WorkArea;
            }

            IViewFrame workFrame = targetWorkArea.OpenFrame(frameParams);

            // The frame is initialized before LoadData, so view models exist by the time data
            // arrives.
            InitializeFrame(workFrame);
            workFrame.LoadData();

            return new Result() { IsSuccess = true };
        }

        /// <summary>
        /// Creates the FrameId for a new frame.
        /// </summary>
        protected abstract object RootId();

        /// <summary>
        /// Creates the FrameContent for a new frame.
        /// </summary>
        protected abstract TFrameContent FrameContent();

        /// <summary>
        /// Initializes the <see cref="IViewModel"/> property of the frame.
        /// </summary>
        /// <param name="workFrame"><see cref="IViewFrame"/> of the new frame to be initialized</param>
        protected abstract void InitializeFrame(IViewFrame workFrame);

        public override void Initialize()
        {
            // The base initialization runs before Model is read.
            base.Initialize();
            // Assuming that the underlying model is an Element or a BaseDimension
            Model = ((TCommandTarget)Target).Model;            
        }

        public override bool CanExecute()
        {
            return true;
        }

    }
}
