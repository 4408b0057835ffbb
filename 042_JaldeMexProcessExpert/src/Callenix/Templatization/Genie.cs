using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

using JaldeMex.ProcessExpert.Data.Attribute;
using JaldeMex.ProcessExpert.Templatization;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Vjc.Templatization
{
    /// <summary>
    /// Equipment facet that wraps one graphic symbol (genie) element and manages the visibility of
    /// its parameters.
    /// </summary>
    [JaldeMex.ProcessExpert.Data.Attribute.Persistible(Global = true)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace = "JaldeMex.ProcessExpert.Vjc.Templatization")]
    public class Genie : VjcFacet
    {
        #region properties

        /// <summary>
        /// Type has a getter only and always returns Equipment.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public override TemplateType Type
        {
            get { return TemplateType.Equipment; }
        }

        /// <summary>
        /// Returns the first GenieElement among the elements, or null when there is none.
        /// </summary>
        public GenieElement GenieElement
        {
            get
            {
                return this.Elements.OfType<GenieElement>().FirstOrDefault();
            }
        }

        #endregion properties

        /// <summary>
        /// Reuses the existing genie element or creates one. It then hides members marked as
        /// equipment or cluster, unhides the listed unmarked ones, sets the catalog, library and
        /// genie, and rebuilds the variables. Bindings on every hidden member are deleted.
        /// </summary>
        [SuppressMessage("PESRules.PESStyleRules", "SE4000:MaxMethodParameters", Justification = "Reviewed. Suppression is OK here.Want windows like message box API")]
        public GenieElement UpdateConstituent(string catalog, string library, string genie, List<string> identifiers, List<string> unMarkedGenieParameters, bool isnewGenieElement)
        {
            // Get existing genie element
            GenieElement genieElement = this.GenieElement ?? this.CreateConstituent<GenieElement>(this.GetType().Name, null, true);

            // Get all genie parameter which is of Equipment or Cluster type
            List<Member> membersToHide = new List<Member>();
            // Stays empty when there are no parameters, so the hide step below matches nothing.
            IEnumerable<GenieParameter> eqpOrClsGeniads = new List<GenieParameter>();
            if (genieElement.GenieParameters != null)
            {
                // The query is deferred, so it is evaluated again on each Any call in the loop.
                eqpOrClsGeniads = genieElement.GenieParameters.Where(p => p.IsMarkedAsCluster || p.IsMarkedAsEquipment);

                // Set Variable names for Genie parameters when user clicks on New from library on Genie template and
                // saves in template definition.
                if (isnewGenieElement && eqpOrClsGeniads.Any())
                {
                    // Only a newly created element with marked parameters gets its variables named
                    // here. They are set again below in every case.
                    genieElement.SetVariables(identifiers);
                }
            }

            // Hide all eqpOrClsGeniads
            foreach (Member member in genieElement.Members)
            {
                // A member is hidden when a marked parameter shares its identifier.
                if (eqpOrClsGeniads.Any(p => p.ParameterIdentifier == member.Identifier))
                {
                    member.IsHidden = true;
                    membersToHide.Add(member);
                }

                // This runs after hiding, so an unmarked identifier wins and leaves the member
                // visible. The member stays in membersToHide, though, so its bindings are still
                // deleted. unMarkedGenieParameters must not be null.
                if (unMarkedGenieParameters.Any(p => p == member.Identifier))
                {
                    member.IsHidden = false;
                }
            }

            // Set GenieLibraryGUID and genie name
            genieElement.Catalog = catalog;
            // Each setter rewrites only its own segment of the catalog/library/genie Type string.
            genieElement.Library = library;
            genieElement.Genie = genie;

            // Create all variables for existing genie
            IEnumerable<Member> newMembersToHide = genieElement.SetVariables(identifiers);
            // Members that SetVariables reports are also collected, so their bindings get deleted
            // too.
            membersToHide.AddRange(newMembersToHide);

            // Delete bindings for non-visible member
            DeleteBindings(membersToHide.OfType<IBindable>());
            return genieElement;
        }

        /// <summary>
        /// Updates the replacedarameters.
        /// </summary>
        public void UpdateReplacedConstituent()
        {
            // Re-hides the marked parameters after a genie has been replaced, without changing the
            // symbol. It needs GenieElement to be present and its GenieParameters to be non-null.
            List<Member> membersToHide = new List<Member>();
            IEnumerable<GenieParameter> eqpOrClsGeniads = this.GenieElement.GenieParameters.Where(p => p.IsMarkedAsCluster || p.IsMarkedAsEquipment);

            // Hide all eqpOrClsGeniads
            foreach (Member member in this.GenieElement.Members)
            {
                if (eqpOrClsGeniads.Any(p => p.ParameterIdentifier == member.Identifier))
                {
                    member.IsHidden = true;
                    membersToHide.Add(member);
                }
            }

            // Delete bindings for non-visible member
            DeleteBindings(membersToHide.OfType<IBindable>());
        }

        /// <summary>
        /// Gets all supported template types.
        /// </summary>
        /// <returns>A list of full names of all supported templates</returns>
        public override List<string> GetSupportedTypes()
        {
            // Starts from the base list. A genie template adds only equipment, parameter and
            // message group blocks.
            List<string> supportedTypes = base.GetSupportedTypes();
            supportedTypes.Add(typeof(Equipment).FullName);
            supportedTypes.Add(typeof(EquipmentParameter).FullName);
            supportedTypes.Add(typeof(EquipmentGroupofMessages).FullName);

            return supportedTypes;
        }

        /// <summary>
        /// Gets all supported types with limit.
        /// </summary>
        /// <returns>list of templates and their max count</returns>
        public override List<JaldeMex.ProcessExpert.Templatization.ObjectLimit> GetSupportedTypesLimit()
        {
            // At most one Equipment child is allowed.
            return new List<JaldeMex.ProcessExpert.Templatization.ObjectLimit> { new JaldeMex.ProcessExpert.Templatization.ObjectLimit { Template = typeof(Equipment).FullName, Count = 1 } };
        }
    }
}
