namespace JaldeMex.ProcessExpert.InstantiationWorkArea.InstanceBrowser
{
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
    using JaldeMex.ProcessExpert.Instantiation;

    /// <summary>
    /// Row view model of one instance in an instance browser; its view model is built when first
    /// asked for.
    /// </summary>
    public class LazyInstanceViewModel : LazyItemViewModel
    {
        public LazyInstanceViewModel(BrowserLazyItemConstructionInfo lazyItemConstructionInfo)
            : base(lazyItemConstructionInfo)
        {
        }

        /// <summary>
        /// Gets or sets the identifier of the instance.
        /// </summary>
        public virtual string Identifier
        {
            get { return ((Instance)Model).Identifier; }
            set { }
        }

        /// <summary>
        /// Gets the full path of the instance.
        /// </summary>
        public string FullPath
        {
            get { return ((Instance)Model).FullPath; }
        }
    }
}
