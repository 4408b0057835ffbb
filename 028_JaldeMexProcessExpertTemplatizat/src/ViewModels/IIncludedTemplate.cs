using JaldeMex.ProcessExpert.Templatization;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    /// <summary>
    /// A graph element that shows an included template: its graphic design is the included
    /// template's, not its own model's.
    /// </summary>
    public interface IIncludedTemplate
    {
        BaseTemplate GetTargetBaseTemplate();
    }
}
