/*
 * A view model used as a paste destination, with hooks before and after pasting, a paste check,
 * lookups of target objects and system names by key, and fault handling.
 */
using System;
using System.Collections.Generic;
using JaldeMex.ProcessExpert.Core.DataObjects;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    public interface IPasteTarget : IViewModel
    {
        void BeforePaste();
        /// <summary>
        /// Receives the pasted items and the failed ones separately, plus a multi-target flag.
        /// </summary>
        void AfterPasteCompleted(Result pasteResult, List<CopyPasteDataItem> pasteDataItems, List<CopyPasteDataItem> failedDataItem, bool ismultitargetPaste);
        Tuple<bool, bool> CanPaste();
        object GetTargetObject(string system, long key);
        string GetSystemName(long systemKey);
        void ProcessFault(Result result);
    }
}
