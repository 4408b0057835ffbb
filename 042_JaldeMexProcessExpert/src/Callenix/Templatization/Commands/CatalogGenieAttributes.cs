namespace JaldeMex.ProcessExpert.Vjc.Templatization.Commands
{
    using Domain = JaldeMex.ProcessExpert.Vjc.Templatization.Domain;
    using System.Collections.Generic;
    using System.Xml.Linq;

    using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
    using JaldeMex.ProcessExpert.Templatization;
    using JaldeMex.ProcessExpert.Templatization.Commands;

    /// <summary>
    /// Provides catalog attributes of given a genie.
    /// </summary>
    [CommandBinding(typeof(Root), CommandTriggers.Provide, CommandInvokingEnvironments.Server, "Templatization")]
    public class CatalogGenieAttributes : CatalogHandlerAttributes
    {
        /// <summary>
        /// Handles this instance.
        /// </summary>
        /// <returns>
        /// Element's attributes.
        /// </returns>
        public override IEnumerable<XAttribute> Handle()
        {
            // Attributes are looked up for the template carried by the command. No caching or
            // filtering happens here.
            return Domain.GetCatalogAttributes(this.BaseTemplate);
        }
    }
}
