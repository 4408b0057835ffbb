/*
 * Decides whether the data project facet should be generated and passes that work to a
 * DataFacetGenerator. It also detects drift against the last generation: whether a generated
 * variable's cluster or I/O device unit has changed, and whether any message parameter has
 * changed. Before records are used, it rewrites duration fields into an hours-based form. Instance
 * and folder change handlers downgrade AssignmentState from AssignmentCreated to Modified once the
 * facet has been generated, with an exception for enabled, named, non-hybrid equipment. Relink and
 * Reassign reset both states and send a notification.
 */
namespace JaldeMex.ProcessExpert.Vjc.Project
{
    using Application;
    using Core;
    using Data.Attribute;
    using Data.Notification;
    using FileProcessing;
    using FoundationUtils;
    using Instantiation;
    using Solver;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Linq;
    using System.Runtime.Serialization;
    using System.Text.RegularExpressions;
    using Tools;
    using Tools.Containers;
    using Vjc.Common;
    using Vjc.Project.Helpers;
    using Vjc.Templatization;
    using ProcessExpert.Project;
    using ProcessExpert.Project.Helper;

    /// <summary>
    /// DataProjectFacet represents the generation for the processexpert project
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Vjc.Project")]
    [Persistible]
    public class DataProjectFacet : SupervisionProjectFacet
    {
        /// <summary>
        /// Maps a table name to the fields in its records that hold durations, and only these
        /// fields are rewritten by FixDurationFields. Lookup uses the default case-sensitive string
        /// comparer, so a table given as "Trend" is not matched and its record is left untouched.
        /// </summary>
        private static readonly Dictionary<string, string[]> DurationFields = new Dictionary<string, string[]>
                                                                                  {
                                                                                      { "trend", new[] { "SAMPLEPER", "PERIOD" } },
                                                                                      { "digalm", new[] { "DELAY" } },
                                                                                      { "advalm", new[] { "DELAY" } },
                                                                                      { "tsdig", new[] { "DELAY" } },
                                                                                      { "locvar", new[] { "DELAY" } }
                                                                                  };

        /// <summary>
        /// Creates an instance of data proj facet
        /// </summary>
        /// <param name="instanceFacet">The instanceFacet</param>
        public DataProjectFacet(InstanceFacet instanceFacet)
            : base(instanceFacet)
        {
        }

        /// <summary>
        /// Generates this instance.
        /// </summary>
        /// <param name="updates">The updates.</param>
        /// <param name="validationResult">the validation result</param>
        /// <param name="equipmentData">The equipment data</param>
        /// <param name="toolsProject">The tools project</param>
        /// <param name="isRegenerationRequired">is regeneration required</param>
        /// <param name="ioDeviceName">The iodevice name</param>
        /// <returns>returns the generate result</returns>
        [SuppressMessage("PESRules.PESStyleRules", "SE1000:MaxMethodLines", Justification = "Added validation as part of updating device name. Which requires implementation in the same method.")]
        [SuppressMessage("PESRules.PESStyleRules", "SE4000:MaxMethodParameters", Justification = "Reviewed. Suppression is OK here.Want windows like message box API")]
        [SuppressMessage("PESRules.PESStyleRules", "SE2003:MaxNestedLevel", Justification = "For better code readability suppression is ok")]
        public GenerateResult Generate(VjcBulkUpdate updates, ValidationResult validationResult, Dictionary<long, EquipmentHierarchyData> equipmentData, Tools.VjcProject toolsProject, bool isRegenerationRequired, string ioDeviceName)
        {
            // Any one of three conditions is enough to proceed: a pending assignment deletion,
            // CanGenerate, or a forced regeneration. Otherwise NoChange is returned without
            // building a generator.
            if (!(IsAssignmentToBeDeleted() || CanGenerate() || isRegenerationRequired))
            {
                return GenerateResult.NoChange;
            }

            // IoDeviceName and RegenerationRequired are set through the initializer, so they are
            // already in place when Generate runs on the next line.
            DataFacetGenerator generator = new DataFacetGenerator(this, updates, validationResult, equipmentData, toolsProject)
                                               {
                                                   IoDeviceName = ioDeviceName, RegenerationRequired = isRegenerationRequired
                                               };
            return generator.Generate();
        }

