using System.Collections.Generic;
using System.Linq;
using JaldeMex.ProcessExpert.Project;
using JaldeMex.ProcessExpert.Solver;
using JaldeMex.ProcessExpert.Vjc.Project.Helpers;

namespace JaldeMex.ProcessExpert.Vjc.Project
{
    using System;

    /// <summary>
    ///     Factory to get Vijeo Constructor Equipment Element generators
    /// </summary>
    public class EquipmentElementGeneratorFactory
    {
        /// <summary>
        /// Gets the generator.
        /// </summary>
        /// <param name="facet">The facet.</param>
        /// <param name="updates">The updates.</param>
        /// <param name="validationResult">The validation result.</param>
        /// <param name="equipmentData">Dictionary of Element key and equipment data</param>
        /// <param name="element">The element.</param>
        /// <returns>Equipment element generator type</returns>
        public static EquipmentElementGenerator GetGenerator(SupervisionProjectFacet facet,
            VjcBulkUpdate updates, ValidationResult validationResult, IDictionary<long, EquipmentHierarchyData> equipmentData, ParticipantElement element = null)
        {
            // Both overloads route to a private method. Overload resolution on the static type of
            // element picks the ParticipantElement or ElementData version.
            return GetEquipmentElementGenerator(facet, element,  updates, validationResult, equipmentData);
        }

        /// <summary>
        /// Gets the generator.
        /// </summary>
        /// <param name="facet">The facet.</param>
        /// <param name="updates">The updates.</param>
        /// <param name="validationResult">The validation result.</param>
        /// <param name="equipmentData">Dictionary of Element key and equipment data</param>
        /// <param name="isdelete">to check wheather on moved will be delete old,only in case of added</param>
        /// <param name="element">The element.</param>
        /// <returns>Equipment element generator type</returns>
        public static EquipmentElementGenerator GetGenerator(SupervisionProjectFacet facet,
            VjcBulkUpdate updates, ValidationResult validationResult, IDictionary<long, EquipmentHierarchyData> equipmentData, bool isdelete, ElementData element = null)
        {
            // isdelete is not passed on, so it has no effect on which generator is chosen.
            return GetEquipmentElementGenerator(facet, element,  updates, validationResult, equipmentData);
        }

        private static EquipmentElementGenerator GetEquipmentElementGenerator(
            SupervisionProjectFacet projectFacet,
            ParticipantElement element,
            VjcBulkUpdate updates,
            ValidationResult validationResult,
            IDictionary<long, EquipmentHierarchyData> equipmentData)
        {
            // The checks run in a fixed order: missing element, then disabled or no name, then the
            // special implicit cases, then hybrid, then explicit. Reordering changes the result.
            // For example, NameID "." with an empty NamePath matches both the special case and the
            // hybrid rule, and only the earlier test makes it implicit.
            EquipmentElementGenerator generator = null;

            // With no element, generation falls back to implicit.
            if (element == null)
            {
                generator = new ImplicitEquipmentElementGenerator(projectFacet, updates, validationResult, equipmentData, element);
            }
            else if (!IsElementDisabled(element) && IsEquipmentNameAvailable(element))
            {
                // Runs only when the element is enabled and NamePath or NameID is non-empty.
                if (SpecialImplicitGenerationCases(element))
                {
                    generator = new ImplicitEquipmentElementGenerator(projectFacet, updates, validationResult, equipmentData, element);
                }
                else if (IsEquipmentForHybridGeneration(element))
                {
                    generator = new HybridEquipmentElementGenerator(projectFacet, element, updates, validationResult, equipmentData);
                }
                else
                {
                    return new ExplicitEquipmentGenerator(projectFacet, element, updates, validationResult, equipmentData);
                }
            }
            else
            {
                // Disabled elements, and elements with both NamePath and NameID empty, also get
                // the implicit generator.
                generator = new ImplicitEquipmentElementGenerator(projectFacet, updates, validationResult, equipmentData, element);
            }

            return generator;
        }

