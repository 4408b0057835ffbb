/*
 * Builds dot-separated equipment names, either from configured NameId/NamePath levels or from an
 * instance's backslash folder path, and then makes each name unique within its cluster. Levels
 * arrive as a map from cumulative path key to level text, filled by GetFolderPathFromInstance or
 * GetEquipmentHierarchy. Each level is passed through the hierarchy generator's rules and joined
 * with dots. While a name is built, the first level longer than its limit is recorded on the
 * generator, and GetUniqueEquipmentAfterTruncation later reads that mark to reuse, register or
 * index the name. Name and Separator are static state shared by every caller.
 */
namespace JaldeMex.ProcessExpert.Vjc.Project.Helpers
{
    using JaldeMex.ProcessExpert.Instantiation;
    using JaldeMex.ProcessExpert.Project;
    using JaldeMex.ProcessExpert.Solver;
    using JaldeMex.ProcessExpert.Vjc.Common;
    using JaldeMex.ProcessExpert.Vjc.Project.EquipmentRules;
    using JaldeMex.ProcessExpert.Vjc.Project.Interfaces;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Linq;
    using System.Text;

    public static class EquipmentElementGeneratorHelper
    {
        /// <summary>
        /// Exclusive bound for the two-digit suffix in AddUniqueIndex, so only 00 through 98 are
        /// tried before it throws.
        /// </summary>
        private const int EquipmentHierarchyMaxIndex = 99;

        /// <summary>
        /// Set by BuildImplicitValidEquipmentName to the name it returns; being static, it holds
        /// the most recent result from any caller.
        /// </summary>
        public static string Name { get; set; }

        /// <summary>
        /// Passed to the naming rules only by GetNameIdOrNamePath; the implicit builder passes a
        /// backslash instead.
        /// </summary>
        public static string Separator { get; set; }

        public static bool IsReservedCharsUsed { get; set; }

        public static int SimilarNamePathTokenCount { get; set; }

        /// <summary>
        /// Applies the naming rules to the first min(maxLevels, levels.Count()) entries of
        /// folderMap, taken by position, and joins the results with dots. levels supplies only the
        /// count, so folderMap must hold at least that many entries. For example, three levels with
        /// maxLevels 2 give "ruled(first).ruled(second)". Only the first over-long level is marked,
        /// because the flag stays set once raised. startIndex shifts the recorded index so it
        /// points at the right position when this text follows earlier levels.
        /// </summary>
        [SuppressMessage("PESRules.PESStyleRules", "SE4000:MaxMethodParameters", Justification = "Reviewed. Suppression is OK here.Want windows like message box API")]
        public static string GetNameIdOrNamePath(double maxLevels, double maxLengthPerLevel, string[] levels, IDictionary<string, string> folderMap, VjcBulkUpdate updates, EquipmentElementGenerator generator, int startIndex = 0)
        {
            var levelName = string.Empty;
            for (int i = 0; i < Math.Min(maxLevels, levels.Count()); i++)
            {
                var individualLevel = folderMap.ElementAt(i).Value;
                if (!generator.IsLevelCharacterTrunctated && individualLevel.Length > maxLengthPerLevel)
                {
                    generator.IsLevelCharacterTrunctated = true;
                    generator.LevelTruncatedIndex = i + startIndex;
                }

                var levelNameAfterRules = updates.EquipmentHierarchyGenerator.GetEquipmentNameAfterRules(folderMap.ElementAt(i), (int)maxLengthPerLevel, Separator);
                levelName = string.IsNullOrEmpty(levelName) ? levelNameAfterRules : levelName + "." + levelNameAfterRules;
            }

            return levelName;
        }

        public static string[] GetNameIdNamePathLevels(string nameIdOrNamePath, ParticipantElement element)
        {
            // Starts empty, so a missing or empty parameter yields no levels.
            var nameIdOrNamePathLevels = new string[] { };

            if (!string.IsNullOrEmpty(element.GetParameterValue(nameIdOrNamePath)))
            {
                nameIdOrNamePathLevels = element.GetParameterValue(nameIdOrNamePath).Split('.');
                // Drops empty pieces left by leading, trailing or doubled dots, so "A..B." gives
                // ["A","B"].
                nameIdOrNamePathLevels = nameIdOrNamePathLevels.Where(x => !string.IsNullOrEmpty(x)).ToArray();
            }

            return nameIdOrNamePathLevels;
        }

