/*
 * Preset map from two view-model types to the integers 2 and 3; Add throws if either type is added
 * again.
 */
using System;
using System.Collections.Generic;

namespace JaldeMex.ProcessExpert.SystemsWorkArea.Explorer.Views
{
    public class SystemExplorerNodesByBranchDictionary : Dictionary<Type, int>
    {
        public SystemExplorerNodesByBranchDictionary()
        {
            Add(typeof(GroupViewModel), 2);
            Add(typeof(PeSystemViewModel), 3);
        }
    }
}
