namespace JaldeMex.ProcessExpert.InstantiationWorkArea.TemplateBrowser
{
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;

    /// <summary>
    /// Row of a template in a template browser; its view model is built when first asked for.
    /// </summary>
    public class LazyTemplateViewModel : LazyItemViewModel
    {
        public LazyTemplateViewModel(TemplateBrowserLazyItemConstructionInfo lazyItemConstructionInfo)
            : base(lazyItemConstructionInfo)
        {
        }
    }
}
