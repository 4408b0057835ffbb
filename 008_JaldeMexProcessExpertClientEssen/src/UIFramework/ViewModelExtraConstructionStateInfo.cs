using JaldeMex.ProcessExpert.ClientEssentials.Services;
using JaldeMex.ProcessExpert.FoundationEssentials;

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    /// <summary>
    /// Defines a extra construction data for a IViewModel
    /// </summary>
    public class ViewModelExtraConstructionStateInfo:IExtraConstructionStateInfo
    {
        /// <summary>
        /// The view model that owns the object being constructed.
        /// </summary>
        public IViewModel Owner { get; set; }
    }

}
