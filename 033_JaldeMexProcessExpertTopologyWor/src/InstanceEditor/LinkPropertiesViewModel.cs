/*
 * Properties view model for links: a PropertiesViewModel built with its boolean option set to
 * true.
 */
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;

namespace JaldeMex.ProcessExpert.TopologyWorkArea.InstanceEditor
{
    public class LinkPropertiesViewModel : PropertiesViewModel 
    {
        public LinkPropertiesViewModel(IViewModel viewModel)
            : base(viewModel, true)
        {
        }
    }
}