        /// <summary>
        /// For an empty collection it adds the configuration error, checks no level and still
        /// returns true. Otherwise it stops at the first level with no letter, such as "123" or
        /// "_-", adds one error and returns false.
        /// </summary>
        public static bool ValidateNumericEquipmentName(ValidationResult validationResult, IEnumerable<string> nameIdOrNamePath, SupervisionProjectFacet projectFacet)
        {
            if (!nameIdOrNamePath.Any())
            {
                validationResult.AddErrorMessage(string.Format(@"The equipment name cannot be generated because NamePath and NameID are not configured properly for the facet '{0}' of the instance '{1}'.", projectFacet.Identifier, projectFacet.InstanceIdentifier));
            }

            foreach (var level in nameIdOrNamePath)
            {
                if (!level.Any(char.IsLetter))
                {
                    validationResult.AddErrorMessage(string.Format(@"The equipment name cannot be generated because at least one level in the value of a parameter that creates the equipment name contains only digits or Special Characters for the facet '{0}' of the instance '{1}'.", projectFacet.Identifier, projectFacet.InstanceIdentifier));
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Adds one entry per level under a cumulative dotted key: ["A","B","C"] adds "A"→"A",
        /// "A.B"→"B", "A.B.C"→"C". Keys continue whatever text is already in keys. Dictionary.Add
        /// throws if a key is already present.
        /// </summary>
        public static Dictionary<string, string> GetEquipmentHierarchy(List<string> nameIdOrNamePathList, Dictionary<string, string> explicitHierarchyMap, StringBuilder keys)
        {
            foreach (var levels in nameIdOrNamePathList)
            {
                keys.Append(keys.Length <= 0 ? levels : "." + levels);
                explicitHierarchyMap.Add(keys.ToString(), levels);
            }

            return explicitHierarchyMap;
        }

        /// <summary>
        /// Builds the valid equipment name which will be the IID name of the equipment on the basis of implicit naming paradigm
        /// </summary>
        /// <param name="folderPath">Current Instance folder path.</param>
        /// <param name="implicitEquipmentRules">Collection of implicit rules.</param>
        /// <param name="updates">Object of bulkupdate used to configure the naming convention.</param>
        /// <param name="generator">Object of equipment generator.</param>
        /// <returns>Valid name for the equipment.</returns>
        public static string BuildImplicitValidEquipmentName(IDictionary<string, string> folderPath, List<IImplicitEquipmentRule> implicitEquipmentRules, VjcBulkUpdate updates, EquipmentElementGenerator generator)
        {
            var folderLevelName = string.Empty;
            var instanceLevelName = string.Empty;
            var isInstanceLevelTruncated = false;

            foreach (var rule in implicitEquipmentRules)
            {
                if (folderPath != null && rule.RuleType == ImplicitRuleType.FolderPathRule)
                {
                    var folderPathSetting = (FolderPathRule)rule.GetRule();
                    // Count - 1 leaves out the last entry, which the InstanceNameRule branch uses
                    // as the instance's own level.
                    for (int i = 0; i < Math.Min(folderPathSetting.MaxLevels, folderPath.Count - 1); i++)
                    {
                        var individualLevel = folderPath.ElementAt(i).Value;
                        if (!generator.IsLevelCharacterTrunctated && individualLevel.Length > (int)folderPathSetting.MaxLengthPerLevel)
                        {
                            generator.IsLevelCharacterTrunctated = true;
                            // Index counts folder levels only, since folder levels come first in
                            // the finished name.
                            generator.LevelTruncatedIndex = i;
                        }

                        var folderLevelNameAfterRules = updates.EquipmentHierarchyGenerator.GetEquipmentNameAfterRules(folderPath.ElementAt(i), (int)folderPathSetting.MaxLengthPerLevel, @"\");
                        folderLevelName = string.IsNullOrEmpty(folderLevelName) ? folderLevelNameAfterRules : folderLevelName + "." + folderLevelNameAfterRules;
                    }
                }

                if (folderPath != null && rule.RuleType == ImplicitRuleType.InstanceNameRule)
                {
                    var instanceRule = (InstanceNameRule)rule.GetRule();
                    // The last entry in the map's enumeration order is taken as the instance
                    // level.
                    var level = folderPath.ElementAt(folderPath.Count - 1).Value;
                    if (!generator.IsLevelCharacterTrunctated && level.Length > instanceRule.MaxLengthPerLevel)
                    {
                        generator.IsLevelCharacterTrunctated = true;
                        isInstanceLevelTruncated = true;
                    }

                    instanceLevelName = updates.EquipmentHierarchyGenerator.GetEquipmentNameAfterRules(folderPath.ElementAt(folderPath.Count - 1), (int)instanceRule.MaxLengthPerLevel, @"\");
                }
            }

            if (isInstanceLevelTruncated)
            {
                // The instance level follows every folder level, so its index equals the folder
                // level count. For example, "Area.Line" gives 2, and no folder levels gives 0.
                generator.LevelTruncatedIndex = string.IsNullOrEmpty(folderLevelName) ? 0 : folderLevelName.Split('.').Length;
            }

            Name = !string.IsNullOrEmpty(folderLevelName) ? folderLevelName + "." + instanceLevelName : instanceLevelName;
            return Name;
        }

        /// <summary>
        /// In both branches an unused name is recorded under its dotted original hierarchy. On a
        /// collision, an instance in the cluster with the same hierarchy makes that instance's name
        /// the result, and the generator is flagged as already existing. Otherwise a truncated name
        /// gets an index only when the stored hierarchy differs. A non-truncated name always gets
        /// an index.
        /// </summary>
        public static string GetUniqueEquipmentAfterTruncation(string originalFolderHierarchy, string equipmentName, EquipmentElementGenerator generator, VjcBulkUpdate update)
        {
            // Backslashes become dots so the hierarchy compares with the dotted forms
            // CheckUserIntention builds.
            originalFolderHierarchy = originalFolderHierarchy.Replace(@"\", ".");
            Dictionary<string, string> equipmentFolderMap = update.GetClusterEquipmentFolderMap(generator.Cluster);
            string equipName = equipmentName;

            if (generator.IsLevelCharacterTrunctated)
            {
                if (!equipmentFolderMap.ContainsKey(equipmentName))
                {
                    update.AddEquipmentRecord(equipName, originalFolderHierarchy, generator.Cluster);
                }
                else
                {
                    string exactEquipmentName = CheckUserIntention(update, originalFolderHierarchy, generator);

                    if (!string.IsNullOrEmpty(exactEquipmentName))
                    {
                        generator.IsEquipmentAlreadyExists = true;
                        return exactEquipmentName;
                    }

                    var existingHierarchy = EquipmentElementGenerator.GetOriginalFolderHierarchyFormat(equipmentFolderMap[equipmentName], generator.GetGeneratorType());
                    // When the colliding name's stored hierarchy, converted for this generator
                    // type, equals this one, the plain name is returned and nothing new is
                    // recorded.
                    if (existingHierarchy != originalFolderHierarchy)
                    {
                        equipName = AddUniqueIndex(equipmentName, generator, update, equipmentFolderMap);
                        update.AddEquipmentRecord(equipName, originalFolderHierarchy, generator.Cluster);
                    }
                }
            }
            else
            {
                if (!equipmentFolderMap.ContainsKey(equipmentName))
                {
                    update.AddEquipmentRecord(equipName, originalFolderHierarchy, generator.Cluster);
                }
                else
                {
                    // Naming Conflict In File system
                    string exactEquipmentName = CheckUserIntention(update, originalFolderHierarchy, generator);

                    if (!string.IsNullOrEmpty(exactEquipmentName))
                    {
                        generator.IsEquipmentAlreadyExists = true;
                        return exactEquipmentName;
                    }

                    equipName = AddUniqueIndex(equipmentName, generator, update, equipmentFolderMap);
                    update.AddEquipmentRecord(equipName, originalFolderHierarchy, generator.Cluster);
                }
            }

            return equipName;
        }

        /// <summary>
        /// Scans every instance record in the generator's cluster and skips records with no
        /// hierarchy. It returns the EquipName of the first record whose hierarchy, with
        /// backslashes turned into dots, matches case-insensitively, or an empty string if none
        /// matches.
        /// </summary>
        private static string CheckUserIntention(VjcBulkUpdate update, string originalEquipName, EquipmentElementGenerator generator)
        {
            var existingEquipName = string.Empty;
            ICollection<EquipmentElementInformation> equipmentClusterInformation = generator.Cluster.EquipHierarchyData.InstanceFolderMap.Values;
            foreach (var equipmentInformation in equipmentClusterInformation)
            {
                if (equipmentInformation.OriginalFolderHierarchy != null)
                {
                    string equipmentInformationName = equipmentInformation.OriginalFolderHierarchy;
                    equipmentInformationName = equipmentInformationName.Replace(@"\", ".");
                    if (equipmentInformationName.Equals(originalEquipName, StringComparison.OrdinalIgnoreCase))
                    {
                        existingEquipName = equipmentInformation.EquipName;
                        break;
                    }
                }
            }

            return existingEquipName;
        }

        /// <summary>
        /// Appends a two-digit index to the level at LevelTruncatedIndex and tries 00 upward until
        /// the joined name is not a key in equipmentFolderMap. "Area.Pump" with index 1 tries
        /// "Area.Pump00", then "Area.Pump01", and so on. The suffix always goes on the original
        /// level text, not on the previous attempt. ElementAt throws if the index is past the last
        /// level.
        /// </summary>
        private static string AddUniqueIndex(string equipmentName, EquipmentElementGenerator generator, VjcBulkUpdate update, Dictionary<string, string> equipmentFolderMap)
        {
            var equipmentNameAfterTruncation = equipmentName;
            var levels = equipmentName.Split('.').ToList();
            int count = generator.LevelTruncatedIndex;
            var levelTruncated = levels.ElementAt(count);

            var levelName = string.Empty;
            int i = 0;

            for (; i < EquipmentHierarchyMaxIndex; i++)
            {
                levelName = string.Format(CultureInfo.InvariantCulture, "{0}{1:D2}", levelTruncated, i);
                levels[count] = levelName;
                equipmentNameAfterTruncation = string.Join(".", levels.ToArray());
                if (!equipmentFolderMap.ContainsKey(equipmentNameAfterTruncation))
                {
                    break;
                }
            }

            // Reaching the bound means every suffix from 00 to 98 is already taken.
            if (i >= EquipmentHierarchyMaxIndex)
            {
                throw new GenerationException("Unable to Generate unique equipment name. Indexer used for  name uniqueness has reached the limit(99).");
            }

            return equipmentNameAfterTruncation;
        }

        /// <summary>
        /// Skips the first backslash segment and adds backslash-joined cumulative keys.
        /// "Root\Area\Pump" adds "Area"→"Area" and "Area\Pump"→"Pump". Add throws if the map
        /// already holds one of these keys.
        /// </summary>
        public static void GetFolderPathFromInstance(Instance instance, IDictionary<string, string> implicitFolderPath)
        {
            var folderHierarchyPath = instance.FullPath;
            var levelsInFullPath = folderHierarchyPath.Split('\\').ToList();
            var folderHierarchy = new StringBuilder();
            for (int i = 1; i < levelsInFullPath.Count; i++)
            {
                var level = levelsInFullPath[i];
                folderHierarchy.Append(folderHierarchy.Length <= 0 ? level : @"\" + level);
                implicitFolderPath.Add(folderHierarchy.ToString(), level);
            }
        }
    }
}
