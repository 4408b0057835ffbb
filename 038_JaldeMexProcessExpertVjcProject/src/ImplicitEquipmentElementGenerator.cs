using JaldeMex.ProcessExpert.Instantiation;
using JaldeMex.ProcessExpert.Vjc.Project.EquipmentRules;
using System.Collections.Generic;

using System.Linq;
using JaldeMex.ProcessExpert.Solver;
using JaldeMex.ProcessExpert.Project;
using JaldeMex.ProcessExpert.Project.Helper;
using JaldeMex.ProcessExpert.Vjc.Project.Interfaces;
using JaldeMex.ProcessExpert.Vjc.Project.Helpers;

namespace JaldeMex.ProcessExpert.Vjc.Project
{
    /// <summary>
    /// This class generates the equipment element for the given facet.
    /// Basically by extending EquipmentElementGenerator this class will generate
    /// implicit equipments for facets which can hold only implicit equipments.
    /// </summary>
    public class ImplicitEquipmentElementGenerator : EquipmentElementGenerator
    {
        /// <summary>
        /// The implicit equipment rules.
        /// </summary>
        List<IImplicitEquipmentRule> implicitEquipmentRules { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ImplicitEquipmentElementGenerator"/> class based on Participant Element.
        /// </summary>
        /// <param name="facet">The facet.</param>
        /// <param name="updates">The updates.</param>
        /// <param name="validationResult">The validation result.</param>
        /// <param name="equipmentData">The equipment data.</param>
        /// <param name="element">The element.</param>
        public ImplicitEquipmentElementGenerator(SupervisionProjectFacet facet, VjcBulkUpdate updates,
            ValidationResult validationResult, IDictionary<long, EquipmentHierarchyData> equipmentData, ParticipantElement element)
            : base(updates, validationResult, equipmentData)
        {
            Facet = facet;
            Element = element;
            implicitEquipmentRules = new List<IImplicitEquipmentRule>() { new FolderPathRule(), new InstanceNameRule() };
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ImplicitEquipmentElementGenerator"/> class based on Element Data.
        /// </summary>
        /// <param name="facet">The facet.</param>
        /// <param name="element">The element.</param>
        /// <param name="updates">The updates.</param>
        /// <param name="validationResult">The validation result.</param>
        /// <param name="equipmentData">The equipment data.</param>
        public ImplicitEquipmentElementGenerator(SupervisionProjectFacet facet, ElementData element, VjcBulkUpdate updates,
            ValidationResult validationResult, IDictionary<long, EquipmentHierarchyData> equipmentData)
            : base(updates, validationResult, equipmentData)
        {
            Facet = facet;
            ElementData = element;
            implicitEquipmentRules = new List<IImplicitEquipmentRule>() { new FolderPathRule(), new InstanceNameRule() };
        }

        /// <summary>
        /// Gets the folder hierarchy.
        /// </summary>
        /// <param name="obj">The object.</param>
        /// <returns>The folder hierarchy.</returns>
        public override Dictionary<string, string> GetFolderHierarchy(object obj)
        {
            // A null or non-facet argument yields a null instance, which is passed on to the
            // helper as it stands.
            Instance instance = (obj as SupervisionProjectFacet)?.ProjectFacetInstance;

            Dictionary<string, string> folderHierarchy = new Dictionary<string, string>();
            EquipmentElementGeneratorHelper.GetFolderPathFromInstance(instance, folderHierarchy);

            return folderHierarchy;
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
            isSuccess = true;
            // The separator is static state on the helper; it is set again before each build
            // because other generators share it.
            EquipmentElementGeneratorHelper.Separator = this.GetGeneratorSeparator();
            string relativePath = EquipmentElementGeneratorHelper.BuildImplicitValidEquipmentName(folderPath, implicitEquipmentRules,
                                                                             Updates, this);
            // These static helper flags are reset after the implicit build so they do not carry
            // over to the next generator.
            EquipmentElementGeneratorHelper.IsReservedCharsUsed = false;
            EquipmentElementGeneratorHelper.SimilarNamePathTokenCount = 0;

            return EquipmentElementGeneratorHelper.GetUniqueEquipmentAfterTruncation(
                        folderPath.ElementAt(folderPath.Count - 1).Key,
                        relativePath, this, Updates);
        }

        /// <summary>
        /// Gets the separator that is to be used for forming the equipment name
        /// </summary>
        /// <returns>Returns the separator</returns>
        public override string GetGeneratorSeparator()
        {
            // Implicit names use a backslash separator, matching the folder-path form.
            return "\\";
        }
    }
}
