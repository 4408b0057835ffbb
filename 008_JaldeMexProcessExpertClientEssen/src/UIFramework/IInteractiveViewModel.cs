using System;
using System.Collections.Generic;

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    /// <summary>
    /// Extension interface to view models: indicates that some input sources should be ignored for command bindings.
    /// Implement this if there's lots of PropertyGrids in your view, and you don't want user's edit sessions to be cancelled by switching context/workspace.
    /// </summary>
    public interface IInteractiveViewModel
    {
        /// <summary>
        /// Commands raised by input from these types are ignored, so that edits in property grids
        /// are not cancelled by those commands.
        /// </summary>
        IList<Type> KnownInputCommandEventSourcesToIgnore();
    }
}
