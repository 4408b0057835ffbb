using System;
using System.Collections.Generic;
using System.Windows.Input;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Utilities;

namespace JaldeMex.ProcessExpert.ProjectWorkArea.Interfaces
{
    /// <summary>
    /// Provide Interface for ExecutablesInnerContent. This is used to communicate with Executable Inner Content.
    /// </summary>
    public interface IExecutablesInnerContent : IDisposable
    {
        /// <summary>
        /// Event that will be fired when an inner content is changed
        /// </summary>
        event EventHandler ContentChanged;

        /// <summary>
        /// Command Collection for specifying a command to Output Inner Content
        /// </summary>
        IEnumerable<ICommand> Commands { get; }

        /// <summary>
        /// Event handler for Output Inner Content
        /// </summary>
        /// <param name="args">Contains a bool of Expanded</param>
        void OnInnerContentExpanded(ExpandedEventArgs args);
    }
}
