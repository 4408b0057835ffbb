/*
 * Creates a device I/O root entity inside the topology folder that is the command's target, built
 * from that folder's template for one hardware family. Subclasses supply the family, a device-type
 * label and the entity factory. Execute looks up the template, creates the entity inside a
 * transaction record, sends a "created" notification and returns the new node in a result object.
 */
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Core.Commands;
using JaldeMex.ProcessExpert.Core.Helper;
using JaldeMex.ProcessExpert.Data.Externalization;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.Templatization;

namespace JaldeMex.ProcessExpert.Topology.Commands
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Topology.Commands")]
    public abstract class CreateDeviceIoRoot : StaticTargetCommand
    {
        #region Template Properties

        /// <summary>
        /// Used both as the transaction category and in its description; for Ethernet IP the
        /// description reads "Create Ethernet IP Device-IO".
        /// </summary>
        protected abstract string DeviceType { get; }
        protected abstract string HardwareFamily { get; }

        /// <summary>
        /// Called once per successful Execute with the template's identifier and formatted version;
        /// the entity it returns becomes the node in the result.
        /// </summary>
        protected abstract DeviceIoRootEntity CreatorHandler(string templateIdentifier, string templateVersion);
     
        #endregion

        #region Command overloads

        public override bool CanExecute()
        {
            return true;
        }

        public override void Initialize()
        {
            IsEnabled = CanExecute();
        }

        public override Result Execute()
        {
            Template template;
            ResultObject<NodeEntity> result = new ResultObject<NodeEntity>();
            TopologyFolder selectedFolder = (TopologyFolder)Target;

            // If GetTemplates returns false, the result is marked failed. If it returns true with
            // a null template, IsSuccess keeps its default and the transaction is never completed.
            if (selectedFolder.GetTemplates("Hardware Family", HardwareFamily, out template))
            {
                using (TransactionRecord t = new TransactionRecord("Create", selectedFolder.FullPath, string.Format(CultureInfo.InvariantCulture, "{0} {1}", "Create", DeviceType), DeviceType, false))
                {
                    if (template != null)
                    {
                        // The lambda ignores its folder argument; the entity comes from
                        // CreatorHandler alone.
                        result.Result = selectedFolder.Create(folder => this.CreatorHandler(template.Identifier,template.Version.Format()));

                        result.IsSuccess = true;
                        NotificationHelper.SendNotification("Create", selectedFolder.FullPath, string.Format(CultureInfo.InvariantCulture, "{0} ({1} [{2}]) is created", result.Result.Identifier, template.Identifier, template.Version), DeviceType, false);
                        // Set last, so if Create or the notification throws, the record is
                        // disposed with Complete still false.
                        t.Complete = true;
                    }
                }
            }
            else
            {
                result.IsSuccess = false;
            }

            return result;
        }
        #endregion
    }
}
