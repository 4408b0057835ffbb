using System.Collections.Specialized;
namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    using Components;
    using ProcessExpert.ClientEssentials.UIFramework;
    using Templatization;
    using Resources.Base;

    /// <summary>
    /// The ViewModel for the portal that hosts the details of the changes on the template.
    /// </summary>
    public class LogViewModel : ToolEditorViewModel
    {
        #region Properties 

        /// <summary>
        /// The collection of members.
        /// </summary>
        [RaisePropertyChanged]
        public CollectionAdapter<Change, LogItemViewModel> Changes { get; set; }

        #endregion Properties

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="LogViewModel" /> class.
        /// </summary>
        /// <param name="viewFrame">The view frame.</param>
        public LogViewModel(IViewFrame viewFrame)
            : base(viewFrame)
        {
            ToolName = Strings.LxLogTool;
            AllowClose = true;
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Called on the initialization operation. This method opens the template document.
        /// </summary>
        public override void OnEditorStartup()
        {
            // The adapter is built here rather than in the constructor because it needs
            // Context.BaseTemplate, which is read only once the editor starts. It is assigned
            // before base.OnEditorStartup runs.
            this.Changes = new CollectionAdapterWithArgsCollectionAdapter<Change, LogItemViewModel>(this.Context.ViewFrame, (INotifyCollectionChanged)this.Context.BaseTemplate.Changes, CreateChange);
            base.OnEditorStartup();
        }

        /// <summary>
        /// Creates the view model.
        /// </summary>
        /// <param name="model">The model the value.</param>
        /// <param name="frame">The frame.</param>
        /// <param name="arguments">The arguments.</param>
        /// <param name="tag">The tag.</param>
        /// <returns>Return a Object Instance.</returns>
        public static object CreateChange(object model, IViewFrame frame, object arguments, object tag)
        {
            // Matches the factory signature the adapter expects. Frame, arguments and tag are
            // ignored apart from passing the frame on, and the cast throws if a non-Change model
            // reaches the adapter.
            return new LogItemViewModel((Change)model, frame);
        }

        #endregion Methods

        #region IDisposable 

        /// <summary>
        /// Cleans up managed resources.
        /// </summary>
        protected override void CleanUpmanagedResources()
        {
            // Disposes the adapter that OnEditorStartup created. If cleanup runs before startup,
            // Changes is still null and this line throws.
            this.Changes.Dispose();
            base.CleanUpmanagedResources();
        }

        #endregion IDisposable 
    }
}
