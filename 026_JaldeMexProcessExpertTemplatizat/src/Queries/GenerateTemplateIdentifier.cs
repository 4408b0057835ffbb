using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.FoundationUtils;
using JaldeMex.ProcessExpert.Templatization.Queries;
using System.Linq;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Templatization.Queries
{
    /// <summary>
    /// Generates a template identifier that does not clash with existing template identifiers.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Queries")]
    public class GenerateTemplateIdentifier : Query<string>
    {
        [DataMember]
        public string Identifier { get; set; }

        /// <summary>
        /// If Copy "Same Version" is selected then do not rename/change the name of copied template
        /// </summary>
        [DataMember]
        public bool keepEtymon { get; set; }

        /// <summary>
        /// If the identifier generated has to fulfill the requirement of Graphic Template Wizard.
        /// </summary>
        [DataMember]
        public bool IsDefaultTemplateIdentifierForGTWizard { get; set; }


        public override string Handle()
        {
            // Existing identifiers are read from templates visible to the current data provider.
            var ExistingTemplateIdentifiers = Helper.Identifiers(SvcExecutionContext.Current.DataProvider.All<BaseTemplate>());
            if (IsDefaultTemplateIdentifierForGTWizard)
            {
                //Because the Wizard works in a client model.
                ExistingTemplateIdentifiers.AddRange(Domain.GetWizardIdentifiersForOtherSessions());
                return Helper.GenerateIdentifier(ExistingTemplateIdentifiers, Identifier, keepEtymon);
            }
            else
            {
                return Helper.GenerateIdentifier(ExistingTemplateIdentifiers, Identifier, keepEtymon);
            }
        }
    }
}
