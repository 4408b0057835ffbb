namespace JaldeMex.ProcessExpert.InstantiationWorkArea.TemplateBrowser
{
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;

    /// <summary>
    /// Extra information needed to construct the view model of an item of a template browser: the
    /// browser that shows it.
    /// </summary>
    public class TemplateBrowserLazyItemConstructionInfo : LazyItemConstructionInfo
    {
        public object MainController { get; set; }
    }
}
