namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    using System.Windows.Controls;
    using System.Windows.Media;
    using FoundationEssentials.ClientNotification;

    /// <summary>
    /// Shows an image
    /// </summary>
    public class ImageFrame : FrameContent
    {
        #region Fields

        /// <summary>
        /// The Source image
        /// </summary>
        private ImageSource source;

        /// <summary>
        /// The watermark to show.
        /// </summary>
        private string watermark;
        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the image source.
        /// </summary>
        [RaisePropertyChanged]
        public ImageSource Source
        {
            // Gets the displayed image.
            get
            {
                return this.source;
            }

            set
            {
                // Reference comparison: a change is raised only when a different image object is
                // assigned.
                if (this.source != value)
                {
                    this.source = value;
                    this.RaiseViewModelPropertyChanged("Source");
                }
            }
        }

        /// <summary>
        /// Gets or sets the watermark.
        /// </summary>
        /// <value>The watermark.</value>
        [RaisePropertyChanged]
        public string Watermark
        {
            get
            {
                return this.watermark;
            }

            set
            {
                // Setting the same text again raises no change notification.
                if (this.watermark != value)
                {
                    this.watermark = value;
                    this.RaiseViewModelPropertyChanged("Watermark");
                }
            }
        }
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="ImageFrame"/> class.
        /// </summary>
        /// <param name="source">The image source.</param>
        /// <param name="watermark">The string watermark.</param>
        public ImageFrame(ImageSource source, string watermark)
        {
            // These assignments go through the setters, so change notifications are raised during
            // construction.
            this.Source = source;
            this.Watermark = watermark;
        }

        /// <summary>
        /// Loads the data context.
        /// </summary>
        public override void LoadDataContext()
        {
        }

        /// <summary>
        /// Notification implementation for ServiceCommunication
        /// </summary>
        /// <param name="message">message to be passed to this Frame.</param>
        protected override void OnNotification(NotificationItemBase message)
        {
        }
    }
}
