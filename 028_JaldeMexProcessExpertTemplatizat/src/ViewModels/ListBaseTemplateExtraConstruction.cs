/*
 * Extra construction state carrying the Reference that owns a template list view-model.
 */
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.Templatization;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    public class ListBaseTemplateExtraConstruction: IExtraConstructionStateInfo
    {
        public Reference Owner { get; set; }
    }
}
