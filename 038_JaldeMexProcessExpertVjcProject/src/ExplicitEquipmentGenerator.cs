using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using JaldeMex.ProcessExpert.FoundationUtils;
using JaldeMex.ProcessExpert.Project;
using JaldeMex.ProcessExpert.Solver;
using JaldeMex.ProcessExpert.Vjc.Project.Helpers;
using JaldeMex.ProcessExpert.Vjc.Project.EquipmentRules;
using JaldeMex.ProcessExpert.Vjc.Project.Interfaces;

namespace JaldeMex.ProcessExpert.Vjc.Project
{
    /// <summary>
    /// Generates the equipment name for an element from its NamePath and NameID levels, joined with
    /// "." and made unique within the last folder.
    /// </summary>
    public class ExplicitEquipmentGenerator : EquipmentElementGenerator
    {
        #region Properties


        List<IExplicitEquipmentRule> ExplicitEquipmentRules { get; set; }


        #endregion

        #region Constructor

        /// <summary>
        /// NamePathRule must come before NameIdRule. The NameId step reads namePathUsed, which only
        /// the NamePath step sets.
        /// </summary>
        public ExplicitEquipmentGenerator(SupervisionProjectFacet facet, ParticipantElement element, VjcBulkUpdate updates, JaldeMex.ProcessExpert.Project.ValidationResult validationResult, IDictionary<long, EquipmentHierarchyData> equipmentData)
            : base(updates, validationResult, equipmentData)
        {
            Facet = facet;
            Element = element;

            ExplicitEquipmentRules = new List<IExplicitEquipmentRule>()
                                         {
                                             new NamePathRule(),
                                             new NameIdRule()
                                         };
        }

        /// <summary>
        /// No explicit rules are registered here, so BuildValidEquipmentName runs its rule loop
        /// zero times.
        /// </summary>
        public ExplicitEquipmentGenerator(SupervisionProjectFacet facet, ElementData element, VjcBulkUpdate updates, JaldeMex.ProcessExpert.Project.ValidationResult validationResult, IDictionary<long, EquipmentHierarchyData> equipmentData)
            : base(updates, validationResult, equipmentData)
        {
            Facet = facet;
            ElementData = element;
            ExplicitEquipmentRules = new List<IExplicitEquipmentRule>();
        }

        #endregion

        #region Interface

        /// <summary>
        /// NamePath levels come first and NameID levels follow, so the hierarchy follows path order
        /// before id order.
        /// </summary>
        public override Dictionary<string, string> GetFolderHierarchy(dynamic obj)
        {
            var folderPath = new Dictionary<string, string>();

            var equipNameBuilder = new StringBuilder();
            //Extract the NamePath and NameId levels from the element or elementdata object
            //The explicit rule doesn't support the RenameElement, so not done the corresponding data extraction

            var totalLevels = EquipmentElementGeneratorHelper.GetNameIdNamePathLevels("NamePath", Element).ToList();
            totalLevels.AddRange(EquipmentElementGeneratorHelper.GetNameIdNamePathLevels("NameID", Element).ToList());

            folderPath.ToList().AddRange(EquipmentElementGeneratorHelper.GetEquipmentHierarchy(totalLevels, folderPath, equipNameBuilder));
            return folderPath;
        }

