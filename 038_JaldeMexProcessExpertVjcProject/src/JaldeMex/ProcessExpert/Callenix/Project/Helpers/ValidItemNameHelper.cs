/*
 * Checks that an element's ItemName value is unique, ignoring case, among the item-name records
 * kept per equipment name, and keeps those records current. The public entry point runs a fixed
 * sequence. First, it moves the facet's records from its previous equipment name to the new one.
 * Next, it drops records for tags that are no longer elements of the facet. Then it tests for a
 * conflicting ItemName and reports it into the ValidationResult. Only if there is no conflict does
 * it store the element's record. The shared state is the dictionary from equipment name to lists
 * of EquipItemParameters, read from the cluster and from VjcProjectHelper.GetEquipItemDictionary.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using JaldeMex.ProcessExpert.Project;
using JaldeMex.ProcessExpert.Solver;
using JaldeMex.ProcessExpert.Data;
using System.Globalization;
namespace JaldeMex.ProcessExpert.Vjc.Project.Helpers
{
    public static class ValidItemNameHelper
    {
        /// <summary>
        /// Returns true when no conflict was found, by inverting the duplicate flag. It starts the
        /// check with that flag set to false.
        /// </summary>
        [SuppressMessage("PESRules.PESStyleRules", "SE4000:MaxMethodParameters", Justification = "Reviewed. Suppression is OK here.Want windows like message box API")]
        public static bool CheckForValidItemName(Cluster cluster, string equipmentName, VjcBulkUpdate update, ParticipantElement element, SupervisionProjectFacet facet, ref ValidationResult validationResult)
        {
            bool isDuplicateItemName = ValidateUniqueItemName(element, equipmentName, cluster, validationResult, false, facet);
            return !isDuplicateItemName;
        }

        /// <summary>
        /// The step order matters here. Renaming comes before the stale-record pruning so that
        /// moved records are pruned under their new key. A record is stored only after the check,
        /// so a conflicting name is never recorded.
        /// </summary>
        [SuppressMessage("PESRules.PESStyleRules", "SE4000:MaxMethodParameters", Justification = "Reviewed. Suppression is OK here.Want windows like message box API")]
        private static bool ValidateUniqueItemName(ParticipantElement participantElement, string equipName, Cluster cluster, ValidationResult validationResult, bool isDuplicateItemName, SupervisionProjectFacet facet)
        {
            var equipParams = cluster.EquipItemData.EquipKeyItemMap;
            // Moves this facet's records from its previous equipment name before any lookup under
            // equipName.
            UpdateEquipmentName(equipName, facet);
            if(equipParams.ContainsKey(equipName))
            {
                // This query is lazy over the same list that RemoveAll changes. Marking the
                // entries first and removing them after the loop avoids changing the list while it
                // is being enumerated, which would throw InvalidOperationException.
                IEnumerable<EquipItemParameters> itemParams = equipParams[equipName].Where(x => x.FacetKey == facet.Key);
                var removedParameters = new List<EquipItemParameters>();
                foreach (var param in itemParams)
                {
                    // A record is kept when some element of the facet has an identifier equal to
                    // its TagName, ignoring case; otherwise control reaches the block and the
                    // record is marked for removal. For example, records tagged "P1" and "P2" with
                    // only an element "p1" left: "P2" is removed.
                    if(facet.ParticipantElements.Any(element => element.Identifier.Equals(param.TagName, System.StringComparison.OrdinalIgnoreCase) && facet.Key == param.FacetKey)) continue;
                    {
                        removedParameters.Add(param);
                    }               
                }
                equipParams[equipName].RemoveAll(x =>  removedParameters.Contains(x));
            }
            else
            {
                // An unknown equipment name gets an empty list, so the key exists afterwards.
                equipParams.Add(equipName, new List<EquipItemParameters>());
            }
            isDuplicateItemName = ValidateItemName(validationResult, equipName, isDuplicateItemName, participantElement, facet);
            if(!isDuplicateItemName)
            {
                // Placing the updation of EquipItemDictionary at end of this method since valid ItemName has to be added in the collection.
                UpdateEquipParamList(equipName, participantElement, facet);
            }
            return isDuplicateItemName;
        }

        /// <summary>
        /// Runs only when the facet's stored EquipmentName is non-null and differs from the new
        /// name, and some records under that old name carry this facet's key. For example, old "A"
        /// holds [f1:x, f2:y], facet key f1, new name "B": "A" keeps [f2:y] and "B" gains [f1:x].
        /// </summary>
        private static void UpdateEquipmentName(string equipmentName, SupervisionProjectFacet facet)
        {
            IDictionary<string, List<EquipItemParameters>> equipItemMap = VjcProjectHelper.GetEquipItemDictionary(facet);
            List<EquipItemParameters> itemParams = null;
            string oldName = string.Empty;
            if(facet.EquipmentName != null && facet.EquipmentName != equipmentName)
            {
                if(equipItemMap.ContainsKey(facet.EquipmentName))
                {
                    var equipParams = equipItemMap[facet.EquipmentName];
                    var parameters = equipParams.Where(x => x.FacetKey == facet.Key);
                    if(parameters.Any())
                    {
                        // ToList copies the matches before RemoveAll empties them from the source
                        // list. The lazy query would yield nothing after that removal.
                        itemParams = parameters.ToList();
                        oldName = facet.EquipmentName;
                    }
                }               
            }           
            if(oldName.Length != 0 && itemParams != null)
            {
                var itemmap = equipItemMap[oldName];
                itemmap.RemoveAll(param => param.FacetKey == facet.Key);
                // Deletes the old key once no facet has records under it.
                if(!itemmap.Any())
                {
                    equipItemMap.Remove(oldName);
                }
                if(equipItemMap.ContainsKey(equipmentName))
                {
                    var equipParams = equipItemMap[equipmentName];
                    equipParams.AddRange(itemParams);
                }
                else
                {
                    equipItemMap.Add(equipmentName, itemParams);
                }
            }
        }

        /// <summary>
        /// Returns the incoming flag unchanged when the element has no ItemName parameter or its
        /// value is null or empty. In that case nothing is checked or added.
        /// </summary>
        private static bool ValidateItemName(ValidationResult validationResult, string equipName, bool isDuplicateItemName, ParticipantElement element, SupervisionProjectFacet facet)
        {
            var equipItemDictionary = VjcProjectHelper.GetEquipItemDictionary(facet);
            Parameter itemNameParameter = element.Parameters.FirstOrDefault(p => p.Identifier == "ItemName");
            if(itemNameParameter != null)
            {
                if(!string.IsNullOrEmpty(itemNameParameter.GetStringValue()))
                {
                    if(equipItemDictionary.ContainsKey(equipName))
                    {
                        List<EquipItemParameters> itemParams;
                        equipItemDictionary.TryGetValue(equipName, out itemParams);
                        // Skips the element's own record (same facet key and tag), so revalidating
                        // an element does not clash with itself. Names are compared ignoring case,
                        // so "Pump" and "PUMP" conflict.
                        var duplicateParameters = itemParams.Where(x => x.ItemName != null && !(x.FacetKey == facet.Key && x.TagName == element.Identifier) && x.ItemName.Equals(itemNameParameter.GetStringValue(), System.StringComparison.OrdinalIgnoreCase));
                        if(duplicateParameters.Any())
                        {
                            // Only the first conflicting record is named in the message.
                            var itemdef = duplicateParameters.FirstOrDefault(x => x.ItemName != null);
                            string errorMessage = string.Format(CultureInfo.InvariantCulture, "'{0}', FacetName: '{1}', ElementName: '{2}', Field: '{3}', Value: '{4}' is not unique. \n It is conflicting with ItemName field of FacetName: '{5}', ElementName: '{6}'.", facet.Parent.Identifier, element.Parent.Identifier, element.Identifier, "ItemName", itemNameParameter.GetStringValue(), itemdef.FacetName, itemdef.TagName);
                            validationResult.AddErrorMessage(errorMessage);
                            isDuplicateItemName = true;
                        }                   
                        else
                        {
                            var newItemParam = new EquipItemParameters
                                                   {
                                                       FacetKey = facet.Key,
                                                       ItemName =  itemNameParameter.GetStringValue(),
                                                       TagName = element.Identifier,
                                                       FacetName = element.Parent.Identifier
                                                   };
                            // This is an exact, case-sensitive match on facet key, item name and
                            // tag, so the same record is not appended twice.
                            if(!itemParams.Any(x => x.FacetKey == newItemParam.FacetKey && x.ItemName == newItemParam.ItemName && x.TagName == newItemParam.TagName))
                            {
                                itemParams.Add(newItemParam);
                            }
                        }
                    }   
                    else
                    {
                        EquipItemParameters itemParam = new EquipItemParameters
                                                            {
                                                                FacetKey = facet.Key,
                                                                ItemName =  itemNameParameter.GetStringValue(),
                                                                TagName = element.Identifier,
                                                                FacetName = element.Parent.Identifier
                                                            };
                        equipItemDictionary.Add(equipName, new List<EquipItemParameters>{itemParam});
                    }
                }               
            }
            return isDuplicateItemName;
        }

        /// <summary>
        /// Stores the element's current ItemName value, even when it is empty, for its facet and
        /// tag under equipName.
        /// </summary>
        private static void UpdateEquipParamList(string equipName, ParticipantElement element, SupervisionProjectFacet facet)
        {
            IDictionary<string, List<EquipItemParameters>> equipItemDictionary = VjcProjectHelper.GetEquipItemDictionary(facet);
            var equipParm = element.Parameters.FirstOrDefault(p => p.Identifier == "ItemName");
            if(equipParm != null)
            {
                var parameter = new EquipItemParameters
                                    {
                                        FacetKey = facet.Key,
                                        ItemName =  equipParm.GetStringValue(),
                                        TagName = element.Identifier,
                                        FacetName = element.Parent.Identifier
                                    };
                // The indexer throws KeyNotFoundException when equipName is not a key in this
                // dictionary.
                List<EquipItemParameters> equipmentParams = equipItemDictionary[equipName];
                // Replacing by facet key and tag keeps a single record per element. If tag T1
                // changes its ItemName from "A" to "B", the "A" record is removed and "B" is
                // added.
                var eqItemParameter = equipmentParams.FirstOrDefault(x => x.FacetKey == parameter.FacetKey && x.TagName == parameter.TagName);
                if(eqItemParameter != null)
                {
                    equipItemDictionary[equipName].Remove(eqItemParameter);
                }
                equipItemDictionary[equipName].Add(parameter);
            }
        }
    }
}
