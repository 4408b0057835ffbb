using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.FoundationUtils;
using JaldeMex.ProcessExpert.Project;
using JaldeMex.ProcessExpert.Project.Helper;
using JaldeMex.ProcessExpert.Solver;
using JaldeMex.ProcessExpert.Vjc.Project.Helpers;
using JaldeMex.ProcessExpert.Vjc.Project.Source.Helpers;
using JaldeMex.ProcessExpert.Vjc.Tools;
using System.Collections.Generic;
using System.Globalization;

namespace JaldeMex.ProcessExpert.Vjc.Project.Generators
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using System.Text.RegularExpressions;

    /// <summary>
    /// Turns one calculated-variable element into a row of its update table. The row is keyed by
    /// SOCOID, the element data key. Disabled elements are queued for deletion instead.
    /// </summary>
    public class CalculatedTagGenerator : ParticipantElementGenerator
    {
        private ValidationResult validationResult;

        /// <summary>
        /// Initializes a new instance of the <see cref="CalculatedTagGenerator" /> class.
        /// </summary>
        /// <param name="facet">The facet.</param>
        /// <param name="element">The element.</param>
        /// <param name="updates">The updates.</param>
        public CalculatedTagGenerator(DataProjectFacet facet, ParticipantElement element, VjcBulkUpdate updates, ValidationResult validationResult) : base(facet, element, updates, validationResult)
        {
            this.validationResult = validationResult;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CalculatedTagGenerator" /> class.
        /// </summary>
        /// <param name="facet">The facet.</param>
        /// <param name="element">The element.</param>
        /// <param name="updates">The updates.</param>
        public CalculatedTagGenerator(DataProjectFacet facet, ElementData element, VjcBulkUpdate updates, ValidationResult validationResult) : base(facet, element, updates, validationResult)
        {
            this.validationResult = validationResult;
        }

        /// <summary>
        /// Performs the generation tasks for a <see cref="CalculatedTag" />.
        /// </summary>
        /// <returns></returns>
        public override GenerateResult Generate()
        {
            GenerateResult result = GenerateResult.Success;
            var taggContainerObject = Facet.Parent as TagContainer;
            // Assumes the facet's parent is a TagContainer; any other parent makes this a null
            // dereference.
            var clusterName = taggContainerObject.Parent.Identifier;
            var participantElement = GetElementFromProjectData();

            string elementIdentifier = participantElement.Identifier;

            // The database table that stores the templates for this this element class.
            // This tells us if there is a definition in this VJC version that supports this element class.
            var updateTable = Updates.GetUpdateTable(Element.ClassName.GetUpdateTableName());

            // No update table is an error.  No tag defintions exist of this class.
            if(updateTable == null)
            {
                return GenerateResult.Failure;
            }

            long elementDataKey = participantElement.Key;
            // Set before any record is added, so deletes and updates match rows on SOCOID.
            updateTable.TableKey = "SOCOID";

            //Get the equip enum-key dictionary from update table.
            long facetDataKey = this.Facet.Key;
            var equipItemDictionary = VjcProjectHelper.GetEquipItemDictionary(this.Facet);

            Dictionary<string, string> propertyNameValues = null;

            // Check to see if this element should be deleted.
            if (!Element.IsEnabled || DataProjectFacetHelper.IsElementDisabled(Element))
            {
                updateTable.DeleteRecords.Add(elementDataKey.ToString(CultureInfo.InvariantCulture));
                // On first generation nothing has been recorded in the equipment item list yet, so
                // there is nothing to remove.
                if(this.Facet.GenerationState != GenerationState.FirstGeneration)
                {
                    if (equipItemDictionary.ContainsKey(this.Facet.EquipmentName))
                    {
                        var equipItemList = equipItemDictionary[this.Facet.EquipmentName];
                        if(equipItemList.Any())
                        {
                            // Removes only items for this tag name (compared ignoring case) that
                            // also belong to this facet. Same-named tags under other facets are
                            // kept.
                            equipItemList.RemoveAll(x => x.TagName.Equals(elementIdentifier,StringComparison.OrdinalIgnoreCase) && x.FacetKey.Equals(facetDataKey));
                        }
                    }
                }
                Updates.UpdateFacetsInformation(elementDataKey, false);
            }
            else
            {
                bool isSuccess = ValidItemNameHelper.CheckForValidItemName(
                    taggContainerObject.Parent,
                    this.DataProvider.EquipmentName,
                    Updates,
                    Element,
                    Facet,
                    ref validationResult);

                if(!isSuccess)
                {
                    return GenerateResult.Failure;
                }

                // The participant element is valid for this version.
                // First generate a tag and add the values.
                // Pass validationResult in to capture custom pin validation only.
                propertyNameValues = GenerateCalculatedVariable(Element, this.DataProvider.EquipmentName, elementDataKey.ToString(CultureInfo.InvariantCulture), validationResult, out isSuccess);
                
                if (!isSuccess)
                {
                    return GenerateResult.Failure;
                }

                // Setup the selected Device name
                CicodeIoDevice ioDevice = SetupCicodeIoDevice(IoDeviceName, taggContainerObject.Parent);
                if (ioDevice != null)
                {
                    // Dictionary.Add throws if a column mapping already produced UNIT, CLUSTER or
                    // EQUIP.
                    propertyNameValues.Add("UNIT", ioDevice.Identifier);
                }

                //add special handling for ElapsedTime and ElapsedTimeIsThreshold.
                DataProjectFacetHelper.FixDurationFields(propertyNameValues, updateTable.TableName);

                propertyNameValues.Add("CLUSTER", clusterName);
                propertyNameValues.Add("EQUIP", this.DataProvider.EquipmentName);

                // reset the generation state flag.
                Updates.UpdateFacetsInformation(participantElement.Key, true);

                updateTable.UpdateRecords.Add(propertyNameValues);
            }

            return result;
        }

        /// <summary>
        /// Convert Variable information from schema format to table format.
        /// </summary>
        /// <param name="participantElement">variable element</param>
        /// <param name="equipmentName">equipment name</param>
        /// <param name="elementDataKey">element data key</param>
        /// <param name="validationResult">validation result for validation.</param>
        /// <returns>dictionary that contains property name and property value.</returns>
        [SuppressMessage("PESRules.PESStyleRules", "SE2003:MaxNestedLevel", Justification = "Reviewed. Suppression is OK here.")]
        private Dictionary<string, string> GenerateCalculatedVariable(ParticipantElement participantElement, string equipmentName, string elementDataKey, ValidationResult validationResult, out bool isSuccess)
        {
            isSuccess = true;
            Dictionary<string, string> propertyNameValueDic = new Dictionary<string, string>();
            IDictionary<string, string> tableColumnMaps;
            if (VjcObjectModelHelper.VjcPropertyColumnNameMap.TryGetValue(participantElement.ClassName, out tableColumnMaps))
            {
                foreach (Parameter parameter in participantElement.Parameters)
                {
                    string objectModelColumnName;
                    if (tableColumnMaps.TryGetValue(parameter.Identifier, out objectModelColumnName))
                    {
                        var propValue = string.Empty;
                        if (parameter.Identifier.Equals("CicodeToCall"))
                        {
                            if (string.IsNullOrEmpty(parameter.GetStringValue()))
                            {
                                // An empty CicodeToCall produces no column at all rather than an
                                // empty cell.
                                continue;
                            }

                            // For CicodeToCall special handling.
                            string errorMessage = ValidateCicodeRules(parameter, equipmentName, participantElement, out propValue);
                            if (string.IsNullOrEmpty(errorMessage))
                            {
                                propertyNameValueDic.Add(objectModelColumnName, propValue);
                            }
                            else
                            {
                                isSuccess = false;
                                validationResult.AddErrorMessage(errorMessage);
                                return propertyNameValueDic;
                            }
                        }
                        else if (parameter.Identifier.Equals("Expression"))
                        {
                            // If CicodeToCall already filled the same column, Expression is
                            // skipped, so the call takes priority when it comes first in parameter
                            // order.
                            if (!propertyNameValueDic.TryGetValue(objectModelColumnName, out propValue))
                            {
                                propValue = parameter.GetStringValue();
                                if (string.IsNullOrEmpty(propValue))
                                {
                                    continue;
                                }

                                // 254 characters is the column limit; the same limit applies to
                                // CicodeToCall.
                                if (propValue.Length > VjcProjectConstants.AllowedLengthForCalcVarAddress)
                                {
                                    isSuccess = false;
                                    validationResult.AddErrorMessage(ConstuctErrorMessage(participantElement, parameter, propValue, false));
                                    return propertyNameValueDic;
                                }

                                propertyNameValueDic.Add(objectModelColumnName, propValue);
                            }
                        }
                        else
                        {
                            // Validate the CustomPin Value
                            if (VjcProjectHelper.ValidateCustomPin(parameter))
                            {
                                isSuccess = false;
                                validationResult.AddErrorMessage(ConstuctErrorMessage(participantElement, parameter, parameter.GetStringValue(), true));
                                return propertyNameValueDic;
                            }
                            else
                            {
                                propertyNameValueDic.Add(objectModelColumnName, parameter.GetStringValue());
                            }
                        }
                    }
                }

                // Added last so the row key is always present whenever a column map exists.
                propertyNameValueDic.Add("SOCOID", elementDataKey);
            }

            return propertyNameValueDic;
        }

        /// <summary>
        /// Validates the two Cicode rules for the CicodeToCall value.
        /// 1. Either this is just simple name in the form such as 'MyFunc', and is in this case always a global
        /// Cicode function, 'MyFunc("ClusterName", "EquipmentName")'
        /// 2.  Or this is a complete cicode function call such as:
        /// MyFunc("ManuallyEnteredCluster", "ManuallyEnteredEquipmentName")
        /// </summary>
        /// <param name="parameter">
        /// The CicodeToCall parameter.
        /// </param>
        /// <param name="equipmentName">
        /// The TagContainer (equipment) name.
        /// </param>
        /// <param name="address">
        /// The resulting address value.
        /// </param>
        /// <returns>Error Message.</returns>
        private string ValidateCicodeRules(Parameter parameter, string equipmentName, ParticipantElement participantElement, out string address)
        {
            const string doubleQuote = "\"";
            var value = parameter.GetStringValue();
            if (value.Length > VjcProjectConstants.AllowedLengthForCalcVarAddress)
            {
                address = string.Empty;
                return ConstuctErrorMessage(participantElement, parameter, value, false);
            }
            
            // The paren position is taken from the trimmed text but applied to the untrimmed
            // value, so leading spaces shift the prefix and make the name check fail.
            int indexOpenParen = value.Trim().IndexOf("(", StringComparison.Ordinal);
            // Set default value to empty , cleaned codes
            address = string.Empty;
            // Valid address- user entered fully worked out address, such as: '<Cicode>(<Arg1>, <Arg2, ...)' 
            // Note we bail as soon as we find a valid address.
            if (indexOpenParen > 0)
            {
                if (Regex.IsMatch(value.Substring(0, indexOpenParen), "^[a-zA-Z0-9_]+$"))
                {
                    address = value;
                    return string.Empty;
                }
            }
            
            // A bare name gets cluster and equipment arguments added. For example, MyFunc in
            // cluster C1 and equipment P1 becomes MyFunc("C1","P1").
            if (Regex.IsMatch(value, "^[a-zA-Z0-9_]+$"))
            {
                string clusterName = doubleQuote + (Facet.Parent as VjcRecordContainer).Parent.Identifier + doubleQuote;
                string equipName = doubleQuote + equipmentName + doubleQuote;
                address = string.Format(CultureInfo.CurrentCulture, "{0}({1},{2})", value, clusterName, equipName);
                return string.Empty;
            }
            
            //Should return an error message
            string errMessage =string.Format(CultureInfo.InvariantCulture,"'{0}',  FacetName: '{1}',  ElementName: '{2}',  Field: '{3}',  Value: '{4}'  is not supported.",
                Facet.Parent.Identifier, participantElement.Parent.Identifier, participantElement.Identifier, parameter.Identifier, value);
            return errMessage;
        }

        /// <summary>
        /// Returns the Cicode device for the first IO server holding a device with this name, or
        /// null if none does. Name matching is case-sensitive.
        /// </summary>
        private CicodeIoDevice SetupCicodeIoDevice(string ioDeviceName, Cluster cluster)
        {
            CicodeIoDevice cicodeIoDevice = null;

            foreach (var ioService in cluster.IoServices)
            {
                IoServer ioServer = ioService as IoServer;
                if (ioServer != null)
                {
                    var ioDeviceDef = ioServer.IoDevices.FirstOrDefault(x => x.Identifier.Equals(ioDeviceName));
                    if (ioDeviceDef != null)
                    {
                        cicodeIoDevice = ioServer.GetCicodeIoDevice(typeof(CicodeIoDevice), ioDeviceDef.Identifier, null, 1);
                        break;
                    }
                }
            }
            CheckAndCreateCicodeDeviceForRedundancy(cluster, cicodeIoDevice);
            return cicodeIoDevice;
        }

        private void CheckAndCreateCicodeDeviceForRedundancy(Cluster cluster, CicodeIoDevice cicodeIoDevice)
        {
            // Redundant copies are needed only when there is more than one IO service.
            if (cicodeIoDevice != null && cluster.IoServices.Count > 1)
            {
                var taggContainerObject = Facet.Parent as TagContainer;
                var standbyIoDevices = VjcProjectHelper.GetNormalIoDevices(taggContainerObject).Where(device => device.StartupMode.Equals(Mode.Standby));
                Dictionary<IoServer, string> redundantIoServerIoDeviceMapping = new Dictionary<IoServer, string>();

                foreach (var standbyIoServerDevice in standbyIoDevices)
                {
                    // At most one standby device per other IO server, taking the first one found.
                    // The primary's own server is excluded.
                    if (standbyIoServerDevice.Parent.Key != cicodeIoDevice.Parent.Key && !redundantIoServerIoDeviceMapping.ContainsKey(standbyIoServerDevice.Parent))
                    {
                        redundantIoServerIoDeviceMapping.Add(standbyIoServerDevice.Parent, standbyIoServerDevice.Identifier);
                    }
                }

                // Numbering starts at 2 for standbys, because the primary device was created with
                // 1.
                int counter = 1;
                foreach (var ioServerMapping in redundantIoServerIoDeviceMapping)
                {
                    ioServerMapping.Key.GetCicodeIoDevice(typeof(CicodeIoDevice), ioServerMapping.Value, cicodeIoDevice, ++counter);
                }
            }
        }

        private string ConstuctErrorMessage(ParticipantElement participantElement, Parameter parameter, string address, bool isCustomPin)
        {
            // The non-custom-pin text is used for over-length values, and 254 is the maximum
            // length.
            return isCustomPin ? string.Format(CultureInfo.InvariantCulture, "'{0}', FacetName:  '{1}',  ElementName: '{2}',  Field: '{3}',  Value: '{4}' contains invalid characters.", this.Facet.Parent.Identifier, this.Facet.Identifier,
                participantElement.Identifier, parameter.Identifier, address) : string.Format(CultureInfo.InvariantCulture, "'{0}', FacetName:  '{1}',  ElementName: '{2}',  Field: '{3}',  Value: '{4}' contains invalid characters.  The allowed chararcters are {5}. ", this.Facet.Parent.Identifier, this.Facet.Identifier,
                participantElement.Identifier, parameter.Identifier, address, 254);
        }
    }
}
