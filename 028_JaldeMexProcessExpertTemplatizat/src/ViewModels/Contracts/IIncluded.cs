using JaldeMex.ProcessExpert.Templatization;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    /// <summary>
    /// A view model of an element that includes another base template (an include, an included or
    /// exposed port, a nested element); the open commands open that template.
    /// </summary>
    public interface IIncluded
    {
        BaseTemplate GetTargetBaseTemplate();
    }
}
