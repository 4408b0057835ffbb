/*
 * Maps a participant element to the generator that will produce it, choosing by the element's Type
 * string. Two overloads do the same mapping, one for a live ParticipantElement and one for stored
 * ElementData. The Genie facet generator in this document calls the ElementData overload when its
 * facet is marked for root deletion and the ParticipantElement overload otherwise. It then keeps
 * any equipment generator apart from the rest. Each call builds and returns a new generator, and
 * nothing is kept between calls.
 */
using System;
using System.Collections.Generic;
using JaldeMex.ProcessExpert.Project;
using JaldeMex.ProcessExpert.Solver;
using JaldeMex.ProcessExpert.Vjc.Project.Helpers;
using JaldeMex.ProcessExpert.Vjc.Project.Generators;

namespace JaldeMex.ProcessExpert.Vjc.Project
{
    /// <summary>
    /// This class generates the corresponding participant generator class for the participant type.
    /// Basically participant generator classes are classes handling project generation
    /// of the participants like Equipments, Equipment Parameters, Events, Algorithms and Genies
    /// </summary>
    public class ParticipantElementGeneratorFactory
    {
        /// <summary>
        /// A factory method for creating an instance of participant generator with a participant element
        /// </summary>
        /// <param name="facet">The facet.</param>
        /// <param name="element">The element.</param>
        /// <param name="updates">The updates.</param>
        /// <param name="validationResult">The validation result.</param>
        /// <param name="equipmentData">The equipment data.</param>
        /// <returns>
        /// The participant element generator
        /// </returns>
        public static ParticipantGenerator GetGenerator(SupervisionProjectFacet facet, ParticipantElement element, VjcBulkUpdate updates,
                                ValidationResult validationResult, Dictionary<long, EquipmentHierarchyData> equipmentData)
        {
            ParticipantGenerator generator;
            // The switch matches Type by exact, case-sensitive comparison, so a value such as
            // "genie" or "Event " with a trailing space matches no named case and falls to the
            // default branch.
            switch (element.Type)
            {
                case "Equipment":
                    // Equipment generators are not built here: the equipment factory picks the
                    // concrete equipment generator and receives the element so the generator is
                    // tied to it.
                    generator = EquipmentElementGeneratorFactory.GetGenerator(facet, updates, validationResult, equipmentData, element);
                    break;
                case "Equipment Parameter":
                    generator = new EquipmentParameterGenerator(facet, element, updates, validationResult);
                    break;
                case "Equipment Group of Messages":
                    generator = new EquipmentParameterGroupGenerator(facet, element, updates, validationResult);
                    break;
                case "Calculated Variable Tag":
                    // The cast requires the facet to be a DataProjectFacet; any other facet type
                    // throws InvalidCastException here, and the same applies to the Variable Disk
                    // Tag case.
                    generator = new CalculatedTagGenerator((DataProjectFacet)facet, element, updates, validationResult);
                    break;
                case "Event":
                    generator = new ClientEventGenerator(facet, element, updates, validationResult);
                    break;
                case "Report":
                    generator = new ServerEventGenerator(facet, element, updates, validationResult);
                    break;
                case "Genie":
                    // The Genie generator is given no element and works from the facet alone,
                    // which must be a GenieProjectFacet or the cast throws.
                    generator = new GenieGenerator((GenieProjectFacet)facet, updates, validationResult, equipmentData);
                    break;
                case "Variable Disk Tag":
                    generator = new VariableDiskGenerator((DataProjectFacet)facet, element, updates, validationResult);
                    break;
                default:
                    // An unnamed type still gets a Genie generator when the Identifier equals
                    // "Genie" ignoring case or the facet is a Genie facet. For example, Type
                    // "Custom" with Identifier "GENIE" yields a GenieGenerator, while Type
                    // "Custom" with Identifier "Pump" on a non-Genie facet reaches the generic
                    // generator below.
                    if (element.Identifier.Equals("Genie", StringComparison.OrdinalIgnoreCase)
                        || facet is GenieProjectFacet)
                    {
                        generator = new GenieGenerator((GenieProjectFacet)facet, updates, validationResult, equipmentData);
                    }
                    else
                    {
                        // Generic generator for every type not named above that fails the Genie
                        // test.
                        generator = new ParticipantElementGenerator(facet, element, updates, validationResult);
                    }

                    break;
            }

            return generator;
        }

        /// <summary>
        /// A factory method for creating an instance of participant generator with element data
        /// </summary>
        /// <param name="facet">The facet.</param>
        /// <param name="element">The element.</param>
        /// <param name="updates">The updates.</param>
        /// <param name="validationResult">The validation result.</param>
        /// <param name="equipmentData">The equipment data.</param>
        /// <returns>
        /// The participant element generator
        /// </returns>
        public static ParticipantGenerator GetGenerator(SupervisionProjectFacet facet, ElementData element, VjcBulkUpdate updates,
                                ValidationResult validationResult, Dictionary<long, EquipmentHierarchyData> equipmentData)
        {
            ParticipantGenerator generator;
            switch (element.Type)
            {
                case "Equipment":
                    // Unlike the ParticipantElement overload, this passes an extra true flag to
                    // the equipment factory together with the stored element data.
                    generator = EquipmentElementGeneratorFactory.GetGenerator(facet, updates, validationResult, equipmentData, true, element);
                    break;
                case "Equipment Parameter":
                    generator = new EquipmentParameterGenerator(facet, element, updates, validationResult);
                    break;
                case "Equipment Group of Messages":
                    generator = new EquipmentParameterGroupGenerator(facet, element, updates, validationResult);
                    break;
                case "Calculated Variable Tag":
                    generator = new CalculatedTagGenerator((DataProjectFacet)facet, element, updates, validationResult);
                    break;
                case "Event":
                    generator = new ClientEventGenerator(facet, element, updates, validationResult);
                    break;
                case "Report":
                    generator = new ServerEventGenerator(facet, element, updates, validationResult);
                    break;
                case "Genie":
                    generator = new GenieGenerator((GenieProjectFacet)facet, updates, validationResult, equipmentData);
                    break;
                case "Variable Disk Tag":
                    generator = new VariableDiskGenerator((DataProjectFacet)facet, element, updates, validationResult);
                    break;
                default:
                    // Same default rule as the other overload, so an element gets the same kind of
                    // generator from either overload; only the equipment factory call differs.
                    if (element.Identifier.Equals("Genie", StringComparison.OrdinalIgnoreCase)
                        || facet is GenieProjectFacet)
                    {
                        generator = new GenieGenerator((GenieProjectFacet)facet, updates, validationResult, equipmentData);
                    }
                    else
                    {
                        generator = new ParticipantElementGenerator(facet, element, updates, validationResult);
                    }

                    break;
            }

            return generator;
        }
    }
}
