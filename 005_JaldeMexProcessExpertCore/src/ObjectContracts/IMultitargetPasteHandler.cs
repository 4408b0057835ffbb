using System.Collections.Generic;
using System.ServiceModel;
using static JaldeMex.ProcessExpert.Core.Constants;
using JaldeMex.ProcessExpert.Core.DataObjects;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;

namespace JaldeMex.ProcessExpert.Core.ObjectContracts
{
    /// <summary>
    /// Provides multi-target paste capability for any implementor.
    /// </summary>
    [ServiceContract]
    public interface IMultitargetPasteHandler
    {
        /// <summary>
        /// Pastes the specified pastable information to target objects.
        /// </summary>
        /// <param name="targetKeys">The key of target objects to paste to.</param>
        /// <param name="copyPasteDataItems">The pastable information.</param>
        Result MultitargetPaste(IList<long> targetKeys, IList<CopyPasteDataItem> copyPasteDataItems);
    }
}
