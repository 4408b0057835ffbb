using System;
using JaldeMex.ProcessExpert.Dashboard.Authentication.ViewModels;

namespace JaldeMex.ProcessExpert.Dashboard.AboutWindow
{
    /// <summary>
    /// The about window's own view model: it asks the window to close and shows the help.
    /// </summary>
    public class AboutWindowViewModel : BaseViewModel
    {
        public event EventHandler CloseEventHandler;

        public static void ShowHelp()
        {
            UiCommands.ShowHelpFile();
        }

        public void Close()
        {
            CloseEventHandler?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>The General tab's view model.</summary>
    public class GeneralDetailsViewModel : BaseViewModel
    {
    }

    /// <summary>The Connected Clients tab's view model.</summary>
    public class ConnectedClientDetailsViewModel : BaseViewModel
    {
    }

    /// <summary>The Hot Fixes tab's view model.</summary>
    public class HotFixDetailsViewModel : BaseViewModel
    {
    }
}
