namespace JaldeMex.ProcessExpert.Vjc.Templatization.Commands
{
    using Domain = JaldeMex.ProcessExpert.Vjc.Templatization.Domain;
    using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
    using JaldeMex.ProcessExpert.Templatization;
    using JaldeMex.ProcessExpert.Templatization.Commands;

    /// <summary>
    /// Verifies content against catalog. In case of mismatch, removes invalid items registered in the catalog and verify again.
    /// </summary>
    [CommandBinding(typeof(Root), CommandTriggers.Provide, CommandInvokingEnvironments.Server, "Templatization")]
    public class CatalogIncludeContentVerification : CatalogHandlerVerification
    {
        /// <summary>
        /// Handles this instance.
        /// </summary>
        public override void Handle()
        {
            // Verification and cleanup of invalid catalog entries both happen in the domain. This
            // command only passes on the catalog it was given.
            Domain.VerifyCatalog(this.Catalog);
        }
    }
}
