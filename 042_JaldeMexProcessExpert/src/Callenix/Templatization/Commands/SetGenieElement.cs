/*
 * Saves a genie's element and reports which objects that change adds, modifies or removes. Handle
 * first lets Domain create or reuse the element, fill its parameters and store it in the include
 * content, then reads entity states from the current data context. Constituents and bindings are
 * grouped into a summary list and an obsolete list for the ExpectedObjectsResult, and only then is
 * the existing genie updated with the new name.
 */
namespace JaldeMex.ProcessExpert.Vjc.Templatization.Commands
{
    using Domain = JaldeMex.ProcessExpert.Vjc.Templatization.Domain;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.Serialization;

    using JaldeMex.ProcessExpert.Data;
    using JaldeMex.ProcessExpert.FoundationEssentials.Services;
    using JaldeMex.ProcessExpert.Repository;
    using JaldeMex.ProcessExpert.Templatization;
    using JaldeMex.ProcessExpert.Templatization.Commands;
    using JaldeMex.ProcessExpert.Templatization.Commands.Generic;

    /// <summary>
    /// Command that saves genie element representation in xml file.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Vjc.Templatization.Commands")]
    public class SetGenieElement : Command<ExpectedObjectsResult>
    {
        /// <summary>
        /// Gets or sets the include project content.
        /// </summary>
        /// <value>
        /// The include project.
        /// </value>
        [DataMember]
        public Content Content { get; set; }

        /// <summary>
        /// Gets or sets the library.
        /// </summary>
        /// <value>
        /// The library.
        /// </value>
        [DataMember]
        public string Library { get; set; }

        /// <summary>
        /// Gets or sets the genie.
        /// </summary>
        /// <value>
        /// The genie.
        /// </value>
        [DataMember]
        public string Genie { get; set; }

        /// <summary>
        /// Gets or sets the equipment parameter.
        /// </summary>
        /// <value>
        /// The equipment parameter.
        /// </value>
        [DataMember]
        public string EquipmentParameter { get; set; }

        /// <summary>
        /// Gets or sets the cluster parameter.
        /// </summary>
        /// <value>
        /// The cluster parameter.
        /// </value>
        [DataMember]
        public string ClusterParameter { get; set; }

        /// <summary>
        /// Handles this instance.
        /// </summary>
        /// <returns>
        /// The expected and obsolete objects.
        /// </returns>
        public override ExpectedObjectsResult Handle()
        {
            var genie = (Genie)this.Aggregate;
            var element = genie == null ? null : genie.GenieElement;
            // The element's name is captured before any change so UpdateExistingGenie can compare
            // it with the new name.
            var genieOldName = element == null ? null : element.Genie;
            var elementParameterNames = new List<string>();
            var genieElementParameters = new List<GenieParameter>();

            // Element is passed by ref and may be replaced; the returned flag tells the later
            // steps whether a new element was made.
            var isToCreateNewElement = Domain.CreateNewGenieElement(genie, this.EquipmentParameter, this.ClusterParameter, ref element);
            // Parameters are only set when an element exists after creation, so a null genie with
            // no element skips this step.
            if (element != null)
            {
                Domain.SetGenieElementParameters(genie, element, elementParameterNames, genieElementParameters, this.EquipmentParameter, this.ClusterParameter);
            }

            Domain.SetGenieElement(genie, this.Content, this.Library, this.Genie, elementParameterNames, isToCreateNewElement);

            var context = SvcExecutionContext.Current.DataProvider as Context;

            if (context == null)
            {
                // The genie element has already been saved by this point; only the result and
                // UpdateExistingGenie are skipped.
                return null;
            }

            var defaultConstituents = context.Holder.All<Constituent>().ToList();

            // Deferred query, but AddRange copies it below, before UpdateExistingGenie runs.
            var addedConstituents = defaultConstituents.Where(e => e.EntityState == EntityState.New);

            var obsoleteConstituents = context.Holder.All<Constituent>().Where(e => e.EntityState == EntityState.Modified).ToList();

            var deletedConstituents = context.Holder.All<Constituent>().Where(e => e.EntityState == EntityState.Deleted).ToList();

            var bindingsToRemove = context.Holder.All<Binding>().Where(e => e.EntityState == EntityState.Deleted).ToList();

            var expectedBindings = new List<Binding>();

            // For each modified constituent, its bindable members are collected and every binding
            // of the aggregate template that matches one of them is taken. The Contains check runs
            // lazily as the loop adds items, so a binding matching several members or constituents
            // is added once.
            foreach (var binding in obsoleteConstituents.Select(obsoleteElement => ((Block)obsoleteElement).Collect<IBindable>())
                .Select(bindables => (bindables.SelectMany(member => ((BaseTemplate)this.Aggregate).Bindings.Where(b => b.Match(member)))))
                .SelectMany(bindings => bindings.Where(binding => !expectedBindings.Contains(binding))))
            {
                expectedBindings.Add(binding);
            }

            // The summary holds new and modified constituents plus the bindings they touch.
            var obsoleteConstituentsSummary = new List<object>();
            obsoleteConstituentsSummary.AddRange(addedConstituents);
            obsoleteConstituentsSummary.AddRange(obsoleteConstituents);
            obsoleteConstituentsSummary.AddRange(expectedBindings);

            // The obsolete list holds deleted and modified constituents plus the same bindings;
            // modified constituents and those bindings appear in both lists.
            var obsoleteObjects = new List<object>();
            obsoleteObjects.AddRange(deletedConstituents);
            obsoleteObjects.AddRange(obsoleteConstituents);
            obsoleteObjects.AddRange(expectedBindings);

            // Deleted bindings are appended only if not already listed, so none is reported twice.
            foreach (var binding in bindingsToRemove.Where(binding => !obsoleteObjects.Contains(binding)))
            {
                obsoleteObjects.Add(binding);
            }

            // The result is built from copied lists before the genie update, so changes made by
            // UpdateExistingGenie don't show in it.
            var result = new ExpectedObjectsResult(obsoleteConstituentsSummary, obsoleteObjects);

            Domain.UpdateExistingGenie(genie, genieOldName, isToCreateNewElement, this.Genie);

            return result;
        }
    }
}