        private static EquipmentElementGenerator GetEquipmentElementGenerator(
            SupervisionProjectFacet projectFacet,
            ElementData element,
            VjcBulkUpdate updates,
            ValidationResult validationResult,
            IDictionary<long, EquipmentHierarchyData> equipmentData)
        {
            if (element == null)
            {
                return new ImplicitEquipmentElementGenerator(projectFacet, element, updates, validationResult, equipmentData);
            }
            
            // Same decision order as the ParticipantElement overload, applied to the values in the
            // parameter map.
            if (!IsElementDisabled(element) && IsEquipmentNameAvailable(element))
            {
                if (SpecialImplicitGenerationCases(element))
                {
                    return new ImplicitEquipmentElementGenerator(projectFacet, element, updates, validationResult, equipmentData);
                }
                else if (IsEquipmentForHybridGeneration(element))
                {
                    return new HybridEquipmentElementGenerator(projectFacet, element, updates, validationResult, equipmentData);
                }
                else
                {
                    return new ExplicitEquipmentGenerator(projectFacet, element, updates, validationResult, equipmentData);
                }
            }
            
            return new ImplicitEquipmentElementGenerator(projectFacet, element, updates, validationResult, equipmentData);
        }

        #region Helper Methods

        /// <summary>
        /// This function takes the element and parses the parameters of the element to understand if the
        /// element is disabled
        /// </summary>
        /// <param name="element">Element for which disable check has to be done</param>
        /// <returns>bool - if element is disabled</returns>
        public static bool IsElementDisabled(ParticipantElement element)
        {
            // First throws if the element has no "Disabled" parameter. Text that does not parse as
            // a bool, such as "1", counts as enabled.
            Parameter parameter = element.Parameters.First(p => p.Identifier == "Disabled");
            bool parseResult;
            bool isDisabled;
            parseResult = bool.TryParse(parameter.GetStringValue(), out isDisabled);
            return parseResult && isDisabled;
        }

        public static bool IsElementDisabled(ElementData data)
        {
            bool parseResult;
            bool isDisabled;
            // A value that cannot be parsed, including null, counts as enabled.
            parseResult = bool.TryParse(data.ParameterValueMapping["Disabled"], out isDisabled);
            return parseResult && isDisabled;
        }

        /// <summary>
        /// This function takes the element and parses the parameters of the element to understand if
        /// an equipment element has to be created for it
        /// </summary>
        /// <param name="data">element data</param>
        /// <returns>bool depending upon whether an equipment has to be created for it</returns>
        public static bool IsEquipmentNameAvailable(ElementData data)
        {
            // Either field being non-empty is enough. A value of "." counts as available.
            string namepathParameter = data.ParameterValueMapping["NamePath"];
            string nameIdParameter = data.ParameterValueMapping["NameID"];

            if (!string.IsNullOrEmpty(namepathParameter) || !string.IsNullOrEmpty(nameIdParameter))
                return true;
            return false;
        }

        /// <summary>
        /// This function takes the element and parses the parameters of the element to understand if
        /// an equipment element has to be created for it
        /// </summary>
        /// <param name="data">data</param>
        /// <returns>bool depending upon whether an equipment has to be created for it</returns>
        public static bool IsEquipmentForHybridGeneration(ElementData data)
        {
            string namepathParameter = data.ParameterValueMapping["NamePath"];
            string nameIdParameter = data.ParameterValueMapping["NameID"];

            // True when NamePath is empty and NameID starts with a dot, as in ".Pump1". The case
            // where NameID is exactly "." is taken earlier by the special implicit rule.
            if (string.IsNullOrEmpty(namepathParameter) && !string.IsNullOrEmpty(nameIdParameter) &&
                (nameIdParameter[0]).Equals('.')) return true;
            return false;
        }

        /// <summary>
        /// This function takes the element and parses the parameters of the element to understand if
        /// an equipment element has to be created for it
        /// </summary>
        /// <param name="element">Element for which check has to be done</param>
        /// <returns>bool depending upon whether an equipment has to be created for it</returns>
        public static bool IsEquipmentNameAvailable(ParticipantElement element)
        {
            Parameter namepathParameter = element.Parameters.First(p => p.Identifier == "NamePath");
            // NameID is matched case-insensitively, while NamePath must match exactly. Both
            // lookups throw if the parameter is absent.
            Parameter nameIdParameter = element.Parameters.First(p => p.Identifier.Equals("NameID", StringComparison.OrdinalIgnoreCase));

            if (!string.IsNullOrEmpty(namepathParameter.GetStringValue()) || !string.IsNullOrEmpty(nameIdParameter.GetStringValue()))
                return true;
            return false;
        }

