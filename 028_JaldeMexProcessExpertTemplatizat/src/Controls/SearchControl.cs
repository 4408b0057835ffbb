/*
 * Hosts a SearchComboBox and a close button taken from its template. Setting IsSearching to true
 * works as a one-shot trigger: it resets to false, shows the control if collapsed and focuses the
 * search text. SearchInProgress is forwarded to the combo's IsSearching and IsSearchingChanged,
 * and its true value also clears sorting and filtering on the results grid through SearchUtility.
 * A collapsed CleanButtonVisibility hides the combo's clean button once the combo has loaded. The
 * constructor queues OnStartUp at Render priority to focus the combo.
 */
using System;
using System.Windows.Controls;
using JaldeMex.ProcessExpert.Controls;
namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Controls
{
   using System.Windows;

   public class SearchControl : UserControl
    {
        #region Constructor

        public SearchControl()
        {
            // Focusing is deferred until the dispatcher reaches Render priority, by which time the
            // template has usually been applied and searchComboBox set.
            Dispatcher.BeginInvoke( System.Windows.Threading.DispatcherPriority.Render, new Action( OnStartUp ) );
        }

        /// <summary>
        /// The finalizer only detaches the close button's click handler.
        /// </summary>
        ~SearchControl()
        {
            if(closeButton!=null)
            {
                closeButton.Click -= CloseButtonClick;
            }
        }

        #endregion

        #region Fields

        /// <summary>
        /// Set from the PartSearchComboBox template part; every use that can run before the
        /// template is applied checks it for null.
        /// </summary>
        private SearchComboBox searchComboBox;

        /// <summary>
        /// Set after the first OnStartUp; a later template application then refocuses the new combo
        /// at once.
        /// </summary>
        private bool initialized;

        private Button closeButton;

        #endregion

        #region DependencyProperties

        /// <summary>
        /// The IsSearching property.
        /// </summary>
        public static readonly DependencyProperty IsSearchingProperty = DependencyProperty.Register( "IsSearching",
                                                                                  typeof( bool ),
                                                                                  typeof( SearchControl),
                                                                                  new FrameworkPropertyMetadata( false, IsSearchingChanged ) );

        /// <summary>
        /// Clean button visibility property.
        /// </summary>
        public static readonly DependencyProperty CleanButtonVisibilityProperty = DependencyProperty.Register( "CleanButtonVisibility",
                                                                    typeof( Visibility ),
                                                                    typeof( SearchControl ),
                                                                    new FrameworkPropertyMetadata( Visibility.Visible, null ) );

        /// <summary>
        /// Search Progress.
        /// </summary>
        public static readonly DependencyProperty SearchInProgressProperty = DependencyProperty.Register( "SearchInProgress",
                                                                                  typeof( bool ),
                                                                                  typeof( SearchControl ),
                                                                                  new FrameworkPropertyMetadata( false, SearchInProgressChanged ) );

        #endregion
       
        #region Properties

        /// <summary>
        /// Is Searching.
        /// </summary>
        public bool IsSearching
        {
            get { return (bool)GetValue( IsSearchingProperty ); }
            set { SetValue( IsSearchingProperty, value ); }
        }

        /// <summary>
        /// Clean Control visibility
        /// </summary>
        public Visibility CleanButtonVisibility
        {
            // Only Collapsed has an effect, checked once in OnApplyTemplate; Hidden or a later
            // change does not hide the clean button.
            get { return (Visibility)GetValue( CleanButtonVisibilityProperty ); }
            set { SetValue( CleanButtonVisibilityProperty, value ); }
        }

        /// <summary>
        /// Search in progess property.
        /// </summary>
        public bool SearchInProgress
        {
            get { return (bool)GetValue( SearchInProgressProperty ); }
            set { SetValue( SearchInProgressProperty, value ); }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Search Progress changed
        /// </summary>
        private static void SearchInProgressChanged( DependencyObject d, DependencyPropertyChangedEventArgs e )
        {
            var thisInstance = (SearchControl)d;

            // Changes that arrive before the template is applied are not forwarded and are not
            // replayed later.
            if ( thisInstance.searchComboBox != null )
            {
                // The combo's plain IsSearching must be set before IsSearchingChanged, which reads
                // it to decide whether a search has finished.
                thisInstance.searchComboBox.IsSearching = thisInstance.SearchInProgress;
                thisInstance.searchComboBox.IsSearchingChanged();

                if ( thisInstance.SearchInProgress )
                {
                    // When a search starts, sorting and filtering on the results grid are cleared
                    // through SearchUtility, starting from this control.
                    SearchUtility.ClearSortFilterOnSearchResultsGrid( d );
                }
            }
        }

        /// <summary>
        /// On Start Up
        /// </summary>
        private void OnStartUp()
        {
            // Runs from the queued constructor call or from OnApplyTemplate, so the combo may
            // still be null on the first run.
            if ( searchComboBox != null )
            {
                searchComboBox.Focus();
            }

            initialized = true;
        }

        /// <summary>
        /// Apply Template.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // The direct cast throws if the part has another type; if the part is missing, the
            // null combo makes the later combo calls skip.
            searchComboBox = (SearchComboBox) Template.FindName( "PartSearchComboBox", this );
            closeButton = (Button)Template.FindName( "PartCloseButton", this );

            if ( closeButton != null )
            {
                closeButton.Click += CloseButtonClick;
            }

            // Before the queued startup has run, focusing is left to it; afterwards, a new
            // template focuses its combo right away.
            if ( initialized )
            {
                OnStartUp();
            }

            SetCleanButtonVisibility();
        }

        /// <summary>
        /// Set Clean Button Visibility
        /// </summary>
        private void SetCleanButtonVisibility()
        {
            // Hiding waits for the combo's Loaded event because the clean button lives inside the
            // combo's own template.
            if(CleanButtonVisibility == Visibility.Collapsed )
            {
                ((SearchComboBox) Template.FindName( "PartSearchComboBox", this )).Loaded += SearchComboBox_Loaded;
            }
        }


        private void SearchComboBox_Loaded(object sender, RoutedEventArgs e)
        {
            var cleanButton = searchComboBox.Template.FindName("PartCleanButton", searchComboBox) as FrameworkElement;

            if (cleanButton != null)
            {
                cleanButton.Visibility = Visibility.Collapsed;
            }

            // The handler removes itself, so the clean button is hidden once per subscription.
            searchComboBox.Loaded -= SearchComboBox_Loaded;
        }
        
       /// <summary>
        /// Close button click
        /// </summary>
        private void CloseButtonClick( object sender, RoutedEventArgs e )
        {
            // Closing only collapses the control and clears the query; a later IsSearching trigger
            // makes it visible again.
            Visibility = Visibility.Collapsed;
            searchComboBox.Text = string.Empty;
        }

        /// <summary>
        /// Is searching.
        /// </summary>
        private static void IsSearchingChanged( DependencyObject d, DependencyPropertyChangedEventArgs e )
        {
            var control = (SearchControl)d;

            // Only a change to true acts; the reset below to false re-enters this callback and
            // returns here.
            if ( !control.IsSearching )
            {
                return;
            }

            // Resetting at once lets the next true assignment be a change again, so every trigger
            // fires.
            control.IsSearching = false;

            if ( control.Visibility == Visibility.Collapsed )
            {
                control.Visibility = Visibility.Visible;

                // A control that was collapsed is shown first, and focusing is queued at
                // Background priority, where the combo queues it once more.
                Application.Current.Dispatcher.BeginInvoke( System.Windows.Threading.DispatcherPriority.Background, new Action( () => control.Search( true ) ) );
            }
            else
            {
                // An already visible control focuses and selects the query right away.
                control.Search( false );
            }
        }
       
        /// <summary>
        /// Search Method
        /// </summary>
        private void Search( bool dispatcher )
        {
            if ( searchComboBox != null )
            {
                searchComboBox.Search( dispatcher );
            }
            
        }
        #endregion
    }
}
