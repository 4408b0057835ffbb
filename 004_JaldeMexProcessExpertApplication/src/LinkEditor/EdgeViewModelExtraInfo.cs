using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;

namespace JaldeMex.ProcessExpert.ApplicationWorkArea.LinkEditor
{
    /// <summary>
    /// Extra information field for creating construction states for group diagram.  
    /// </summary>
    public class EdgeViewModelExtraInfo : IExtraConstructionStateInfo
    {
        /// <summary>
        /// The frame view model.
        /// </summary>
        public FrameViewModel FrameViewModel { get; set; }
    }
}