        /// <summary>
        /// Checks for modification in the name of the clustername and the iodevice after the first generation of the project.
        /// </summary>
        /// <param name="toolsProject">The project Entities data.</param>
        /// <param name="ioDeviceName">The name of the new iodevice calculated from the project Template name without the _DATA and the cluster hierarchy</param>
        /// <param name="clusterName">The name of the new cluster calculated from the cluster elements.</param>
        /// <returns>True if any of the iodevice or cluster name is modified. False otherwise.</returns>
        public bool CheckForIoDeviceClusterModification(Tools.VjcProject toolsProject, string ioDeviceName, string clusterName)
        {
            // Takes the Name of the first Variable or CalculatedVariable participant whose Name is
            // non-null. If there is no such participant, variableName stays null.
            string variableName = null;
            foreach (ParticipantElement participantElement in
                ParticipantElements.Where(
                    x =>
                        x.ClassName.Equals(typeof(Variable).FullName)
                        || x.ClassName.Equals(typeof(CalculatedVariable).FullName)))
            {
                variableName = participantElement.GetParameterValue("Name");
                if (variableName != null)
                {
                    break;
                }
            }

            // Collects the tool-project variable records that carry this NAME and have a non-null
            // UNIT.
            var dbClosings =
                toolsProject.ListRecords("variable")
                    .Where(
                        record =>
                        record.ContainsKey("NAME") && record["UNIT"] != null
                        && record["NAME"] == variableName).ToList();
            // From those records, picks the first whose CLUSTER equals the newly calculated
            // cluster name.
            IDictionary<string, string> matchingVariableRec =
                dbClosings.FirstOrDefault(
                    record => record["CLUSTER"] != null && record["CLUSTER"] == clusterName);
            // If a record exists in the new cluster, the result depends only on whether its unit
            // still matches the new I/O device.
            if (matchingVariableRec != null)
            {
                string closingUnit;
                matchingVariableRec.TryGetValue("UNIT", out closingUnit);
                // A UNIT that differs from ioDeviceName counts as a modification. For example,
                // UNIT "DEV_A" against a new name "DEV_B" returns true.
                if (closingUnit != ioDeviceName)
                {
                    return true;
                }
            }
            else
            {
                // No record under the new cluster also counts as a modification. For example,
                // after renaming cluster "C1" to "C2", no record has CLUSTER "C2", so the method
                // returns true.
                return true;
            }

            return false;
        }

        /// <summary>
        /// Check for message modification in the project
        /// </summary>
        /// <param name="updates">The project updates</param>
        /// <param name="uiMessageModified">Old value for flag UiMessageModified</param>
        /// <returns>New value for flag UiMessageModified</returns>
        public bool CheckForUiMessageModification(VjcBulkUpdate updates, bool uiMessageModified)
        {
            // Only Message participants are compared; other element classes never affect the flag.
            IEnumerable<ParticipantElement> participantElements =
                ParticipantElements.Where(participantElement => participantElement.ClassName.Equals(typeof(Message).FullName));

            foreach (ParticipantElement participantElement in participantElements)
            {
                foreach (Parameter p in participantElement.Parameters)
                {
                    // Compares each parameter's current value with the value recorded at the last
                    // generation. The first mismatch ends both loops.
                    string newValue = participantElement.GetParameterValue(p.Identifier);
                    string oldValue = GetGeneratedValue(p);
                    if (oldValue != newValue)
                    {
                        uiMessageModified = true;
                        break;
                    }
                }

                if (uiMessageModified)
                {
                    break;
                }
            }

            // A flag that is already true when passed in is never cleared, so the result is the
            // incoming flag ORed with any detected change.
            return uiMessageModified;
        }

        /// <summary>
        /// Changes the record in place. Tables without an entry in DurationFields are skipped, and
        /// listed fields that are missing from the record are not added.
        /// </summary>
        internal static void FixDurationFields(Dictionary<string, string> record, string tableName)
        {
            string[] fieldNames;
            if (!DurationFields.TryGetValue(tableName, out fieldNames))
            {
                return;
            }

            foreach (string fieldName in fieldNames)
            {
                string value;
                if (!record.TryGetValue(fieldName, out value))
                {
                    continue;
                }

                record[fieldName] = FixDuration(value);
            }    
        }

