namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework.ProgressStatus
{
    using System.Windows;
    using System.Windows.Media;

    /// <summary>
    /// State used to draw a progress icon and its tooltip on an item.
    /// </summary>
    public interface IProgressStateProvider
    {
        /// <summary>
        /// Gets a value indicating whether IsExclusiveLocked.
        /// </summary>
        bool IsBaseEntityLocked { get; }

        /// <summary>
        /// gets the geometry for icon to be displayed for each type of progress state
        /// </summary>
        Geometry ProgressIcon { get; }

        /// <summary>
        /// Whether the progress icon is shown at all.
        /// </summary>
        bool IsProgressStateVisible { get; }

        /// <summary>
        /// gets tool tip for the icon representing the type of progress state
        /// </summary>
        string ProgressTooltip { get; }

    }
}
