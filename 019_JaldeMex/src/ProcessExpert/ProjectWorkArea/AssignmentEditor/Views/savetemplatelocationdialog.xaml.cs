namespace JaldeMex.ProcessExpert.ProjectWorkArea.AssignmentEditor.Views
{
    using System.CodeDom.Compiler;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using System.Windows;
    using ClientEssentials.UIFramework.MessageBox;
    using Controls;
    using TemplatizationWorkArea.Resources.Views;

    /// <summary>
    /// Interaction logic for SaveTemplateLocationDialog.xaml
    /// </summary>
    public partial class SaveTemplateLocationDialog : BaseModalDialog, IModalDialogFeedback
    {
        /// <summary>
        /// Dependency property indicating whether the dialog is loading.
        /// </summary>
        public static readonly DependencyProperty IsLoadingProperty =
           DependencyProperty.Register("IsLoading", typeof(bool), typeof(SaveTemplateLocationDialog), new FrameworkPropertyMetadata(true, IsLoadingChange));
        /// <summary>
        /// The result stays Cancel unless Invoked supplies another value; closing through cancel
        /// leaves it unchanged.
        /// </summary>
        private MessageBoxResult saveLocationDialogResult = MessageBoxResult.Cancel;

        /// <summary>
        /// Gets or sets a value indicating whether this instance is loading.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is loading; otherwise, <c>false</c>.
        /// </value>
        public bool IsLoading
        {
            get { return (bool)this.GetValue(IsLoadingProperty); }
            set { this.SetValue(IsLoadingProperty, value); }
        }

        /// <summary>
        /// Change the visibility of the part info grid accordingly to the loading status.
        /// </summary>
        /// <param name="d">The dependency object with the property to become changed.</param>
        /// <param name="e">The Dependency property changed event args.</param>
        private static void IsLoadingChange(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var window = (SaveTemplateLocationDialog)d;
            var isLoading = (bool)e.NewValue;
            // The overlay that spans the whole grid is visible while loading, covering the list
            // and buttons. The default of true means it shows from the start until IsLoading is
            // cleared.
            window.PartInfo.Visibility = isLoading ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// Gets the result.
        /// </summary>
        /// <value>
        /// The result.
        /// </value>
        public override MessageBoxResult Result
        {
            get
            {
                return this.saveLocationDialogResult;
            }
        }

        /// <summary>
        /// Invoked when the ultra ok button is selected
        /// </summary>
        /// <param name="result">The result.</param>
        public void Invoked(MessageBoxResult result)
        {
            // The result is stored before the closed notification, so listeners see the chosen
            // value.
            this.saveLocationDialogResult = result;
            this.OnDialogClosed();
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="SaveTemplateLocationDialog"/> class.
        /// </summary>
        public SaveTemplateLocationDialog()
		{
			this.InitializeComponent();
            PartList.SelectionChanged += this.SelectionChanged;
            CancelButton.Focus();
            // Save starts disabled; nothing in this file enables it again.
            SaveButton.IsEnabled = false;
		}

        /// <summary>
        /// Method called when the selection is changed inside the tree.
        /// </summary>
        /// <param name="sender">the sender of the event.</param>
        /// <param name="e">Selection changed event argument.</param>
        void SelectionChanged(object sender, Telerik.Windows.Controls.SelectionChangeEventArgs e)
        {
            if (e.AddedItems.Any())
            {
                // Only the first newly added item is scrolled into view, and removals alone cause
                // no scrolling.
                PartList.ScrollIntoViewAsync(e.AddedItems[0], null);
            }
        }
        
        /// <summary>
        /// Closes the dialog, when cancel button was pressed
        /// </summary>
        /// <param name="sender">object of the dialog</param>
        /// <param name="e">Routed event arguments.</param>
        private void WindowCancel(object sender, RoutedEventArgs e)
        {
            // Cancel closes without changing the stored result, which stays Cancel unless Invoked
            // set another value earlier.
            this.OnDialogClosed();
        }
    }
}
