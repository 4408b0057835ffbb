/*
 * Adds, repositions or removes linked instances on the asset workspace opened by AssetKey. Each
 * entry of InstanceList is matched by Key against the InstanceKey of the workspace's position
 * records. In add mode an existing record only gets the new position. A missing record causes the
 * instance to be opened, added to ApplicationInstances if absent, and given a new position record.
 * In remove mode the position record and the instance entry are each removed when found. The
 * command reports success once the list is processed.
 */
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Application.Commands
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Application.Commands")]
    public class ChangeAssetWorkSpaceInstacePosition : StaticTargetCommand
    {
        /// <summary>
        /// Key used to open the AssetWorkSpace that holds both the position records and the
        /// instance collection.
        /// </summary>
        [DataMember]
        public long AssetKey { get; set; }

        /// <summary>
        /// Each item supplies the instance key to match and, in add mode, the position to store.
        /// </summary>
        [DataMember]
        public IList<LinkedInstanceData> InstanceList { get; set; }

        /// <summary>
        /// True removes every listed instance; false adds or moves it.
        /// </summary>
        [DataMember]
        public bool IsRemoveOperation { get; set; }

        public override bool CanExecute()
        {
            return true;
        }

        public override Result Execute()
        {
            AssetWorkSpace assetWorkSpace = SvcExecutionContext.Current.DataProvider.Open<AssetWorkSpace>(AssetKey);
            foreach (LinkedInstanceData instanceItem in InstanceList)
            {
                if (!IsRemoveOperation)
                {
                    // FirstOrDefault takes only the first record with this key, so a later
                    // duplicate record would never be updated.
                    LinkedInstancePosition instancePosition = assetWorkSpace.InstancesPostionData.FirstOrDefault(linkedInstancePosition => linkedInstancePosition.InstanceKey.Equals(instanceItem.Key));

                    if (instancePosition != null)
                    {
                        instancePosition.Position = instanceItem.Position;
                    }
                    else
                    {
                        ApplicationInstance instance = SvcExecutionContext.Current.DataProvider.Open<ApplicationInstance>(instanceItem.Key);

                        // The Contains check stops the instance from being added a second time
                        // when it is already linked but has no position record yet.
                        if (!assetWorkSpace.ApplicationInstances.Contains(instance))
                        {
                            assetWorkSpace.ApplicationInstances.Add(instance);
                        }

                        assetWorkSpace.InstancesPostionData.Add(new LinkedInstancePosition(instanceItem.Key, instanceItem.Position));
                    }
                }
                else
                {
                    LinkedInstancePosition instancePosition = assetWorkSpace.InstancesPostionData.FirstOrDefault(linkedInstancePosition => linkedInstancePosition.InstanceKey.Equals(instanceItem.Key));

                    if (instancePosition != null)
                    {
                        assetWorkSpace.InstancesPostionData.Remove(instancePosition);
                    }

                    // Matching is by Key, not by reference, so the stored entry is found even if
                    // it is a different object from one opened by key.
                    ApplicationInstance instance = (ApplicationInstance)assetWorkSpace.ApplicationInstances.FirstOrDefault(assetInstance => assetInstance.Key.Equals(instanceItem.Key));

                    if (instance != null)
                    {
                        assetWorkSpace.ApplicationInstances.Remove(instance);
                    }
                }
            }

            // Keys with nothing to update or remove are skipped silently, so success is returned
            // even then.
            return new Result { IsSuccess = true };
        }

        public override void Initialize()
        { }
    }
}
