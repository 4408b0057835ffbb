namespace JaldeMex.ProcessExpert.Vjc.Templatization.Commands
{
    using System.Collections.Generic;

    using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
    using JaldeMex.ProcessExpert.Templatization;
    using JaldeMex.ProcessExpert.Templatization.Commands.Generic;
    using JaldeMex.ProcessExpert.Branding;

    /// <summary>
    /// Command that retrieve all visible template type names. This command knows implicitely what are the visible candidates.
    /// </summary>
    [CommandBinding(typeof(Group), CommandTriggers.Provide, CommandInvokingEnvironments.Client, "Templatization")]
    public class VjcTemplateProvider : BaseTemplateTypesProvider
    {
        /// <summary>
        /// Gets the template types.
        /// </summary>
        protected override List<string> GetTypes()
        {
            // The string comparison runs against the enum name, so only the Ecoreal variant
            // exposes supervision template types.
            if (BrandingResourceMapper.RegisteredProduct.Equals(ProductVariant.Ecoreal.ToString()))
            {
                // These four types, by full name, are the visible candidates for that variant.
                return new List<string>
                {
                        typeof(ClientEvent).FullName,
                        typeof(ServerEvent).FullName,
                        typeof(Data).FullName,
                        typeof(Genie).FullName
                };
            }

            // For every other product, an empty list hides all of these template types instead of
            // returning null.
            return new List<string>();
        }
    }
}