        /// <summary>
        /// Converts duration text to a total-hours form, with days folded into hours. Null input
        /// and text that matches neither pattern are returned unchanged.
        /// </summary>
        private static string FixDuration(string value)
        {
            if (value == null)
            {
                return null;
            }

            // The first pattern reads days, then hours, minutes and seconds, plus whatever text
            // follows. The separator after the days digits may be any single character.
            Match match = Regex.Match(value, @"(?<days>\d+).(?<HH>\d\d):(?<MM>\d\d):(?<SS>\d\d)(?<rest>.*)");
            if (match.Success)
            {
                int days = int.Parse(match.Groups["days"].Value, CultureInfo.InvariantCulture);
                int hh = int.Parse(match.Groups["HH"].Value, CultureInfo.InvariantCulture);
                int mm = int.Parse(match.Groups["MM"].Value, CultureInfo.InvariantCulture);
                int ss = int.Parse(match.Groups["SS"].Value, CultureInfo.InvariantCulture);
                // An all-zero duration collapses to "0" followed by the trailing text, and the dot
                // is not converted here. For example, "0.00:00:00.5" becomes "0.5".
                if (days <= 0 && hh <= 0 && mm <= 0 && ss <= 0)
                {
                    return string.Format(CultureInfo.InvariantCulture, "0{0}", match.Groups["rest"].Value);
                }

                string fractionPart = match.Groups["rest"].Value.Replace('.', ':');
                // Hours become days*24 + hh, while minutes and seconds keep their two-digit text
                // and any dot in the remainder becomes a colon. For example, "1.02:30:00.5" gives
                // 1*24+2 = 26 and becomes "26:30:00:5".
                return string.Format(CultureInfo.InvariantCulture, "{0}:{1}:{2}{3}", days * 24 + hh, match.Groups["MM"].Value, match.Groups["SS"].Value, fractionPart);
            }

            // The second pattern handles values without days, but it requires a fractional tail. A
            // plain "01:30:00" therefore fails both patterns and is returned unchanged.
            match = Regex.Match(value, @"(?<HH>\d\d):(?<MM>\d\d):(?<SS>\d\d)(?<rest>.\d+)");
            if (match.Success)
            {
                int hh = int.Parse(match.Groups["HH"].Value, CultureInfo.InvariantCulture);
                int mm = int.Parse(match.Groups["MM"].Value, CultureInfo.InvariantCulture);
                int ss = int.Parse(match.Groups["SS"].Value, CultureInfo.InvariantCulture);
                if (hh <= 0 && mm <= 0 && ss <= 0)
                {
                    return string.Format(CultureInfo.InvariantCulture, "0{0}", match.Groups["rest"].Value);
                }

                string fractionPart = match.Groups["rest"].Value.Replace('.', ':');
                // Hours are printed as an integer, so a leading zero is dropped. For example,
                // "00:01:30.250" becomes "0:01:30:250".
                return string.Format(CultureInfo.InvariantCulture, "{0}:{1}:{2}{3}", hh, match.Groups["MM"].Value, match.Groups["SS"].Value, fractionPart);
            }

            return value;
        }

