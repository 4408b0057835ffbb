/*
 * Turns one participant element into pending record changes inside the shared VjcBulkUpdate, on
 * the update table named after the element's class. When the element is enabled, regeneration
 * writes its generated fields plus a CLUSTER column taken from the facet container's parent. When
 * it is disabled, regeneration queues a delete of its key instead. Out-of-date handling
 * regenerates unconditionally when the UI message was not modified; when it was, it regenerates
 * only if some parameter's stored value differs from the facet's generated value. Deletion queues
 * a delete by key and removes the item name.
 */
using System.Globalization;
using System.Linq;
using JaldeMex.ProcessExpert.Project;
using JaldeMex.ProcessExpert.Project.Helper;
using JaldeMex.ProcessExpert.Solver;
using JaldeMex.ProcessExpert.Vjc.Project.Helpers;
using JaldeMex.ProcessExpert.Vjc.Project.Source.Helpers;

namespace JaldeMex.ProcessExpert.Vjc.Project.Generators
{
    public class ClientEventGenerator : ParticipantElementGenerator
    {
        private ValidationResult validationResult;

        public ClientEventGenerator(SupervisionProjectFacet facet, ParticipantElement element, VjcBulkUpdate updates, ValidationResult validationResult) :
            base(facet, element, updates, validationResult)
        {
            Facet = facet;
            Element = element;
            this.validationResult = validationResult;
        }

        public ClientEventGenerator(SupervisionProjectFacet facet, ElementData element, VjcBulkUpdate updates, ValidationResult validationResult)
            : base(facet, element, updates, validationResult)
        {
            Facet = facet;
            ElementData = element;
            this.validationResult = validationResult;
        }

        public override GenerateResult HandleNonGenerated()
        {
            return GenerateParticipantElement();
        }

        public override GenerateResult HandleOutOfDate()
        {
            // Stays at the enum's default when the modified-message branch finds no changed
            // parameter, so in that case nothing is regenerated and the default is returned.
            var result = default(GenerateResult);
            if (!UiMessageModified)
            {
                result = HandleNonGenerated();
            }
            // Send to generate dbf only if the values were modified
            else if (Element.Parameters.Select(parameter => new { parameter, oldValue = Element.GetParameterValue(parameter.Identifier) })
                                       .Select(a => new { a, newValue = Facet.GetGeneratedValue(a.parameter) })
                                       .Where(a => a.a.oldValue != a.newValue)
                                       .Select(a => a.newValue)
                                       .Any())
            {
                var generateResult = HandleNonGenerated();
                if (generateResult != 0)
                {
                    result = generateResult;
                }
            }
            return result;
        }

        public override GenerateResult HandleDeleted()
        {
            // In DeletedPendingChange the ElementData given to the second constructor is used; in
            // any other state the element is read back from project data.
            var element = Facet.AssignmentState == AssignmentState.DeletedPendingChange
                              ? ElementData
                              : GetElementFromProjectData();

            var table = Updates.GetUpdateTable(VjcObjectModelHelper.GetUpdateTableName(element.ClassName));

            // Keys are written as culture-invariant text so the record key does not depend on the
            // machine's locale settings.
            table.DeleteRecords.Add(element.Key.ToString(CultureInfo.InvariantCulture));
            // Marks this key with false in the facets information; RemoveDeletedElement below does
            // the same delete but skips this call.
            Updates.UpdateFacetsInformation(element.Key, false);
            DataProjectFacetHelper.DeleteItemName(Facet, Updates, element);
            return GenerateResult.Success;
        }

        private GenerateResult GenerateParticipantElement()
        {
            // The CLUSTER value written with the record is the identifier of the parent of the
            // facet's container.
            var vjcUnit = (Facet.Parent as VjcRecordContainer).Parent.Identifier;
            Facet.RefreshTemplate(Updates);
            var table = Updates.GetUpdateTable(VjcObjectModelHelper.GetUpdateTableName(Element.ClassName));

            // Without a matching update table nothing is queued and the element fails validation.
            if (table == null)
            {
                return GenerateResult.ValidationError;
            }

            var entityData = GetElementFromProjectData();
            // Records in this table are matched on the SOCOID column, and the key read from
            // project data identifies this element's record for both the update and the delete
            // branch.
            table.TableKey = "SOCOID";
            var key = entityData.Key;

            //Selecting only enabled DATA
            if (Element.IsEnabled && !DataProjectFacetHelper.IsElementDisabled(Element))
            {
                var fields = DataProjectFacetHelper.GenerateFields(
                    Element,
                    key.ToString(CultureInfo.InvariantCulture));

                DataProjectFacetHelper.FixDurationFields(fields, table.TableName);
                fields.Add("CLUSTER", vjcUnit);
                table.UpdateRecords.Add(fields);
            }
            else
            {
                //Update the name file dbf in the project with the disamble element
                table.DeleteRecords.Add(key.ToString(CultureInfo.InvariantCulture));
            }
            return GenerateResult.Success;
        }

        public override void RemoveDeletedElement()
        {
            // Always uses the ElementData from the constructor, whatever the facet's assignment
            // state.
            var table = Updates.GetUpdateTable(VjcObjectModelHelper.GetUpdateTableName(ElementData.ClassName));

            table.DeleteRecords.Add(ElementData.Key.ToString(CultureInfo.InvariantCulture));
            DataProjectFacetHelper.DeleteItemName(Facet, Updates, ElementData);
        }
    }
}
