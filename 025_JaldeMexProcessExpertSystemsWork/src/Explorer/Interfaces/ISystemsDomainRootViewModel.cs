using JaldeMex.ProcessExpert.SystemsWorkArea.Explorer.Commands;

namespace JaldeMex.ProcessExpert.SystemsWorkArea.Explorer.Interfaces
{
    /// <summary>
    /// System level interface
    /// </summary>
    public interface ISystemsDomainRootViewModel
    {
        /// <summary>
        /// system name
        /// </summary>
        string System { get; set; }

        /// <summary>
        /// back up recovery key
        /// </summary>
        long Key { get; set; }
    }
}
