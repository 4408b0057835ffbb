/*
 * Extension contract through which a plug-in reports whether it can supply an
 * ExternalReferenceCreator for a given ExternalReferencesSystemViewModel and sender, and then
 * returns that creator.
 */
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Extensions;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.ExternalReferences;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea
{
    public interface IExternalReferenceCreatorProvider : IClientExtension
    {
        bool CanProvideViewModelCreator(object sender, ExternalReferencesSystemViewModel context);

        ExternalReferenceCreator GetViewModelCreatorInfo(object sender, ExternalReferencesSystemViewModel context);
    }
}
