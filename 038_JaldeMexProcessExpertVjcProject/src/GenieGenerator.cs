using System.Collections.Generic;

using System.Linq;
using JaldeMex.ProcessExpert.FoundationUtils;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Project;
using JaldeMex.ProcessExpert.Project.Helper;
using JaldeMex.ProcessExpert.Vjc.Connector.VmCommands;
using JaldeMex.ProcessExpert.Vjc.Project.Helpers;


namespace JaldeMex.ProcessExpert.Vjc.Project
{
    /// <summary>
    /// This class is used to generate Genie facet.
    /// This class decides whether the Genie facet is new, modified , non high level, deleted or no change.
    /// </summary>
    public class GenieGenerator : ParticipantGenerator
    {
        /// <summary>
        /// The Genie project facet
        /// </summary>
        private GenieProjectFacet genieProjectFacet;

        /// <summary>
        /// The equipment data
        /// </summary>
        private IDictionary<long, EquipmentHierarchyData> equipmentData;

        /// <summary>
        /// The facet generators
        /// </summary>
        private List<ParticipantGenerator> elementGenerators;

        /// <summary>
        /// The updates
        /// </summary>
        private VjcBulkUpdate updates;


        /// <summary>
        /// The validation result
        /// </summary>
        private JaldeMex.ProcessExpert.Project.ValidationResult validationResult;

        /// <summary>
        /// Initializes a new instance of the <see cref="GenieGenerator"/> class.
        /// </summary>
        /// <param name="facet">The facet.</param>
        /// <param name="updates">The updates.</param>
        /// <param name="validationResult">The validation result.</param>
        /// <param name="equipmentData">The equipment data.</param>
        public GenieGenerator(GenieProjectFacet facet, VjcBulkUpdate updates, ValidationResult validationResult, IDictionary<long, EquipmentHierarchyData> equipmentData)
            : base(updates)
        {
            Facet = facet;
            genieProjectFacet = facet;
            this.equipmentData = equipmentData;
            this.validationResult = validationResult;
            elementGenerators = new List<ParticipantGenerator>();
            this.updates = updates;
        }

        /// <summary>
        /// Handles the deleted needs of this participant.
        /// </summary>
        /// <returns>
        /// The result of the handling.
        /// </returns>
        public override GenerateResult HandleDeleted()
        {
            PageUpdateInfo pageUpdateInfo;
            // Deletions are queued per page, keyed by the identifier of the facet's parent; an
            // existing entry for that page is appended to instead of replaced.
            string pageName = Facet.Parent.Identifier;
            if (Updates.PagesUpdateInfo.PageUpdateObjects.TryGetValue(pageName, out pageUpdateInfo))
            {
                if (pageUpdateInfo.DeleteObjects != null)
                {
                    pageUpdateInfo.DeleteObjects.AddRange(genieProjectFacet.AnimationObjects);
                }
                else
                {
                    // The animation objects are copied into a new list so later additions to this
                    // page entry do not alter the facet's own collection.
                    pageUpdateInfo.DeleteObjects = genieProjectFacet.AnimationObjects.ToList();
                }
            }
            else
            {
                Updates.PagesUpdateInfo.PageUpdateObjects.Add(pageName,
                    new PageUpdateInfo() { PageName = pageName, DeleteObjects = genieProjectFacet.AnimationObjects.ToList() });
            }

            return GenerateResult.Success;
        }

        /// <summary>
        /// Handles the non generated needs of this participant.
        /// </summary>
        /// <returns>
        /// The result of the handling.
        /// </returns>
        public override GenerateResult HandleNonGenerated()
        {
            return HandleOutOfDate();
        }

        /// <summary>
        /// Handles the out of date needs of this participant.
        /// </summary>
        /// <returns>
        /// The result of the handling.
        /// </returns>
        public override GenerateResult HandleOutOfDate()
        {
            // The template is refreshed first; its result decides at the end whether the stored
            // template version is updated.
            bool isTemplateRefreshed = Facet.RefreshTemplate(null);
            var includeContentValue = PageEditSession.GetGenieInclude(Facet.InstanceFacet);
            // A genie include is queued only when it is not already among the current includes or
            // the new content, so each include is added once per update.
            if (includeContentValue != null && Updates.PagesUpdateInfo.CurrentIncludes.All(
                    currentInclude => currentInclude != includeContentValue)
                && Updates.PagesUpdateInfo.NewContent.All(nc => nc != includeContentValue))
            {
                Updates.PagesUpdateInfo.NewContent.Add(includeContentValue);
            }

            // Outside the default cluster the genie parameter is written as a declaration.
            bool isDeclaration = !DataProvider.IsDefaultCluster;
            string instanceIdentifier = VjcProjectHelper.UpdateGenieParameter
                (Facet, Updates, false, isDeclaration, true, false, DataProvider.EquipmentName);
            genieProjectFacet.GeneratedInstanceIdentifier = instanceIdentifier;
            if (isTemplateRefreshed)
            {
                Facet.TemplateVersion = Facet.InstanceFacet.Template.Version.ToString();
            }

            return GenerateResult.Success;
        }

        /// <summary>
        /// Determines whether this  participant is deleted.
        /// </summary>
        /// <returns>
        /// Yes if the participant is to be deleted.
        /// </returns>
        protected override bool IsDeleted()
        {
            return Facet.AssignmentState == AssignmentState.RootDelete;
        }

        /// <summary>
        /// Handles the states of this participant.
        /// </summary>
        /// <returns>
        /// The result of the handling.
        /// </returns>
        protected override GenerateResult HandleState()
        {
            return HandleOutOfDate();
        }
    }
}
