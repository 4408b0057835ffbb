namespace JaldeMex.ProcessExpert.InstantiationWorkArea.InstanceBrowser
{
    using System.Collections.Generic;
    using JaldeMex.ProcessExpert.Systems;

    /// <summary>
    /// Extra information needed to construct the view model of an item of the instance browser:
    /// the system browsed, the browser that shows the item and the properties its rows keep live.
    /// </summary>
    public class InstanceBrowserLazyItemConstructionInfo : BrowserLazyItemConstructionInfo
    {
        public PeSystem System { get; set; }

        public object MainController { get; set; }

        public IList<string> LiveShapingProperties { get; set; }
    }
}
