namespace JaldeMex.ProcessExpert.InstantiationWorkArea.ViewModels
{
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Design;

    /// <summary>
    /// One row of a search result: an instance or a folder found by the search of an explorer.
    /// </summary>
    public abstract class SearchItemViewModel : InteractiveViewModelBase
    {
        protected SearchItemViewModel(object model, IViewFrame frame)
            : base(model, frame)
        {
        }

        public abstract string Identifier { get; }

        public virtual string Template
        {
            get { return string.Empty; }
        }

        public virtual string Version
        {
            get { return string.Empty; }
        }

        public abstract string Description { get; }

        public abstract string Path { get; protected set; }

        public GraphicDesign GraphicDesign { get; set; }

        public string IconResourceKey { get; set; }
    }
}
