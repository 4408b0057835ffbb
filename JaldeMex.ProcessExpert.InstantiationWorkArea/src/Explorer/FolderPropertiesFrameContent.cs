namespace JaldeMex.ProcessExpert.InstantiationWorkArea.Explorer
{
    using System.Collections;
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;

    /// <summary>
    /// Properties frame of a folder of an explorer: the folder's view model and its parameters.
    /// </summary>
    public class FolderPropertiesFrameContent : PropertiesFrameContent
    {
        public FolderPropertiesFrameContent(IViewModel viewModel, IEnumerable parameters)
            : base(viewModel)
        {
            Parameters = parameters;
        }

        /// <summary>
        /// Gets the view model of the folder shown.
        /// </summary>
        public new IViewModel ViewModel
        {
            get { return (IViewModel)base.ViewModel; }
        }

        /// <summary>
        /// Gets the view models of the folder's parameters.
        /// </summary>
        public IEnumerable Parameters { get; private set; }
    }
}