        /// <summary>
        /// This function takes the element and parses the parameters of the element to understand if
        /// an equipment element has to be created for it
        /// </summary>
        /// <param name="element">element</param>
        /// <returns>bool depending upon whether an equipment has to be created for it</returns>
        public static bool IsEquipmentForHybridGeneration(ParticipantElement element)
        {
            // First throws when NamePath is absent, so the element must carry both naming
            // parameters.
            string namepathParameter = element.Parameters.First(p => p.Identifier == "NamePath").GetStringValue();
            Parameter nameIdParam = element.Parameters.First(p => p.Identifier.Equals("NameID", StringComparison.OrdinalIgnoreCase));
            string nameIdParameter = nameIdParam != null ? nameIdParam.GetStringValue() : null;
            
            if (string.IsNullOrEmpty(namepathParameter) && !string.IsNullOrEmpty(nameIdParameter) &&
                (nameIdParameter[0]).Equals('.')) return true;
            return false;
        }

        /// <summary>
        /// This function takes the data and parses the parameters of the element to understand if we have to generate an implicit equipment name for it
        /// </summary>
        /// <param name="data">element data</param>
        /// <returns>bool depending upon whether an equipment has to be created for it</returns>
        public static bool SpecialImplicitGenerationCases(ElementData data)
        {
            string namePathParameter = data.ParameterValueMapping["NamePath"];
            string nameIdParameter = data.ParameterValueMapping["NameID"];
            return GetImplicitGeneration(namePathParameter, nameIdParameter);
        }

        /// <summary>
        /// This function takes the element and parses the parameters of the element to understand if
        /// an equipment element has to be created for it
        /// </summary>
        /// <param name="element">Element for which check has to be done</param>
        /// <returns>bool depending upon whether an equipment has to be created for it</returns>
        public static bool SpecialImplicitGenerationCases(ParticipantElement element)
        {
            string namePathParameter = element.Parameters.First(p => p.Identifier == "NamePath").GetStringValue();
            // First throws when NameID is absent, so nameIdParameter is null only when the
            // parameter value itself is null.
            Parameter nameIdParam = element.Parameters.First(
                p => p.Identifier.Equals("NameID", StringComparison.OrdinalIgnoreCase));
            string nameIdParameter = nameIdParam != null ? nameIdParam.GetStringValue() : null;
            return GetImplicitGeneration(namePathParameter, nameIdParameter);
        }
        /// <summary>
        /// Returns true in exactly three cases. The first is NamePath "." with NameID ".". The second
        /// is an empty NamePath with NameID ".". The third is NamePath "." with an empty NameID.
        /// Count() here counts characters, so ".." or ".x" do not match.
        /// </summary>
        private static bool GetImplicitGeneration(string namePathParameter, string nameIdParameter)
        {
            // The outer condition is false only when both values are exactly ".", which sends
            // control to the else branch.
            if (string.IsNullOrEmpty(namePathParameter) || string.IsNullOrEmpty(nameIdParameter) ||
                namePathParameter.Count() != 1 || nameIdParameter.Count() != 1 ||
                (!(namePathParameter[0]).Equals('.') || !(nameIdParameter[0]).Equals('.')))
            {
                if (string.IsNullOrEmpty(namePathParameter) || !string.IsNullOrEmpty(nameIdParameter) ||
                    namePathParameter.Count() != 1 || !(namePathParameter[0]).Equals('.'))
                {
                    // Reached for any other combination. Only an empty NamePath paired with NameID
                    // "." returns true.
                    if (string.IsNullOrEmpty(namePathParameter) && !string.IsNullOrEmpty(nameIdParameter) &&
                        nameIdParameter.Count() == 1 && (nameIdParameter[0]).Equals('.')) return true;
                }
                else
                {
                    return true;
                }
            }
            else
            {
                return true;
            }

            return false;
        }
        #endregion
    }
}
