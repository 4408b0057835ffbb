/*
 * Pastes the same copied items onto several targets identified by key. CanExecute opens each key's
 * entity and asks it, as IPastable, whether it accepts the items. Execute hands the whole key list
 * and the items to the command target's IMultitargetPasteHandler.
 */
using System.Runtime.Serialization;
using System.Linq;
using JaldeMex.ProcessExpert.Core.ObjectContracts;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System;
using JaldeMex.ProcessExpert.Core.DataObjects;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;

namespace JaldeMex.ProcessExpert.Core.Commands
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Core.Commands")]
    public class MultitargetPaste : StaticTargetCommandWithArgs
    {
        public override Result Execute()
        {
            MultitargetPasteArgs arguments = (MultitargetPasteArgs)this.Arguments;
            return ((IMultitargetPasteHandler)this.Target).MultitargetPaste(arguments.TargetKeys, arguments.PasteDataItems);
        }

        public override bool CanExecute()
        {
            var arguments = (MultitargetPasteArgs)this.Arguments;
            // Select is lazy, so entities are opened one at a time and opening stops at the first
            // target that refuses.
            foreach (IPastable eachTarget in arguments.TargetKeys.Select(targetKey => SvcExecutionContext.Current.DataProvider.Open<IEntity>(targetKey) as IPastable))
            {
                if (eachTarget == null)
                {
                    // A key whose entity is not IPastable disables the command without setting a
                    // reason.
                    return false;
                }
                else 
                {
                    Tuple<bool, string> result = eachTarget.CanPaste(arguments.PasteDataItems);
                    if (!result.Item1)
                    {
                        this.ReasonIfDisabled = result.Item2;
                        return false;
                    }
                }
            }
            // With an empty TargetKeys list nothing is opened, and this type test alone decides
            // the result.
            return this.Arguments is MultitargetPasteArgs;
        }

        public override void Initialize()
        {
        }

    }

    [DataContract(Namespace = "JaldeMex.ProcessExpert.Core.Commands")]
    public class MultitargetPasteArgs : CommandTriggerArgs
    {
        public MultitargetPasteArgs()
        {
            // Only PasteDataItems gets an empty list; TargetKeys stays null until the sender sets
            // it. DataContract deserialization does not run this constructor, so received lists
            // hold whatever the message carried.
            this.PasteDataItems = new List<CopyPasteDataItem>();
        }
        [DataMember]
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "Required for DataMember, initialized in client")]
        public IList<long> TargetKeys { get; set; }
        [DataMember]
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "Required for DataMember, initialized in client")]
        public List<CopyPasteDataItem> PasteDataItems { get; set; }
    }
}
