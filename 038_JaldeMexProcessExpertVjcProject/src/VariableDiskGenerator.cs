/*
 * Builds the update-table record for one variable disk participant element, or queues that
 * element's removal. Generate finds the element's project data and the update table for the
 * element's class. A disabled element has its key queued for deletion and its equipment item
 * entries pruned. An enabled element's name is validated first. Its parameters are then mapped to
 * table columns by GenerateDiskVariable. SetupDiskIoDevice finds the disk IO device for the UNIT
 * column and, when the cluster has several IO servers, adds disk devices for the standby servers.
 * The validationResult field is shared by these steps and collects their error messages.
 */
namespace JaldeMex.ProcessExpert.Vjc.Project
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Linq;
    using JaldeMex.ProcessExpert.Project;
    using JaldeMex.ProcessExpert.Project.Helper;
    using JaldeMex.ProcessExpert.Vjc.Project.Helpers;
    using JaldeMex.ProcessExpert.Vjc.Project.Source.Helpers;
    using JaldeMex.ProcessExpert.Vjc.Tools;
    using JaldeMex.ProcessExpert.Vjc.Tools.Dbf;
    using JaldeMex.ProcessExpert.Vjc.Project.Generators;

    /// <summary>
    /// Generates the Variable Disk IO Device
    /// </summary>
    [SuppressMessage("PESRules.PESStyleRules", "SE3002:ShouldBeInNameSpace", Justification = "Reviewed. Suppression is OK here.")]
    public class VariableDiskGenerator : ParticipantElementGenerator
    {
        /// <summary>
        /// Indicates error result of validation.
        /// </summary>
        private ValidationResult validationResult;

        /// <summary>
        /// Initializes a new instance of the VariableDiskGenerator class.
        /// </summary>
        /// <param name="facet">FST Supervision data facet</param>
        /// <param name="element">Participant element containing the data</param>
        /// <param name="updates">Update Tables for this project</param>
        /// <param name="validationResult">validation result</param>
        public VariableDiskGenerator(DataProjectFacet facet, JaldeMex.ProcessExpert.Solver.ParticipantElement element, VjcBulkUpdate updates, ValidationResult validationResult)
            : base(facet, element, updates, validationResult)
        {
            // Kept in a field so it can be passed by ref to the item name check in Generate;
            // whatever that call leaves in it is then used by GenerateDiskVariable.
            this.validationResult = validationResult;
        }

        /// <summary>
        /// Initializes a new instance of the VariableDiskGenerator class.
        /// </summary>
        /// <param name="facet">FST Supervision data facet</param>
        /// <param name="element">Profile element containing the data</param>
        /// <param name="updates">Update Tables for this project</param>
        /// <param name="validationResult">validation result</param>
        public VariableDiskGenerator(DataProjectFacet facet, ElementData element, VjcBulkUpdate updates, ValidationResult validationResult)
            : base(facet, element, updates, validationResult)
        {
            // Same field setup as the other constructor, so both construction paths reach Generate
            // with the same validation state.
            this.validationResult = validationResult;
        }

        /// <summary>
        /// Generate Method for Variable Disk.
        /// </summary>
        /// <returns>Status of generator participant</returns>
        [SuppressMessage(
            "Microsoft.Globalization",
            "CA1304:SpecifyCultureInfo",
            MessageId = "System.Int64.ToString",
            Justification = "Reviewed and handled parameter culture info.")]
        [SuppressMessage(
            "Microsoft.Globalization",
            "CA1303:Do not pass literals as localized parameters",
            MessageId = "System.Globalization.CultureInfo.get_InvariantCulture",
            Justification = "Reviewed. Suppression is OK here.")]
        public override GenerateResult Generate()
        {
            //// Participant Data Key as seen in VM
            long facetDataKey;
            // Never reassigned: every failing path returns Failed directly, so reaching the end of
            // Generate means success.
            GenerateResult result = GenerateResult.Succeed;

            TagContainer parentCluster;
            parentCluster = this.Facet.Parent as TagContainer;
            // The cluster is the grandparent of the facet; its identifier is later written to the
            // CLUSTER column of the record.
            string clusterId = parentCluster.Parent.Identifier;

            // Looks up the generated data by the element's full path and creates it when absent,
            // so a key and an identifier exist even on the first generation.
            ElementData elementData = this.GetElementFromProjectData();
            string elementIdentifier = elementData.Identifier;

            // Get the update table for the variable disk types
            UpdateTable variableDiskGeneratedTable = this.Updates.GetUpdateTable(VjcObjectModelHelper.GetUpdateTableName(this.Element.ClassName));
            // No update table is registered for this element class, so generation stops before any
            // record or facet information is touched.
            if (variableDiskGeneratedTable == null)
            {
                return GenerateResult.Failed;
            }

            long dataKey = elementData.Key;

            // SOCOID is also the column that GenerateDiskVariable fills with the element data key,
            // so records are matched on that key.
            variableDiskGeneratedTable.TableKey = "SOCOID";

            facetDataKey = this.Facet.Key;
            // Equipment item parameter lists, grouped by equipment name; only the deletion branch
            // below uses them.
            IDictionary<string, List<EquipItemParameters>> dictionary = VjcProjectHelper.GetEquipItemDictionary(this.Facet);

            Dictionary<string, string> generatedrecord = null;

            // A disabled element, whether disabled directly or as judged by the helper, is removed
            // rather than regenerated.
            if (!this.Element.IsEnabled || DataProjectFacetHelper.IsElementDisabled(this.Element))
            {
                //// Element has been deleted. Remove it.
                variableDiskGeneratedTable.DeleteRecords.Add(dataKey.ToString(CultureInfo.InvariantCulture));
                // Equipment items are pruned only for a facet that was generated before.
                if (this.Facet.GenerationState != GenerationState.NotGenerated)
                {
                    if (dictionary.ContainsKey(this.Facet.EquipmentName))
                    {
                        List<EquipItemParameters> equipItemParamList = dictionary[this.Facet.EquipmentName];
                        if (equipItemParamList.Any() == true)
                        {
                            // Removes only entries for this tag in this facet. The name compare
                            // ignores case: for facet key 42, "LEVEL1"/42 is removed, but
                            // "Level1"/43 is kept.
                            equipItemParamList.RemoveAll(x => x.TagName.Equals(elementIdentifier, StringComparison.OrdinalIgnoreCase) && x.FacetKey.Equals(facetDataKey));
                        }
                    }
                }

                // Records the element data key as not generated, matching the queued deletion.
                this.Updates.UpdateFacetsInformation(dataKey, false);
            }
            else
            {
                // Passed by ref so the helper can replace the validation result; later steps then
                // use the replaced one.
                bool isvalidName = ValidItemNameHelper.CheckForValidItemName(parentCluster.Parent, this.DataProvider.EquipmentName, this.Updates, this.Element, this.Facet, ref this.validationResult);
                if (!isvalidName)
                {
                    return GenerateResult.Failed;
                }

                bool isSuccess;
                // The invariant-culture data key becomes the SOCOID value; isSuccess reports
                // whether every mapped parameter passed the custom pin check.
                generatedrecord = this.GenerateDiskVariable(this.Element, this.DataProvider.EquipmentName, dataKey.ToString(CultureInfo.InvariantCulture), this.validationResult, out isSuccess);

                if (!isSuccess)
                {
                    // The error message was already added inside GenerateDiskVariable, and the
                    // partly built record is discarded here.
                    return GenerateResult.Failed;
                }

                // Uses the inherited IoDeviceName; this call may also create disk devices on
                // standby IO servers.
                DiskIoDevice diskIoDevice = this.SetupDiskIoDevice(this.IoDeviceName, parentCluster.Parent);

                // When no IO server holds a device of that name, the record is produced without a
                // UNIT column.
                if (diskIoDevice != null)
                {
                    generatedrecord.Add("UNIT", diskIoDevice.Identifier);
                }

                // Applied to the parameter columns before the CLUSTER and EQUIP columns are added.
                DataProjectFacetHelper.FixDurationFields(generatedrecord, variableDiskGeneratedTable.TableName);

                ////Separete equipment in the tables
                generatedrecord.Add("CLUSTER", clusterId);
                generatedrecord.Add("EQUIP", this.DataProvider.EquipmentName);

                // Records the element data key as generated, the reverse of the deletion branch.
                this.Updates.UpdateFacetsInformation(elementData.Key, true);

                // The record is only queued here; it is not written to the table yet.
                variableDiskGeneratedTable.UpdateRecords.Add(generatedrecord);
            }

            return result;
        }

        /// <summary>
        /// Generate the variable disk element
        /// </summary>
        /// <param name="participantElement">Participant element</param>
        /// <param name="equipmentName">EquipmentName value</param>
        /// <param name="elementDataKey">elemeent data key</param>
        /// <param name="validationResult">validation result</param>
        /// <param name="isSuccess">returns the operation status</param>
        /// <returns>Dictionary with the name and value pair</returns>
        [SuppressMessage(
            "Microsoft.Maintainability",
            "CA1502:AvoidExcessiveComplexity",
            Justification = "Complexity required for API call to use and assign proper paramenter values and set proper index.")]
        [SuppressMessage(
            "Microsoft.Globalization",
            "CA1305:SpecifyIFormatProvider",
            MessageId = "System.String.Format(System.String,System.Object,System.Object)",
            Justification = "Reviewed and handled parameter culture info.")]
        [SuppressMessage(
            "Microsoft.Globalization",
            "CA1303:Do not pass literals as localized parameters",
            MessageId = "System.Globalization.CultureInfo.get_InvariantCulture",
            Justification = "Reviewed. Suppression is OK here.")]
        private Dictionary<string, string> GenerateDiskVariable(JaldeMex.ProcessExpert.Solver.ParticipantElement participantElement, string equipmentName, string elementDataKey, ValidationResult validationResult, out bool isSuccess)
        {
            // Cleared only when a mapped parameter fails the custom pin check.
            isSuccess = true;
            Dictionary<string, string> keyValuePair = new Dictionary<string, string>();

            IDictionary<string, string> columnPropertyMap;
            // If the element class has no column map, an empty dictionary is returned with
            // isSuccess still true, so the record gets no SOCOID.
            if (VjcObjectModelHelper.VjcPropertyColumnNameMap.TryGetValue(participantElement.ClassName, out columnPropertyMap))
            {
                foreach (var element in participantElement.Parameters)
                {
                    string columnName;
                    // Parameters with no mapped column are skipped.
                    if (columnPropertyMap.TryGetValue(element.Identifier, out columnName))
                    {
                        // A true result marks the parameter's value as invalid. The error is added
                        // with the custom pin flag set, and the method returns at once.
                        if (VjcProjectHelper.ValidateCustomPin(element))
                        {
                            isSuccess = false;
                            validationResult.AddErrorMessage(this.ConstuctErrorMessage(participantElement, element, element.GetStringValue(), true));
                            return keyValuePair;
                        }

                        // Dictionary.Add throws ArgumentException if two parameters map to the
                        // same column name.
                        keyValuePair.Add(columnName, element.GetStringValue());
                    }
                }

                // Added after the loop, so SOCOID is present only when every mapped parameter
                // passed.
                keyValuePair.Add("SOCOID", elementDataKey);
            }

            return keyValuePair;
        }

        /// <summary>
        /// Setup Disk Io Device and Disk Pl Cs if there are multiple IO Servers.
        /// </summary>
        /// <param name="ioDeviceName">Name of the IO Device</param>
        /// <param name="cluster">The Cluster</param>
        /// <returns>The Disk Io Device</returns>
        [SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", MessageId = "2", Justification = "Reviewed and NullReferenceException not expected.")]
        [SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", MessageId = "1", Justification = "Reviewed and NullReferenceException not expected.")]
        [SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", MessageId = "0", Justification = "Reviewed and NullReferenceException not expected.")]
        [SuppressMessage("Microsoft.Reliability", "CA001:ReviewingCreateConfigurationOverrideDefault", Justification = "null only return when the disk io device not on the eligible io machine")]
        private DiskIoDevice SetupDiskIoDevice(string ioDeviceName, Cluster cluster)
        {
            DiskIoDevice diskIoDevice = null;
            // Scans the cluster's IO services in order, and the first IO server holding a matching
            // device wins.
            foreach (var ioServer in cluster.IoServices)
            {
                // Services that are not IoServer instances are skipped.
                IoServer peServer = ioServer as IoServer;
                if (peServer != null)
                {
                    // Device names are compared ignoring case.
                    IoDevice ioDevice = peServer.IoDevices.FirstOrDefault(x => x.Identifier.Equals(ioDeviceName, StringComparison.OrdinalIgnoreCase));

                    if (ioDevice != null)
                    {
                        // The break stops at the first match, so later servers with the same
                        // device name are not used.
                        diskIoDevice = peServer.GetDiskIoDevice(typeof(DiskIoDevice), ioDevice.Identifier);
                        break;
                    }
                }
            }

            // Runs only when a device was found, since the redundancy step dereferences it.
            if (diskIoDevice != null)
            {
                this.CheckAndCreateDiskPlCForRedundancy(cluster, diskIoDevice);
            }

            return diskIoDevice;
        }

        /// <summary>
        /// Check whether there are multiple IO Servers and create any Disk PlCs necessary
        /// </summary>
        /// <param name="cluster">The Cluster</param>
        /// <param name="diskIoDevice">The Disk IO Device</param>
        [SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", MessageId = "0", Justification = "Reviewed and NullReferenceException not expected.")]
        private void CheckAndCreateDiskPlCForRedundancy(Cluster cluster, DiskIoDevice diskIoDevice)
        {
            // With one IO service or none, no standby disk devices are created.
            if (cluster.IoServices.Count > 1)
            {
                TagContainer parentCluster;
                parentCluster = this.Facet.Parent as TagContainer;
                // Candidates are the normal IO devices of the facet's cluster whose startup mode
                // is Standby.
                IEnumerable<IoDevice> standbyIoDevices = VjcProjectHelper.GetNormalIoDevices(parentCluster).Where(device => device.StartupMode.Equals(Mode.Standby));
                Dictionary<IoServer, string> existingDiskIoDevices = new Dictionary<IoServer, string>();
                foreach (IoDevice standbyDevice in standbyIoDevices)
                {
                    // Keeps one device per IO server: the first standby device found on each
                    // server other than the one hosting the primary disk device.
                    if ((standbyDevice.Parent.Key != diskIoDevice.Parent.Key) && (existingDiskIoDevices.ContainsKey(standbyDevice.Parent) == false))
                    {
                        existingDiskIoDevices.Add(standbyDevice.Parent, standbyDevice.Identifier);
                    }
                }

                // Pre-incremented in the call, so the first extra server gets 2. With two extra
                // servers, they get 2 and 3.
                int index = 1;
                foreach (var existingDiskIoDevice in existingDiskIoDevices)
                {
                    // Each standby server gets a disk device named after its standby device and
                    // linked to the primary disk device.
                    existingDiskIoDevice.Key.GetDiskIoDevice(typeof(DiskIoDevice), existingDiskIoDevice.Value, diskIoDevice, ++index);
                }
            }
        }

        /// <summary>
        /// Constructs error message, when a parameter value contains invalid characters.
        /// </summary>
        /// <param name="participantElement">Target participant element</param>
        /// <param name="parameter">Target parameter</param>
        /// <param name="address">Target parameter address value</param>
        /// <param name="isCustomPin">Error type, custom pin specific or not</param>
        /// <returns>return error message - string</returns>
        [SuppressMessage(
            "Microsoft.Globalization",
            "CA1303:Do not pass literals as localized parameters",
            MessageId = "System.Globalization.CultureInfo.get_InvariantCulture",
            Justification = "Reviewed. Suppression is OK here.")]
        private string ConstuctErrorMessage(JaldeMex.ProcessExpert.Solver.ParticipantElement participantElement, JaldeMex.ProcessExpert.Solver.Parameter parameter, string address, bool isCustomPin)
        {
            // Six format arguments. The sixth is the boxed number 254 for non custom pin errors
            // and null otherwise.
            object[] obj = new object[]
                     { 
                        this.Facet.Parent.Identifier, 
                        this.Facet.Identifier, 
                        participantElement.Identifier, 
                        parameter.Identifier, 
                        address, 
                        !isCustomPin ? (object)254 : null 
                     };

            if (isCustomPin)
            {
                // The custom pin message uses only the first five arguments, so the sixth is
                // ignored.
                return string.Format(CultureInfo.InvariantCulture, "'{0}', FacetName:  '{1}',  ElementName: '{2}',  Field: '{3}',  Value: '{4}' contains invalid characters.", obj);
            }

            // Reached only when isCustomPin is false; this file calls the method only with true.
            return string.Format(CultureInfo.InvariantCulture, "'{0}', FacetName:  '{1}',  ElementName: '{2}',  Field: '{3}',  Value: '{4}' contains invalid characters.  The allowed chararcters are {5}. ", obj);
        }
    }
}
