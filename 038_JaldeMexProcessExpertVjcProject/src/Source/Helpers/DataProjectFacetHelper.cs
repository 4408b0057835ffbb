/*
 * Static helpers for turning participant elements into data records and for comparing them with
 * what was generated before. Duration fields get rewritten in place for a fixed set of table
 * names. Record fields are built from an element's parameters through a class-to-column map. An
 * element counts as disabled only when its "Disabled" parameter parses as true. Parameter values
 * are compared with a facet's generated values to see whether only the "UIMessag" table is
 * affected. Previously generated elements with no matching participant are collected. The only
 * shared state is two read-only lookups built once at type load.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JaldeMex.ProcessExpert.Vjc.Templatization;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Vjc.Project.Helpers;
using JaldeMex.ProcessExpert.Vjc.Tools;
using JaldeMex.ProcessExpert.Project;
using JaldeMex.ProcessExpert.Solver;
using JaldeMex.ProcessExpert.Templatization;
using Tools = JaldeMex.ProcessExpert.Vjc.Tools;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.Vjc.Project.Interfaces;
using System.Text.RegularExpressions;
using System.Globalization;
using Variable = JaldeMex.ProcessExpert.Vjc.Templatization.Variable;
using Parameter = JaldeMex.ProcessExpert.Solver.Parameter;

namespace JaldeMex.ProcessExpert.Vjc.Project.Source.Helpers
{
    /// <summary>
    /// Data Project Facet helper class
    /// </summary>
    public static class DataProjectFacetHelper
    {
        /// <summary>
        /// Table/partition and its duration fields
        /// </summary>
        private static readonly Dictionary<string, string[]> DurationFields = new Dictionary<string, string[]>
        {
            {"trend", new[] {"SAMPLEPER", "PERIOD"}},
            {"digalm", new[] {"DELAY"}},
            {"advalm", new[] {"DELAY"}},
            {"tsdig", new[] {"DELAY"}},
            {"locvar", new[] {"DELAY"}}
        };

        /// <summary>
        /// Holds full type names, so CanItemNameValidationRequired matches only a
        /// namespace-qualified class name such as typeof(Trend).FullName; the short name "Trend"
        /// returns false.
        /// </summary>
        private static readonly List<string> ElementsWithItemName = new List<string>()
        {
            typeof(CalculatedVariable).FullName,
            typeof(Variable).FullName,
            typeof(Advanced).FullName,            
            typeof(Digital).FullName,
            typeof(TimeStampedDigitalAlarm).FullName,
            typeof(Trend).FullName
        };

        /// <summary>
        /// Fix duration fields present in the specified record.
        /// </summary>
        /// <param name="record">Data record.</param>
        /// <param name="tableName">Name of table which includes the specified record.</param>
        public static void FixDurationFields(Dictionary<string, string> record, string tableName)
        {
            string[] durationFiels;
            // The default comparer makes the table lookup case-sensitive: "Trend" does not match
            // "trend", and the record is left unchanged.
            if (!DurationFields.TryGetValue(tableName, out durationFiels))
            {                
                return;
            }

            foreach (var dura in durationFiels)
            {
                string value;
                // Only duration fields already present in the record are rewritten; missing ones
                // are not added.
                if (record.TryGetValue(dura, out value))
                {
                    record[dura] = FixDuration(value);
                }
            }
        }

        /// <summary>
        /// Exact, case-sensitive string lookup in ElementsWithItemName.
        /// </summary>
        public static bool CanItemNameValidationRequired(string className)
        {
            return ElementsWithItemName.Contains(className);
        }

        /// <summary>
        /// Rewrites a day-prefixed or fractional duration into an hours-first, colon-separated
        /// form; null stays null.
        /// </summary>
        private static string FixDuration(string value)
        {
            if (value == null)
            {
                return null;
            }

            // The unescaped '.' matches any single character after the days. For "1.02:03:04.5":
            // days=1, HH=02, MM=03, SS=04, rest=".5".
            const string Format = @"(?<days>\d+).(?<HH>\d\d):(?<MM>\d\d):(?<SS>\d\d)(?<rest>.*)";

            var groupMatch = Regex.Match(value, Format);
            if (groupMatch.Success)
            {
                // Parsing cannot fail: the groups contain only digits, and days matched by \d+ can
                // overflow int only for very long digit runs.
                int days = int.Parse(groupMatch.Groups["days"].Value, CultureInfo.InvariantCulture);
                int hours = int.Parse(groupMatch.Groups["HH"].Value, CultureInfo.InvariantCulture);
                int minutes = int.Parse(groupMatch.Groups["MM"].Value, CultureInfo.InvariantCulture);
                int seconds = int.Parse(groupMatch.Groups["SS"].Value, CultureInfo.InvariantCulture);

                // Digits are never negative, so this is an all-zero test. "0.00:00:00.5" becomes
                // "0.5", and the rest keeps its dot here.
                if (days <= 0 && hours <= 0 && minutes <= 0 && seconds <= 0)
                {
                    return string.Format(CultureInfo.InvariantCulture, "0{0}", groupMatch.Groups["rest"].Value);
                }

                // String value is in SQL format variation case
                string restValue = groupMatch.Groups["rest"].Value.Replace('.', ':');
                // Days fold into hours and the dots in rest become colons. Tracing "1.02:03:04.5"
                // gives 1*24+2=26, so the result is "26:03:04:5". Hours lose zero padding, so
                // "0.05:00:00" gives "5:00:00".
                return string.Format(CultureInfo.InvariantCulture, "{0}:{1}:{2}{3}", days * 24 + hours,
                    groupMatch.Groups["MM"].Value,
                    groupMatch.Groups["SS"].Value,
                    restValue);
            }

            // Reached only when the day form fails. This pattern needs a trailing separator plus
            // at least one digit. "00:00:10.250" gives "0:00:10:250", because hours print as an
            // int. Neither pattern is anchored, so a match may sit inside a longer string.
            groupMatch = Regex.Match(value, @"(?<HH>\d\d):(?<MM>\d\d):(?<SS>\d\d)(?<rest>.\d+)");
            if (groupMatch.Success)
            {
                int hours = int.Parse(groupMatch.Groups["HH"].Value, CultureInfo.InvariantCulture);
                int minutes = int.Parse(groupMatch.Groups["MM"].Value, CultureInfo.InvariantCulture);
                int seconds = int.Parse(groupMatch.Groups["SS"].Value, CultureInfo.InvariantCulture);

                if (hours <= 0 && minutes <= 0 && seconds <= 0)
                {
                    return string.Format(CultureInfo.InvariantCulture, "0{0}", groupMatch.Groups["rest"].Value);
                }

                // String value is in SQL format variation case
                string restValue = groupMatch.Groups["rest"].Value.Replace('.', ':');
                return string.Format(CultureInfo.InvariantCulture, "{0}:{1}:{2}{3}", hours,
                    groupMatch.Groups["MM"].Value,
                    groupMatch.Groups["SS"].Value,
                    restValue);
            }

            // No pattern matched, e.g. "12:00:00" with no fraction, so the value is returned
            // unchanged.
            return value;
        }

        public static bool IsElementDisabled(ParticipantElement element)
        {
            // A missing parameter passes null to bool.TryParse, which fails, so the element counts
            // as enabled. Only a value parsing to true, such as "True" or "true", makes it
            // disabled.
            var disabledParameter = element.Parameters.FirstOrDefault(p => p.Identifier == "Disabled");
            bool isDisabled;
            var success = bool.TryParse(disabledParameter == null ? null : disabledParameter.GetStringValue(), out isDisabled);
            return success && isDisabled;
        }

        /// <summary>
        /// Generate the fields for data records.
        /// </summary>
        /// <param name="participantElement"> participant element</param>
        /// <param name="elementDataKey"> element data key</param>
        /// <returns> field values</returns>
        public static Dictionary<string, string> GenerateFields(ParticipantElement participantElement, string elementDataKey)
        {
            var fields = new Dictionary<string, string>();
            IDictionary<string, string> columns;
            // Classes without a column map yield an empty dictionary, without even the SOCOID
            // entry.
            if (!VjcObjectModelHelper.VjcPropertyColumnNameMap.TryGetValue(participantElement.ClassName, out columns))
            {
                return fields;
            }
            
            foreach (var parameter in participantElement.Parameters)
            {                
                string columnName;
                // Parameters without a mapped column are skipped. Dictionary.Add throws if two
                // parameters map to the same column, or if a mapped column is "SOCOID".
                if (columns.TryGetValue(parameter.Identifier, out columnName))
                {
                    fields.Add(columnName, parameter.GetStringValue());
                }
            }

            // SOCOID is added last and carries the caller's element data key.
            fields.Add("SOCOID", elementDataKey);
            return fields;
        }

        /// <summary>
        /// Returns true only if at least one parameter differs from its generated value and every
        /// differing parameter maps to the "UIMessag" update table. The first difference in another
        /// table returns false and stops. No differences at all also returns false.
        /// </summary>
        public static bool CheckForUiMessageModification(SupervisionProjectFacet facet, ParticipantElement participantElement, VjcBulkUpdate updates)
        {
            bool isValueOnlyModified = false;
            foreach (Parameter parameter in participantElement.Parameters)
            {
                string value = participantElement.GetParameterValue(parameter.Identifier);

                string generatedValue = facet.GetGeneratedValue(parameter);

                if (generatedValue != value)
                {
                    // The table name depends only on the element's class, not on the parameter, so
                    // every difference in one call resolves to the same table.
                    Tools.UpdateTable updateTable = updates.GetUpdateTable(VjcObjectModelHelper.GetUpdateTableName(participantElement.ClassName));
                    if (updateTable.TableName == "UIMessag")
                    {
                        isValueOnlyModified = true;
                    }
                    else
                    {
                        isValueOnlyModified = false;
                        break;
                    }
                }
            }

            return isValueOnlyModified;
        }

        /// <summary>
        /// Gets the deleted elements from specifed participant element
        /// </summary>
        /// <param name="participantElements">participant elements</param>
        /// <param name="generatedElements">generated elements</param>
        /// <returns>deleted elements list</returns>
        public static IList<ElementData> GetDeletedElements(IEnumerable<ParticipantElement> participantElements, IList<ElementData> generatedElements)
        {                      
            // An empty participant list returns the same generatedElements instance, not a copy,
            // so callers share that list.
            if (!participantElements.Any())
            {
                // Delete existing records because current facet has no record.
                return generatedElements;
            }

            if (!generatedElements.Any())
            {
                // The generatedElements contain nothing.
                return new List<ElementData>();
            }

            var deletedElements = new List<ElementData>();
           foreach (ElementData elementData in generatedElements)
            {
                // An element survives when some participant has the same Type and the same
                // Identifier, ignoring case. Generated "Pump1" is matched by participant "PUMP1"
                // of the same Type, so it is not deleted.
                ParticipantElement stillExisted = participantElements.FirstOrDefault(x => x.Type == elementData.Type && x.Identifier.Equals(elementData.Identifier, StringComparison.OrdinalIgnoreCase));                    
                if (stillExisted == null)
                {
                    deletedElements.Add(elementData);
                }
            }

            return deletedElements;
        }
        
        public static void DeleteItemName(SupervisionProjectFacet facet, VjcBulkUpdate updates, ElementData elementData)
        {
        }

        public static void DeleteItemNameForFacet(SupervisionProjectFacet facet, VjcBulkUpdate update)
        {
            if (facet is DataProjectFacet)
            {

                if (facet.GenerationState != GenerationState.Unchanged)
                {
                    DataProjectFacetHelper.DeleteItemName(facet, update, null);
                }
            }
        }       
    }
}
