namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    using System.Collections.ObjectModel;

    /// <summary>
    /// Provides a mechanism to organize multiple <see cref="IWorkArea"/> instances, usually hosted on a <see cref="System.Windows.Controls.Grid"/>
    /// instance.
    /// </summary>
    public interface IWorkAreaGroup
    {
        /// <summary>
        /// Gets an observable readonly collection of container <see cref="IWorkArea"/> areas.
        /// </summary>
        ReadOnlyObservableCollection<IWorkArea> WorkAreas { get; }

        /// <summary>
        /// Gets the instance of the current <see cref="IWorkspace"/> that hosted this group instance.
        /// </summary>
        IWorkspace Owner { get; }
    }
}
