namespace JaldeMex.ProcessExpert.InstantiationWorkArea.InstanceBrowser
{
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;

    /// <summary>
    /// Extra information needed to construct the view model of an item of an instance browser.
    /// </summary>
    public class BrowserLazyItemConstructionInfo : LazyItemConstructionInfo
    {
    }
}