        public override string BuildValidEquipmentName(IDictionary<string, string> folderPath, JaldeMex.ProcessExpert.Project.ValidationResult validationResult, out bool isSuccess)
        {
            // Name is cleared first, so a failed validation returns an empty string.
            Name = string.Empty;
            isSuccess = true;
            var equipmentFromNameId = string.Empty;
            var equipmentFromNamePath = string.Empty;

            //Extract the NamePath and NameId levels from the element or elementdata object
            var nameIdString = EquipmentElementGeneratorHelper.GetNameIdNamePathLevels("NameID", Element);
            var namePathString = EquipmentElementGeneratorHelper.GetNameIdNamePathLevels("NamePath", Element);

            //If the rename element for validation of any of the naming path rule contains "#"'Number as Equipment Name', we will not take that path and instead revert to Folder path generation
            if (!EquipmentElementGeneratorHelper.ValidateNumericEquipmentName(validationResult, nameIdString.Concat(namePathString), Facet)) // Name Path with rename not supported for the time being)
            {
                isSuccess = false;
                return Name;
            }

            // NameIdRule is fetched before the loop. The NamePath step runs first and needs its
            // MaxLevels.
            var nameIdRule = (NameIdRule)ExplicitEquipmentRules.FirstOrDefault(x => x.RuleType == ExplicitRuleType.NameIdRule); ;

            if (nameIdRule != null)
            {
                nameIdRule = (NameIdRule)nameIdRule.GetRule();
            }
            //Extract the guid seperator character
            EquipmentElementGeneratorHelper.Separator = GetGeneratorSeparator();
            EquipmentElementGeneratorHelper.IsReservedCharsUsed = false;
            int namePathUsed = 0;
            foreach (var rule in ExplicitEquipmentRules)
            {

                if (rule.RuleType == ExplicitRuleType.NamePathRule)
                {
                    //if nameId rule defined, validate namePath rule as per following logic

                    if (nameIdRule != null)
                    {
                        //For name path rule, if the external entry specified is less than maxLevel, and nameId rule level is greater then namePath rule maxlevel is global maxlevel, else is namePath maxlevels

                        var local_namePath = (NamePathRule)rule.GetRule();
                        // If the NameID levels don't fill the NameId rule, NamePath gets the
                        // levels they leave free. For example, TotalMaxLevels 5 with 2 NameID
                        // levels under a NameId MaxLevels of 3 gives 5 - 2 = 3 levels. Otherwise
                        // NamePath's own MaxLevels applies.
                        var local_namePath_levels = (nameIdString.Count() < nameIdRule.MaxLevels) ? local_namePath.TotalMaxLevels - nameIdString.Count() : local_namePath.MaxLevels;
                        var tempPath = new Dictionary<string, string>();
                        var temp = new StringBuilder();
                        // This builds a separate hierarchy from NamePath levels only, so the
                        // caller's folderPath is not changed.
                        tempPath = EquipmentElementGeneratorHelper.GetEquipmentHierarchy(namePathString.ToList(), tempPath, temp);

                        equipmentFromNamePath = EquipmentElementGeneratorHelper.GetNameIdOrNamePath(local_namePath_levels, local_namePath.MaxLengthPerLevel, namePathString, tempPath, Updates, this);

                        //Count the number of namePathString valid levels accounted for and pass the same to define number of chars to be used from beginning, in case of nested similar equipment scenario.
                        //Also, count how many levels of namePath has been used, so that this could be taken in account while truncating NameId levels
                        namePathUsed = (int)Math.Min(local_namePath_levels, namePathString.Count());
                        //This would mean some of the chars were not utilized by namePath, e.g name is NGL, path is NGL.5.3.2.1, maxLevelsAndChars for Path name is 5/5 and Sub is 2/3. 
                        //Also it could mean that user actually don;t want a subescapeChar
                        EquipmentElementGeneratorHelper.IsReservedCharsUsed = EquipmentElementGeneratorHelper.IsReservedCharsUsed ||
                            !Math.Min(local_namePath_levels, namePathString.Count()).CompareEquals((double)EquipmentElementGeneratorHelper.SimilarNamePathTokenCount, 0.0001);
                        // The similar-token count is static, so it is cleared after use to keep it
                        // out of the next element.
                        EquipmentElementGeneratorHelper.SimilarNamePathTokenCount = 0;
                    }


                }

                if (rule.RuleType == ExplicitRuleType.NameIdRule)
                {
                    // The rule is re-read here because this branch also runs when no NameId rule
                    // was found before the loop.
                    nameIdRule = (NameIdRule)rule.GetRule();
                    //Create folder to equipment nameId-ed hierarchy
                    var folderPath1 = new Dictionary<string, string>();
                    var nameBuilder1 = new StringBuilder();
                    folderPath1 = EquipmentElementGeneratorHelper.GetEquipmentHierarchy(nameIdString.ToList(), folderPath1, nameBuilder1);
                    // namePathUsed tells NameId truncation how many levels the path already took.
                    equipmentFromNameId = EquipmentElementGeneratorHelper.GetNameIdOrNamePath(nameIdRule.MaxLevels, nameIdRule.MaxLengthPerLevel, nameIdString, folderPath1, Updates, this, namePathUsed < 1 ? 0 : namePathUsed);
                }
            }

            // The static flag is cleared so the next element starts undetected.
            EquipmentElementGeneratorHelper.IsReservedCharsUsed = false; // reset the nameId and namePath detection
            var equipment = string.Empty;
            // If only one part is non-empty it is used alone. If both are non-empty the path part
            // and the id part are joined with ".".
            if (!string.IsNullOrEmpty(equipmentFromNamePath) && string.IsNullOrEmpty(equipmentFromNameId))
                equipment = equipmentFromNamePath;
            else if (string.IsNullOrEmpty(equipmentFromNamePath) && !string.IsNullOrEmpty(equipmentFromNameId))
                equipment = equipmentFromNameId;
            else if (!string.IsNullOrEmpty(equipmentFromNamePath) && !string.IsNullOrEmpty(equipmentFromNameId))
                equipment = equipmentFromNamePath + "." + equipmentFromNameId;//explicit
            // Uniqueness is checked against the last folder key, so folderPath needs at least one
            // entry or ElementAt throws.
            return EquipmentElementGeneratorHelper.GetUniqueEquipmentAfterTruncation(folderPath.ElementAt(folderPath.Count - 1).Key,
                                                                                    equipment, this, Updates);
        }

        public override long GetItemKey(SupervisionProjectFacet facet)
        {
            return facet.Key;
        }

        public override EquipmentGenerationType GetGeneratorType()
        {
            return EquipmentGenerationType.Explicit;
        }

        public override string GetItemName(SupervisionProjectFacet facet)
        {
            return facet.Identifier;
        }

        public override string GetGeneratorSeparator()
        {
            return ".";
        }

        #endregion
    }

}
