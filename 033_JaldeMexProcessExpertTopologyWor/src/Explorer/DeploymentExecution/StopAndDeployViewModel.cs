namespace JaldeMex.ProcessExpert.TopologyWorkArea.Explorer.DeploymentExecution
{
    using System.Windows;

    using JaldeMex.ProcessExpert.Topology;
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
    using JaldeMex.ProcessExpert.Utilities.MVVM;

    /// <summary>
    /// Represents the view model of the StopAndDeploy dialog 
    /// </summary>
    public class StopAndDeployViewModel : FeedbackRequestHandlerDialog
    {
        /// <summary>
        /// Backing field of the StopAndDeploy property
        /// </summary>
        private string stopAndDeployValue;

        /// <summary>
        /// Discard button controling propoperty
        /// </summary>
        private bool discardButtonVisible;

        /// <summary>
        /// Gets or sets StopAndDeployCommand
        /// </summary>
        public RelayCommand<RoutedEventArgs> StopAndDeployCommand { get; set; }

        /// <summary>
        /// Gets or sets DiscardCommand
        /// </summary>
        public RelayCommand<RoutedEventArgs> DiscardCommand { get; set; }

        /// <summary>
        /// Gets or sets CancelCommand
        /// </summary>
        public RelayCommand<RoutedEventArgs> CancelCommand { get; set; }

        /// <summary>
        /// Gets or sets a value indicating IsHotStandbyEngine
        /// </summary>
        public bool IsHotStandbyEngine { get; set; }

        /// <summary>
        /// Gets or sets a value indicating IsStartAfterDeploy
        /// </summary>
        public bool IsStartAfterDeploy { get; set; }

        /// <summary>
        /// Gets or sets StopAndDeploy
        /// </summary>
        [RaisePropertyChanged]
        public string StopAndDeploy
        {
            get
            {
                return this.stopAndDeployValue;
            }

            set
            {
                // The event is raised only on a real change.
                if (this.stopAndDeployValue != value)
                {
                    this.stopAndDeployValue = value;
                    this.RaiseViewModelPropertyChanged("StopAndDeploy");
                }
            }
        }

        /// <summary>
        /// Gets or sets Title
        /// </summary>
        public string Title { get; set; }
        
        /// <summary>
        /// Gets or sets Dialog Message
        /// </summary>
        public string Message { get; set; }

        /// <summary>
        /// Gets or sets cancel button tool tip
        /// </summary>
        public string CancelButtonToolTip { get; set; }

        /// <summary>
        /// Gets or sets a value indicating Discard Button Visibility
        /// </summary>
        [RaisePropertyChanged]
        public bool DiscardButtonVisible
        {
            get
            {
                return this.discardButtonVisible;
            }

            set
            {
                // The event is raised only on a real change.
                if (this.discardButtonVisible != value)
                {
                    this.discardButtonVisible = value;
                    this.RaiseViewModelPropertyChanged("DiscardButtonVisible");
                }
            }
        }

        /// <summary>
        /// Gets or sets StopAndDeployFeedbackUserActionEnum
        /// </summary>
        public StopAndDeployFeedbackUserActionEnumerator StopAndDeployFeedbackUserActionEnum { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="StopAndDeployViewModel"/> class.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <param name="feedbackRequestContext">The feedback request context.</param>
        public StopAndDeployViewModel(object model, FeedbackRequestContext feedbackRequestContext)
            : base(model, feedbackRequestContext)
        {
            // Both constructors wire the same three handlers and show Discard by default. Callers
            // hide Discard after construction when needed.
            this.StopAndDeployCommand = new RelayCommand<RoutedEventArgs>(this.StopAndDeployHandler);
            this.DiscardCommand = new RelayCommand<RoutedEventArgs>(this.DiscardHandler);
            this.CancelCommand = new RelayCommand<RoutedEventArgs>(this.CancelHandler);

            this.DiscardButtonVisible = true;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="StopAndDeployViewModel"/> class.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <param name="frame">The IViewFrame frame.</param>
        public StopAndDeployViewModel(object model, IViewFrame frame)
            : base(model, frame)
        {
            // The same setup as the other constructor, for a dialog opened on a frame.
            this.StopAndDeployCommand = new RelayCommand<RoutedEventArgs>(this.StopAndDeployHandler);
            this.DiscardCommand = new RelayCommand<RoutedEventArgs>(this.DiscardHandler);
            this.CancelCommand = new RelayCommand<RoutedEventArgs>(this.CancelHandler);

            this.DiscardButtonVisible = true;
        }
        
        /// <summary>
        /// Method for StopAndDeploy command execution
        /// </summary>
        /// <param name="args">RoutedEventArgs Argument</param>
        private void StopAndDeployHandler(RoutedEventArgs args)
        {
            // Close is set before the chosen action is recorded, so anything that reacts to Close
            // at once still sees the earlier enum value.
            this.Close = true;
            this.StopAndDeployFeedbackUserActionEnum = StopAndDeployFeedbackUserActionEnumerator.StopAndDeploy;
        }

        /// <summary>
        /// Method for Discard command execution
        /// </summary>
        /// <param name="args">RoutedEventArgs Argument</param>
        private void DiscardHandler(RoutedEventArgs args)
        {
            // Close is set before the action is recorded, in the same order as the other handlers.
            this.Close = true;
            this.StopAndDeployFeedbackUserActionEnum = StopAndDeployFeedbackUserActionEnumerator.Discard;
        }

        /// <summary>
        /// Method for Cancel Method execution
        /// </summary>
        /// <param name="args">RoutedEventArgs Argument</param>
        private void CancelHandler(RoutedEventArgs args)
        {
            // Close is set before the action is recorded, in the same order as the other handlers.
            this.Close = true;
            this.StopAndDeployFeedbackUserActionEnum = StopAndDeployFeedbackUserActionEnumerator.Cancel;
        }
    }
}
