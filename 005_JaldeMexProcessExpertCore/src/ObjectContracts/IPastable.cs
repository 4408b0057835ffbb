using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.ServiceModel;
using static JaldeMex.ProcessExpert.Core.Constants;
using JaldeMex.ProcessExpert.Core.DataObjects;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;

namespace JaldeMex.ProcessExpert.Core.ObjectContracts
{
    /// <summary>
    /// Provides paste capability for any implementor.
    /// </summary>
    [ServiceContract]
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "OK")]
    public interface IPastable
    {
        /// <summary>
        /// Pastes the specified pastable information.
        /// </summary>
        /// <param name="copyPasteDataItems">The paste information.</param>
        Result Paste(IList<CopyPasteDataItem> copyPasteDataItems);

        /// <summary>
        /// Indicates whether this instance can paste the specified info.
        /// </summary>
        /// <param name="copyPasteDataItems">The pastable information.</param>
        /// <returns><c>true</c> if this instance can paste the specified info; otherwise, <c>false</c>.</returns>
        Tuple<bool, string> CanPaste(IList<CopyPasteDataItem> copyPasteDataItems);
    }
}
