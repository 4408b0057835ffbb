using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.Controls.MainBar
{
    /// <summary>
    /// The main bar of a main window: the target of the commands bound to the application toolbar
    /// ("AppToolBar").
    /// </summary>
    public class MainBarViewModel
    {
        public MainBarViewModel(IMainViewFrame mainViewFrame)
        {
            this.MainViewFrame = mainViewFrame;
        }

        /// <summary>
        /// The main window the bar belongs to.
        /// </summary>
        public IMainViewFrame MainViewFrame { get; private set; }
    }

    /// <summary>
    /// A command of the main bar: the client carries it out in <see cref="Handle"/>.
    /// </summary>
    public abstract class MainBarCommand : StaticTargetCommand
    {
        public override Result Execute()
        {
            Handle();
            return new Result { IsSuccess = true };
        }

        /// <summary>
        /// The command's action on the main bar (<see cref="CommandInfo.Target"/>).
        /// </summary>
        protected abstract void Handle();
    }
}
