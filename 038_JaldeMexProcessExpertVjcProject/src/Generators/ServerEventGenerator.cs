namespace JaldeMex.ProcessExpert.Vjc.Project.Generators
{
    using System.Collections.Generic;
    using System.Linq;
    using JaldeMex.ProcessExpert.Project;
    using JaldeMex.ProcessExpert.Project.Helper;
    using JaldeMex.ProcessExpert.Solver;
    using JaldeMex.ProcessExpert.Vjc.Project.Helpers;
    using JaldeMex.ProcessExpert.Vjc.Project.Source.Helpers;

    /// <summary>
    /// Class which defines the strategies to generate the ServerEvent element into the VJC DBF files
    /// </summary>
    public class ServerEventGenerator : ParticipantElementGenerator
    {
        #region Member Variables

        /// <summary>
        /// Validation result from facet's validate method
        /// </summary>
        private ValidationResult validationResult;

        #endregion Member Variables

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the ServerEventGenerator class.
        /// This is the constructor for the current model.
        /// </summary>
        /// <param name="facet">Supervision Facet</param>
        /// <param name="element">Participant element</param>
        /// <param name="updates">Key/value pair containing the table and records.</param>
        /// <param name="validationResult">Validation result</param>
        public ServerEventGenerator(SupervisionProjectFacet facet, ParticipantElement element, VjcBulkUpdate updates, ValidationResult validationResult)
            : base(facet, element, updates, validationResult)
        {
            // Repeats the base constructor assignments; the base also stores the same values in
            // its own private validationResult field.
            Facet = facet;
            Element = element;
            this.validationResult = validationResult;
        }

        /// <summary>
        /// Initializes a new instance of the ServerEventGenerator class.
        /// This is the constructor for old model.
        /// </summary>
        /// <param name="facet">Supervision Facet</param>
        /// <param name="element">Participant element</param>
        /// <param name="updates">Key/value pair containing the table and records.</param>
        /// <param name="validationResult">Validation result</param>
        public ServerEventGenerator(SupervisionProjectFacet facet, ElementData element, VjcBulkUpdate updates, ValidationResult validationResult)
            : base(facet, element, updates, validationResult)
        {
            Facet = facet;
            ElementData = element;
            this.validationResult = validationResult;
        }

        #endregion Constructors

        #region Public Methods

        /// <summary>
        /// Creates records and add to dbf when facet is in non generated state
        /// </summary>
        /// <returns> Returns the GenerateResult</returns>
        public override GenerateResult HandleNonGenerated()
        {
            // Calls this class's own private GenerateParticipantElement, so the base method of
            // that name is not used; HandleOutOfDate in both classes reaches this one through the
            // virtual call.
            return this.GenerateParticipantElement();
        }

        /// <summary>
        /// Refresh records in the dbf as per the new values from Element Sheet
        /// </summary>
        /// <returns>Returns the GenerateResult </returns>
        public override GenerateResult HandleOutOfDate()
        {
            var result = GenerateResult.Success;

            if (!this.UiMessageModified)
            {
                // Regenerates always when the UI message was not modified; otherwise only when a
                // parameter value differs from its generated value.
                result = this.HandleNonGenerated();
            }
            else if (this.Element.Parameters.Select(parameter => new KeyValuePair<Parameter, string>(parameter, this.Element.GetParameterValue(parameter.Identifier))).Select(pair => new KeyValuePair<KeyValuePair<Parameter, string>, string>(pair, this.Facet.GetGeneratedValue(pair.Key))).Where(a => a.Key.Value != a.Value).Select(a => a.Value).Any())
            {
                var temp = this.HandleNonGenerated();
                if (temp != GenerateResult.Success)
                {
                    result = temp;
                }
            }

            return result;
        }

        /// <summary>
        /// Adds the participant element's data that are deleted into the deletedRecords list of the dbf
        /// </summary>
        /// <returns>Returns the GenerateResult</returns>
        public override GenerateResult HandleDeleted()
        {
            var elementData = this.Facet.AssignmentState == AssignmentState.DeletedInObjectModel ? this.ElementData : this.GetElementFromProjectData();

            var table = this.Updates.GetUpdateTable(elementData.ClassName.GetUpdateTableName());
            table.DeleteRecords.Add(elementData.Key.ToString(System.Globalization.CultureInfo.InvariantCulture));
            this.Updates.UpdateFacetsInformation(elementData.Key, false);
            DataProjectFacetHelper.DeleteItemName(this.Facet, this.Updates, elementData);

            return GenerateResult.Success;
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Records are geneated for the participant element and then updated in dbf files
        /// </summary>
        /// <returns>GenerateResult</returns>
        private GenerateResult GenerateParticipantElement()
        {
            // Server events sit under a VjcRecordContainer rather than a TagContainer; the cast
            // result is used without a null check.
            VjcRecordContainer recordContainer = this.Facet.Parent as VjcRecordContainer;
            string clusterName = recordContainer.Parent.Identifier;
            
            // The template is refreshed before the update table is looked up, so the table is read
            // after the refresh.
            this.Facet.RefreshTemplate(this.Updates);
            var table = this.Updates.GetUpdateTable(this.Element.ClassName.GetUpdateTableName());
            if (table == null)
            {
                return GenerateResult.ConfigurationError;
            }

            var element = this.GetElementFromProjectData();

            table.TableKey = "SOCOID";
            var oid = element.Key;
            // Unlike the base generator, disabling here only queues the delete, with no equipment
            // item or facet information cleanup.
            if (!this.Element.IsEnabled || DataProjectFacetHelper.IsElementDisabled(this.Element))
            {
                // delete element
                table.DeleteRecords.Add(oid.ToString(System.Globalization.CultureInfo.InvariantCulture));
            }
            else
            {
                Dictionary<string, string> record = null;
                record = DataProjectFacetHelper.GenerateFields(this.Element, oid.ToString(System.Globalization.CultureInfo.InvariantCulture));

                // Fix Duration field for Alarm Tag to integer format
                DataProjectFacetHelper.FixDurationFields(record, table.TableName);
                // Only CLUSTER is added; server event records get no EQUIP, UNIT or address
                // handling.
                record.Add("CLUSTER", clusterName);

                table.UpdateRecords.Add(record);
            }

            return GenerateResult.Success;
        }

        #endregion Private Methods

        #region Public Methods

        /// <summary>
        /// Adds the participant element's data that are deleted into the deletedRecords list of the dbf
        /// </summary>
        public override void RemoveDeletedElement()
        {
            var table = this.Updates.GetUpdateTable(this.ElementData.ClassName.GetUpdateTableName());
            table.DeleteRecords.Add(this.ElementData.Key.ToString(System.Globalization.CultureInfo.InvariantCulture));
            DataProjectFacetHelper.DeleteItemName(this.Facet, this.Updates, this.ElementData);
        }

        #endregion Public Methods
    }
}
