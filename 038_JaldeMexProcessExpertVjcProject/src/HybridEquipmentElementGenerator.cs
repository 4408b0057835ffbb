using JaldeMex.ProcessExpert.Instantiation;
using JaldeMex.ProcessExpert.Vjc.Project.EquipmentRules;
using System.Collections.Generic;

using System.Linq;
using System.Text;
using JaldeMex.ProcessExpert.Solver;
using JaldeMex.ProcessExpert.Project;
using JaldeMex.ProcessExpert.Project.Helper;
using JaldeMex.ProcessExpert.Vjc.Project.Interfaces;
using JaldeMex.ProcessExpert.Vjc.Project.Helpers;
using System;

namespace JaldeMex.ProcessExpert.Vjc.Project
{
    /// <summary>
    /// This class generates the equipment element for the given facet.
    /// Basically by extending EquipmentElementGenerator this class will generate
    /// hybrid equipments combining the implicit folder path with the explicit name id path.
    /// </summary>
    public class HybridEquipmentElementGenerator : EquipmentElementGenerator
    {
        /// <summary>
        /// The explicit equipment rules.
        /// </summary>
        List<IExplicitEquipmentRule> ExplicitEquipmentRules { get; set; }

        /// <summary>
        /// The implicit equipment rules.
        /// </summary>
        List<IImplicitEquipmentRule> ImplicitEquipmentRules { get; set; }

        /// <summary>
        /// The implicit folder path.
        /// </summary>
        IDictionary<string, string> implicitFolderPath;

