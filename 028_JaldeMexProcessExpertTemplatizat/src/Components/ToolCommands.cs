// A tool's own toolbar commands (the repository's save location pane names them): what each shows,
// its icon's resource key and the command it runs, and the command that opens a view tool.

using System;
using System.Windows.Input;

namespace JaldeMex.ProcessExpert.CommonResources.Repository.Commands.Components
{
    /// <summary>
    /// One command of a tool's toolbar.
    /// </summary>
    public class CommandInfo
    {
        public string DisplayName { get; set; }

        /// <summary>
        /// The resource key of the command's icon.
        /// </summary>
        public string GlyphImage { get; set; }

        public ICommand NormalCommand { get; set; }
    }
}

namespace JaldeMex.ProcessExpert.ClientEssentials.Repository.Commands
{
    using JaldeMex.ProcessExpert.TemplatizationWorkArea.Context;

    /// <summary>
    /// The view tools a toolbar command opens.
    /// </summary>
    public enum OviewType
    {
        Settings
    }

    /// <summary>
    /// Opens a view tool of the template explorer (the settings tool for Settings).
    /// </summary>
    public class AddViewToolCommand : ICommand
    {
        private readonly OviewType viewType;

        public AddViewToolCommand(OviewType viewType)
        {
            this.viewType = viewType;
        }

        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        /// <summary>
        /// The view opens in the template explorer, so it needs one.
        /// </summary>
        public bool CanExecute(object parameter)
        {
            return TemplatizationContext.Explorer != null;
        }

        public void Execute(object parameter)
        {
            if (this.viewType == OviewType.Settings)
            {
                TemplatizationContext.Explorer.ExplorerContext.Settings();
            }
        }
    }
}

namespace JaldeMex.ProcessExpert.CommonResources.Resources.Images
{
    /// <summary>
    /// Resource keys of the toolbar icons.
    /// </summary>
    public static class IconArtWorks
    {
        public const string SettingsIcon = "IxSettings";
        public const string CheckAllIcon = "IxCheckAll";
    }

    public static class CommonIcons
    {
        public const string ClearFilter = "IxClearFilter";
    }
}
