using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.FoundationEssentials.Commands
{
    /// <summary>
    /// How a command is shown in menus: its place, the trigger it was found for, its keyboard
    /// gesture and check state.
    /// </summary>
    public abstract partial class CommandInfo
    {
        [DataMember]
        public int DisplayCategory { get; set; }

        [DataMember]
        public int DisplayOrder { get; set; }

        [DataMember]
        public CommandTriggers Trigger { get; set; }

        [DataMember]
        public KeyInputGesture Hotkey { get; set; }

        [DataMember]
        public bool IsChecked { get; set; }

        /// <summary>
        /// Enables the command when it can execute now.
        /// </summary>
        public virtual void ValidateCanExecute()
        {
            this.IsEnabled = this.CanExecute();
        }
    }

    /// <summary>
    /// The menu categories a metadata override names beside those of CommandCategory.
    /// </summary>
    public static class DisplayCategory
    {
        public const CommandCategory Action = CommandCategory.Edit;
    }

    /// <summary>
    /// Display data that replaces a command's own for one target type.
    /// </summary>
    public class CommandMetadata
    {
        public CommandCategory DisplayCategory { get; set; }

        public string DisplayName { get; set; }

        public int DisplayOrder { get; set; }
    }
}
