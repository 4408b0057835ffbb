using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.Systems;
using JaldeMex.ProcessExpert.Systems.Queries;

namespace JaldeMex.ProcessExpert.ProjectWorkArea
{
    /// <summary>
    /// Helpers shared by the project work area's view models.
    /// </summary>
    public static class CommonHelper
    {
        /// <summary>
        /// The system of the specified view frame, read through the frame content's cached results.
        /// </summary>
        /// <param name="frame">The view frame of the work area.</param>
        /// <returns>The system entity associated to the frame.</returns>
        public static PeSystem FindSystem(IViewFrame frame)
        {
            var queryinfo = new GetSystemFromNamespace() { Target = frame.System };
            return frame.Content.GetCachedResult<PeSystem>(frame.System, queryinfo);
        }

        /// <summary>
        /// The identifier of an item of the instance browser.
        /// </summary>
        public static string InstanceBrowserLazyItemIdentifier(object item)
        {
            return InstantiationWorkArea.Helper.CommonHelper.InstanceBrowserLazyItemIdentifier(item);
        }
    }
}
