/*
 * Resolves the listed instance keys to ApplicationInstance records and lets the parent container
 * assign and generate them in one call.
 */
using System.Collections.Generic;
using System.Linq;

using System.Runtime.Serialization;

using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Application;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.Instantiation;

namespace JaldeMex.ProcessExpert.Project.Commands.InstanceHandler
{
    //  Assign and Generate instances
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Project.Commands.InstanceHandler")]
    public class AssignInstanceAndGenerate : StaticTargetCommand
    {
        // Gets or sets the destination container.
        [DataMember]
        public Container ParentContainer { get; set; }

        // Gets or sets the instances key that are used to retrive their assciated instances.
        [DataMember]
        public IList<long> InstancesKeyList { get; set; }

        public override void Initialize()
        {
        }

        public override bool CanExecute()
        {
            return true;
        }

        public override Result Execute()
        {
            Result result = new Result {IsSuccess = true};
            List<Instance> instances = new List<Instance>();
            if (InstancesKeyList != null)
            {
                foreach (long instanceKey in InstancesKeyList)
                {
                    // Each key is looked up by ID; keys with no matching record are skipped
                    // without error, and a null key list yields no instances.
                    ApplicationInstance instance =
                        SvcExecutionContext.Current.DataProvider.First<ApplicationInstance>("%ID = ?", instanceKey);
                    if (instance != null)
                    {
                        instances.Add(instance);
                    }
                }
            }

            // With no instances found or no ParentContainer, nothing is assigned, yet the result
            // still reports success.
            if (instances.Count > 0 && ParentContainer != null)
            {
                // OfType keeps only ApplicationInstance items, which is every entry added above.
                ParentContainer.AssignInstanceAndGenerate(instances.OfType<ApplicationInstance>().ToList());
            }

            return result;
        }
    }
}