        /// <summary>
        /// Updates the instance
        /// </summary>
        /// <param name="instance">The instance to be updated</param>
        /// <param name="changeInfo">The change in the folder</param>
        [SuppressMessage("PESRules.PESStyleRules", "SE2003:MaxNestedLevel", Justification = "Reviewed. Suppression is OK here.")]
        protected override void UpdateOnInstanceChange(ApplicationInstance instance, EntityChange changeInfo)
        {
            // The base handling runs first, and it runs even when this facet's own checks below
            // return early.
            base.UpdateOnInstanceChange(instance, changeInfo);

            if (InstanceFacet == null || !InstanceFacet.Instance.IsValid)
            {
                return;
            }

            // Only a change to the instance's Parent or to a property named "Area" (compared
            // case-insensitively) can affect the assignment state.
            if (!changeInfo.PropertyChanges.OfType<PropertyChange>().Any(
                prop => prop.Name == PropertyExpressionHelper.GetPropertyName<Folder>(() => instance.Parent) ||
                        prop.Name.Equals("Area", StringComparison.OrdinalIgnoreCase)))
            {
                return;
            }

            // The state is touched only when an assignment has been created and the facet has been
            // generated at least once.
            if (AssignmentState == AssignmentState.AssignmentCreated && GenerationState != GenerationState.NeverGenerated)
            {
                ParticipantElement participantElement =
                    ParticipantElements != null
                        ? ParticipantElements.Where(
                            element => element.ClassName.Equals(typeof(Equipment).FullName)).FirstOrDefault()
                        : null;

                if (participantElement != null)
                {
                    // For an enabled, named, non-hybrid equipment element, a FolderHierarchy
                    // collection change leaves the state as it is. Every other case falls through
                    // and sets Modified.
                    if (!EquipmentElementGeneratorFactory.IsElementDisabled(participantElement) && EquipmentElementGeneratorFactory.IsEquipmentNameAvailable(participantElement)
                        && !EquipmentElementGeneratorFactory.IsEquipmentForHybridGeneration(participantElement))
                    {
                        if (changeInfo.PropertyChanges.OfType<CollectionChange>().FirstOrDefault(
                            prop => prop.Name == PropertyExpressionHelper.GetPropertyName(() => instance.FolderHierarchy)) != null)
                        {
                            return;
                        }
                    }
                }

                AssignmentState = AssignmentState.Modified;
            }
        }

        /// <summary>
        /// Updates the folder change info
        /// </summary>
        /// <param name="folder">The folder to which update is getting called</param>
        /// <param name="changeInfo">The folder change info</param>
        [SuppressMessage("PESRules.PESStyleRules", "SE2003:MaxNestedLevel", Justification = "Reviewed. Suppression is OK here.")]
        protected override void UpdateOnFolderChange(ApplicationFolder folder, FolderData changeInfo)
        {
            if (InstanceFacet == null || !InstanceFacet.Instance.IsValid)
            {
                return;
            }

            // Only a rename or a move of the folder matters; any other folder change is ignored.
            if (!changeInfo.IsIdentifierModified && !changeInfo.IsParentChanged)
            {
                return;
            }

            if (AssignmentState == AssignmentState.AssignmentCreated && GenerationState != GenerationState.NeverGenerated)
            {
                ParticipantElement participantElement =
                    ParticipantElements.Where(element => element.ClassName.Equals(typeof(Equipment).FullName)).
                        FirstOrDefault();

                if (participantElement != null)
                {
                    // For an enabled, named, non-hybrid equipment element, a qualifying folder
                    // change leaves the state unchanged. Without such an element, the state
                    // becomes Modified.
                    if (!EquipmentElementGeneratorFactory.IsElementDisabled(participantElement) && EquipmentElementGeneratorFactory.IsEquipmentNameAvailable(participantElement)
                        && !EquipmentElementGeneratorFactory.IsEquipmentForHybridGeneration(participantElement))
                    {
                        return;
                    }
                }

                AssignmentState = AssignmentState.Modified;
            }
        }
        /// <summary>
        /// Relinks this instance.
        /// </summary>
        public override void Relink()
        {
            // Both states are reset before the notification is sent. The message names the facet
            // and its parent, for example "ProjectFacet F1 [P1] is relinked".
            GenerationState = GenerationState.Modified;
            AssignmentState = AssignmentState.AssignmentCreated;

            NotificationHelper.SendNotification("Relink", Parent.EntityFullPath, 
                string.Format(CultureInfo.InvariantCulture, "ProjectFacet {0} [{1}] is relinked", Identifier, Parent.Identifier), Parent.EntityType);
        }

        /// <summary>
        /// Reassigns this instance.
        /// </summary>
        public override void Reassign()
        {
            // Resets the same two states as Relink. The only difference is the "Reassign"
            // notification type and its message text.
            GenerationState = GenerationState.Modified;
            AssignmentState = AssignmentState.AssignmentCreated;

            NotificationHelper.SendNotification("Reassign", Parent.EntityFullPath,
                string.Format(CultureInfo.InvariantCulture, "ProjectFacet {0} [{1}] is reassigned", Identifier, Parent.Identifier), Parent.EntityType);
        }
    }
}
