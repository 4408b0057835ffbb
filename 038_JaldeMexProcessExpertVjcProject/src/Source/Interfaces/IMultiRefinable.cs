/*
 * Extends IRefinable with save and stop steps that each take a PageEditSession. SaveRefinement's
 * isForceSave defaults to false, and StopRefinement is told whether this is the last page.
 */
namespace JaldeMex.ProcessExpert.Vjc.Project.Source.Interfaces
{
    using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
    using JaldeMex.ProcessExpert.Vjc.Project.Helpers;
    using JaldeMex.ProcessExpert.Project.Interfaces;

    /// <summary>
    /// IMultiRefinable interface
    /// </summary>
    public interface IMultiRefinable : IRefinable
    {
        Result SaveRefinement(PageEditSession pageEditSession, bool isSaveWarningRequired, bool isForceSave = false);

        Result StopRefinement(PageEditSession pageEditSession, bool islastPage);
    }
}