        /// <summary>
        /// Initializes a new instance of the <see cref="HybridEquipmentElementGenerator"/> class.
        /// </summary>
        /// <param name="facet">The facet.</param>
        /// <param name="element">The element.</param>
        /// <param name="updates">The updates.</param>
        /// <param name="validationResultInformation">The validation result information.</param>
        /// <param name="equipmentData">The equipment data.</param>
        public HybridEquipmentElementGenerator(SupervisionProjectFacet facet, ParticipantElement element, VjcBulkUpdate updates, ValidationResult validationResultInformation,
            IDictionary<long, EquipmentHierarchyData> equipmentData)
            : base(updates, validationResultInformation, equipmentData)
        {
            Facet = facet;
            Element = element;
            // Only an element built from a participant element gets the name identifier rule; the
            // element-data constructor below leaves the explicit rules empty, so its explicit path
            // stays empty.
            ExplicitEquipmentRules = new List<IExplicitEquipmentRule>() { new NameIdRule() };
            ImplicitEquipmentRules = new List<IImplicitEquipmentRule>() { new FolderPathRule(), new InstanceNameRule() };
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="HybridEquipmentElementGenerator" /> class.
        /// </summary>
        /// <param name="facet">The facet.</param>
        /// <param name="element">The element.</param>
        /// <param name="updates">The updates.</param>
        /// <param name="validationResultInformation">The validation result information.</param>
        /// <param name="equipmentData">The equipment data.</param>
        public HybridEquipmentElementGenerator(SupervisionProjectFacet facet, ElementData element, VjcBulkUpdate updates, ValidationResult validationResultInformation, IDictionary<long, EquipmentHierarchyData> equipmentData)
            : base(updates, validationResultInformation, equipmentData)
        {
            Facet = facet;
            ElementData = element;
            ExplicitEquipmentRules = new List<IExplicitEquipmentRule>();
            ImplicitEquipmentRules = new List<IImplicitEquipmentRule>() { new FolderPathRule(), new InstanceNameRule() };
        }

        /// <summary>
        /// Gets the folder hierarchy.
        /// </summary>
        /// <param name="instance">The instance.</param>
        /// <returns>
        /// The folder hierarchy.
        /// </returns>
        public override Dictionary<string, string> GetFolderHierarchy(object instance)
        {
            Dictionary<string, string> finalEquipmentHierarchy = new Dictionary<string, string>();
            StringBuilder currentPath = new StringBuilder();
            // Name identifier levels come from the "NameID" value of the element.
            var nameIdNameLevels = EquipmentElementGeneratorHelper.GetNameIdNamePathLevels("NameID", Element).ToList();
            
            // ToList makes a copy, so this AddRange never fills finalEquipmentHierarchy; the Count
            // test below therefore sees the dictionary as it was created.
            finalEquipmentHierarchy.ToList().AddRange(EquipmentElementGeneratorHelper.GetEquipmentHierarchy(nameIdNameLevels, finalEquipmentHierarchy, currentPath));
            if (finalEquipmentHierarchy.Count == 0)
                return finalEquipmentHierarchy;
            else
            {
                // A non-SupervisionProjectFacet argument gives null here and throws on the
                // property access.
                Instance instanceFacet = (instance as SupervisionProjectFacet).ProjectFacetInstance;
                implicitFolderPath = new Dictionary<string, string>();
                EquipmentElementGeneratorHelper.GetFolderPathFromInstance(instanceFacet, implicitFolderPath);
                return MergeImplicitAndExplictPath(instanceFacet, finalEquipmentHierarchy.Keys.Last());
            }
        }

        /// <summary>
        /// Merges the implicit and explict path.
        /// </summary>
        /// <param name="implicitfolderpath">The implicitfolderpath.</param>
        /// <param name="explicitPathId">The explicit path identifier.</param>
        /// <returns>The merged folder hierarchy.</returns>
        private Dictionary<string, string> MergeImplicitAndExplictPath(Instance implicitfolderpath, string explicitPathId)
        {
            var IMFolderPath = implicitfolderpath.FullPath;
            // The instance path is split on backslashes and the explicit id on dots, then both are
            // joined with dots. Index 0 is skipped, so the first folder segment is dropped.
            // Example: full path "A\B" with id "X.Y" gives keys "B", "B.X", "B.X.Y".
            var IMFolderPathlist = IMFolderPath.Split('\\').ToList();
            var TotalFolderpathlist = IMFolderPathlist.Concat(explicitPathId.Split('.').ToList());
            StringBuilder currentPath = new StringBuilder();
            Dictionary<string, string> finalEquipmentHierarchy = new Dictionary<string, string>();
            for (int loop = 1; loop < TotalFolderpathlist.Count(); loop++)
            {
                string level = TotalFolderpathlist.ToArray()[loop];

                string seperator = ".";
                currentPath.Append((currentPath.Length > 0) ? seperator + level : level);
                // Add throws if two levels produce the same accumulated key.
                finalEquipmentHierarchy.Add(currentPath.ToString(), level);
            }
            return finalEquipmentHierarchy;
        }
        
        /// <summary>
        /// Builds the valid name of participant equipment based on the input folder path and instance name.
        /// </summary>
        /// <param name="folderPath">The folder path.</param>
        /// <param name="validationResult">The validation result.</param>
        /// <param name="isSuccess">if set to <c>true</c> [is success].</param>
        /// <returns>
        /// The equipment name for the given element instance .
        /// </returns>
        public override string BuildValidEquipmentName(IDictionary<string, string> folderPath, ValidationResult validationResult, out bool isSuccess)
        {
            // Assigning Default Values to the out parameters
            Name = String.Empty;
            isSuccess = true;
            string relativePath = string.Empty, explicitPath = string.Empty;

            string[] nameIdNameLevels = EquipmentElementGeneratorHelper.GetNameIdNamePathLevels("NameID", Element);

            // A failed numeric-name validation returns the empty Name, with isSuccess false.
            if (!EquipmentElementGeneratorHelper.ValidateNumericEquipmentName(validationResult, nameIdNameLevels, Facet))
            {
                isSuccess = false;
                return this.Name;
            }

            NameIdRule nameIdRule = null;

            EquipmentElementGeneratorHelper.Separator = this.GetGeneratorSeparator();

            relativePath = EquipmentElementGeneratorHelper.BuildImplicitValidEquipmentName(implicitFolderPath, ImplicitEquipmentRules,
                                                                     Updates, this);
            // Reserved characters are switched on only while the explicit path is built, then
            // reset together with the similar-name counter. These are static helper settings, so
            // leaving them set would leak into later generators.
            EquipmentElementGeneratorHelper.IsReservedCharsUsed = true;

            foreach (IExplicitEquipmentRule rule in ExplicitEquipmentRules)
            {
                if (rule.RuleType == ExplicitRuleType.NameIdRule)
                {
                    nameIdRule = (NameIdRule)rule.GetRule();
                    Dictionary<string, string> finalEquipmentHierarchy = new Dictionary<string, string>();
                    StringBuilder currentPath = new StringBuilder();
                    finalEquipmentHierarchy = EquipmentElementGeneratorHelper.GetEquipmentHierarchy(nameIdNameLevels.ToList(), finalEquipmentHierarchy, currentPath);
                    // The name identifier path is limited to two levels, overriding whatever the
                    // rule holds.
                    nameIdRule.MaxLevels = nameIdRule.TotalMaxLevels = 2;

                    explicitPath = EquipmentElementGeneratorHelper.GetNameIdOrNamePath(nameIdRule.MaxLevels, nameIdRule.MaxLengthPerLevel, nameIdNameLevels, finalEquipmentHierarchy, Updates, this, 0);
                }
            }

            EquipmentElementGeneratorHelper.IsReservedCharsUsed = false;
            EquipmentElementGeneratorHelper.SimilarNamePathTokenCount = 0;

            // Example: relative "Area\Tank" and explicit "P1" give "Area\Tank.P1". With no
            // explicit rule the result still ends in a trailing dot.
            string equipmentIdentifier = relativePath + "." + explicitPath;
            return EquipmentElementGeneratorHelper.GetUniqueEquipmentAfterTruncation(
                        folderPath.ElementAt(folderPath.Count - 1).Key,
                        equipmentIdentifier, this, Updates);
        }

        /// <summary>
        /// Gets the type of the generator.
        /// </summary>
        /// <returns>
        /// The generator type.
        /// </returns>
        public override EquipmentGenerationType GetGeneratorType()
        {
            return EquipmentGenerationType.Hybrid;
        }

        /// <summary>
        /// Get Item key of the given facet instance
        /// </summary>
        /// <param name="facet">Supervision project facet</param>
        /// <returns>Item key</returns>
        public override long GetItemKey(SupervisionProjectFacet facet)
        {
            return facet.Key;
        }
    }
}
