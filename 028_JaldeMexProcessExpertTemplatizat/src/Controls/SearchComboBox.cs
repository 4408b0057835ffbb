/*
 * Turns an editable ComboBox into a search box. The mouse and key handlers tell a pick made in the
 * open drop-down from plain typing: an accepted pick clears ItemSelectedValue, and the editable
 * text box's SelectionChanged handler then fills it with the picked or earlier text. After a
 * keyboard pick, the typed text is restored when the drop-down closes. Pressing Enter or the clean
 * button raises the ComboBoxKeyDown routed event with the combo's Text as source. The host calls
 * IsSearchingChanged when search progress changes and Search to focus the query. The handlers rely
 * on OnApplyTemplate having found PART_EditableTextBox.
 */
using System;
using System.Windows.Controls;
namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Controls
{
   using System.Windows;
   using System.Windows.Input;

   public class SearchComboBox : ComboBox
    {
       #region Feilds

        /// <summary>
        /// Optional template part PartCleanButton; it stays null when the template lacks it, and
        /// only then is no click handler attached.
        /// </summary>
        private Button cleanButton;
        /// <summary>
        /// Set in OnApplyTemplate from PART_EditableTextBox; the drop-down, selection and search
        /// handlers use it without a null check.
        /// </summary>
        private TextBox editableTextBox;
       /// <summary>
       /// Set when Up, Down or Return is pressed, or the mouse is pressed, while the drop-down is
       /// open; SearchComboBoxSelectionChanged consumes and clears it, and Escape also clears it.
       /// </summary>
       private bool isKeyDownOrMouseClickOnDropDownItem;
       /// <summary>
       /// Marks that an accepted pick is waiting for its value to be recorded; IsSearchingChanged
       /// clears it once ItemSelectedValue is non-blank.
       /// </summary>
       private bool comboSelectionItemChanged;
       /// <summary>
       /// Holds the text box content captured when a pick is accepted without the mouse over the
       /// combo; closing the drop-down writes it back and empties it.
       /// </summary>
       private string textBeforeSelectionChange;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets whether a search is in progress.
        /// </summary>
        public bool IsSearching { get; set; }

        #endregion

        #region DependencyProperties

		/// <summary>
		/// ComboBoxKeyDown Defined
		/// </summary>
		public static readonly RoutedEvent ComboBoxKeyDownEvent = EventManager.RegisterRoutedEvent( "ComboBoxKeyDown", RoutingStrategy.Bubble, typeof( RoutedEvent ), typeof( SearchComboBox ) );

		/// <summary>
		/// ComboBox Key Down Event
		/// </summary>
		public event RoutedEventHandler ComboBoxKeyDown
		{
			add
			{
				this.AddHandler( ComboBoxKeyDownEvent, value );
			}
			remove
			{
				this.RemoveHandler( ComboBoxKeyDownEvent, value );
			}
		}

        /// <summary>
        /// The Empty Text
        /// </summary>
        public static readonly DependencyProperty EmptyTextProperty = DependencyProperty.Register("EmptyText",
                                                                                    typeof(string),
                                                                                    typeof(SearchComboBox),
                                                                                                      new UIPropertyMetadata(string.Empty));

        /// <summary>
        /// Gets or sets the default text to be displayed when the combo-box is empty
        /// </summary>
        public string EmptyText
        {
            get { return (string)GetValue(EmptyTextProperty); }
            set { SetValue(EmptyTextProperty, value); }
        }

        /// <summary>
        /// Comobox Key Down Command
        /// </summary>
		public static readonly DependencyProperty ComboBoxKeyDownCommand = JaldeMex.ProcessExpert.Utilities.MVVM.EventBehaviors.EventBehaviorFactory.CreateCommandExecutionEventBehavior( ComboBoxKeyDownEvent, "ComboBoxKeyDownCommand", typeof( SearchComboBox ) );

		/// <summary>
        /// Combobox Know Down command
        /// </summary>
        public static void SetComboBoxKeyDownCommand( DependencyObject dependencyObject, ICommand value )
		{ dependencyObject.SetValue( ComboBoxKeyDownCommand, value ); }

        /// <summary>
        /// Combobox Get Command.
        /// </summary>
        public static ICommand GetComboBoxKeyDownCommand( DependencyObject dependencyObject )
		{ return dependencyObject.GetValue( ComboBoxKeyDownCommand ) as ICommand; }

       /// <summary>
       /// The Values of items selected
       /// </summary>
       public static readonly DependencyProperty ItemSelectedValueProperty = DependencyProperty.Register("ItemSelectedValue",
                                                                                   typeof(string),
                                                                                   typeof(SearchComboBox),
                                                                                                     new UIPropertyMetadata(string.Empty));
       /// <summary>
       /// The values of item selected
       /// </summary>
       public string ItemSelectedValue
       {
           // Empty except for a short window: an accepted pick clears it, the text box's
           // SelectionChanged fills it, and Escape, drop-down close or the end of a search clears
           // it again.
           get { return (string)GetValue(ItemSelectedValueProperty); }
           set { SetValue(ItemSelectedValueProperty, value); }
       }

        /// <summary>
        /// Search property
        /// </summary>
        public static readonly DependencyProperty SearchTextProperty = DependencyProperty.Register("SearchText",
                                                                                  typeof(string),
                                                                                  typeof(SearchComboBox),
                                                                                  new UIPropertyMetadata(string.Empty));

        /// <summary>
        /// Set Search Text.
        /// </summary>
        public string SearchText
        {
            // If non-blank when the drop-down opens and different from the typed text, this value
            // replaces the combo's Text.
            get { return (string)GetValue(SearchTextProperty); }
            set { SetValue(SearchTextProperty, value); }
        }

        #endregion

        #region  Constructor

        public SearchComboBox()
        {
            KeyDown += SearchComboBoxKeyDown;
            SelectionChanged += SearchComboBoxSelectionChanged;
            DropDownOpened += SearchBoxDropDownOpened;
            DropDownClosed += SearchBoxDropDownClosed;
            // The preview mouse handler runs before the combo processes the click, so the flag is
            // already set when SelectionChanged fires for a mouse pick.
            PreviewMouseLeftButtonDown += SearchBoxPreviewMouseLeftButtonDown;
        }

	    /// <summary>
	    /// The finalizer detaches KeyDown and the clean button's click handler; the other
	    /// constructor subscriptions remain.
	    /// </summary>
	    ~SearchComboBox()
        {
            KeyDown -= SearchComboBoxKeyDown;
            if ( cleanButton != null )
            {
                cleanButton.Click -= CleanButtonClick;
            }
        }
        #endregion

        #region Methods

        /// <summary>
		/// On Key Down Event of ComboBox
		/// </summary>
		private void SearchComboBoxKeyDown( object sender, KeyEventArgs e )
		{
			// Enter raises ComboBoxKeyDown with the current Text as the event source;
			// ComboBoxKeyDownCommand is built on this same event.
			if ( ComboBoxKeyDownEvent != null && e.Key == Key.Return )
			{
				RoutedEventArgs newEventArgs = new RoutedEventArgs( ComboBoxKeyDownEvent, Text );
				RaiseEvent( newEventArgs );
			}
		}

       protected override void OnPreviewKeyDown(KeyEventArgs e)
       {
           // While the drop-down is open, only Up, Down and Return reach the base preview handler,
           // and they mark the next selection change as a deliberate pick; other keys, and any key
           // except Escape while closed, skip the base handler.
           if ( IsDropDownOpen )
           {
               if(e.Key == Key.Up ||e.Key == Key.Down || e.Key == Key.Return )
               {
                   isKeyDownOrMouseClickOnDropDownItem = true;
                    base.OnPreviewKeyDown( e );
               }
           }

           // Escape, open or closed, drops any pending pick and empties both the text and
           // ItemSelectedValue before the base handler runs.
           if(e.Key == Key.Escape )
           {
                isKeyDownOrMouseClickOnDropDownItem = false;
                ItemSelectedValue = string.Empty;
                Text = string.Empty;
               base.OnPreviewKeyDown( e );
           }
       }

       private void SearchBoxPreviewMouseLeftButtonDown( object sender, MouseButtonEventArgs e )
       {
           // A mouse press counts as a pick only while the drop-down is open, so clicks on the
           // closed box do not arm the flag.
           if ( IsDropDownOpen )
           {
               isKeyDownOrMouseClickOnDropDownItem = true;
           }
       }
       private void SearchComboBoxSelectionChanged( object sender, SelectionChangedEventArgs e )
       {
           var comboBox = sender as ComboBox;
           // A change is accepted only if it was armed by a key or click, selects a real item and
           // leaves non-blank text; the null selection caused by resetting SelectedIndex on open
           // is ignored.
           if ( isKeyDownOrMouseClickOnDropDownItem && comboBox.SelectedItem != null &&
                !string.IsNullOrWhiteSpace( comboBox.Text ) )
           {
               isKeyDownOrMouseClickOnDropDownItem = false;
               ItemSelectedValue = string.Empty;
               comboSelectionItemChanged = true;
               // For a keyboard pick the pointer is not over the combo, so the current text box
               // content is kept to be written back when the drop-down closes; mouse picks keep
               // nothing.
               if(!comboBox.IsMouseOver)
               {
                   textBeforeSelectionChange = editableTextBox.Text;
               }
           }
       }
       private void SearchBoxDropDownOpened( object sender, EventArgs e)
       {
           // Clearing the selection on every open means that picking the previously selected item
           // again is still a change and fires SelectionChanged.
           SelectedIndex = -1;
           // Setting CaretIndex collapses the selection; for example, with "abc" fully selected
           // the length is 3 and the caret moves to the end.
           if(editableTextBox.SelectionLength>0)
           {
               editableTextBox.CaretIndex = editableTextBox.SelectionLength;
           }
           // Example: SearchText "pump" while the box shows "pu" sets Text to "pump" and puts the
           // caret at 4.
           if ( !string.IsNullOrWhiteSpace(SearchText) && !string.Equals( SearchText, editableTextBox.Text, StringComparison.CurrentCulture ) )
           {
               Text = SearchText;
               editableTextBox.CaretIndex = SearchText.Length;
           }
       }
       private void SearchBoxDropDownClosed( object sender, EventArgs e)
       {
           // Only a keyboard pick stores text here, so only it is undone on close, and
           // ItemSelectedValue is cleared with it.
           if(!string.IsNullOrWhiteSpace(textBeforeSelectionChange))
           {
               editableTextBox.Text = textBeforeSelectionChange;
               textBeforeSelectionChange = string.Empty;
               ItemSelectedValue = string.Empty;
           }
       }

        /// <summary>
        /// Fires on caret moves as well as edits. Blank text clears the combo's selection.
        /// </summary>
        private void SearchTextBoxSelectionChanged( object sender, RoutedEventArgs e )
        {
            var tb = (TextBox)sender;

            if ( string.IsNullOrWhiteSpace( tb.Text ) )
            {
                SelectedItem = null;
            }

            // After an accepted pick, the first selection change records the value: the text saved
            // before the pick if any, otherwise the box's current text.
            if ( comboSelectionItemChanged && string.IsNullOrWhiteSpace( ItemSelectedValue ) )
            {
                if ( !string.IsNullOrWhiteSpace( textBeforeSelectionChange ) )
                {
                    ItemSelectedValue = textBeforeSelectionChange;
                }
                else
                {
                    ItemSelectedValue = tb.Text;
                }
            }
            
            else if ( editableTextBox != null )
            {
                SelectedItem = null;
            }
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // The as cast yields null if the template lacks the part; the handler attachment on
            // the next line has no null check.
            editableTextBox = Template.FindName( "PART_EditableTextBox", this ) as TextBox;
            editableTextBox.SelectionChanged += SearchTextBoxSelectionChanged;
            // The clean button is optional and is hooked only when present.
            cleanButton = ( Template.FindName( "PartCleanButton", this ) as Button );

            if ( cleanButton != null )
            {
                //Comes from searchControl
                cleanButton.Click += CleanButtonClick;
            }
        }

        /// <summary>
        /// Empties the text and selection, then raises ComboBoxKeyDown just as Enter does, passing
        /// Text as the source.
        /// </summary>
        private void CleanButtonClick( object sender, RoutedEventArgs e )
        {
            if ( editableTextBox != null )
            {
                editableTextBox.Text = string.Empty;
                SelectedItem = null;
            }
            if ( ComboBoxKeyDownEvent != null )
            {
                var newEventArgs = new RoutedEventArgs( ComboBoxKeyDownEvent, Text );
                RaiseEvent( newEventArgs );
            }

        }
        /// <summary>
        /// Called by the host after IsSearching is updated. A recorded pick first moves the caret
        /// past its value, for example "Valve" gives index 5, and ends the pending pick.
        /// </summary>
        public void IsSearchingChanged()
        {
            if ( comboSelectionItemChanged && !string.IsNullOrWhiteSpace( ItemSelectedValue ) )
            {
                editableTextBox.CaretIndex = ItemSelectedValue.Length;
                comboSelectionItemChanged = false;
            }

            // Once searching stops, a caret at 0 with a non-blank SearchText fills an empty box
            // with SearchText and moves the caret to its end; any recorded value is then cleared.
            if ( !IsSearching )
            {
                
                if ( !string.IsNullOrWhiteSpace( SearchText ) && editableTextBox.CaretIndex == 0 )
                {
                    if(string.IsNullOrWhiteSpace(editableTextBox.Text ))
                    {
                        editableTextBox.Text = SearchText;
                    }
                    editableTextBox.CaretIndex = SearchText.Length;
                }

                if( !String.IsNullOrWhiteSpace( ItemSelectedValue ) )
                {
                    ItemSelectedValue = String.Empty;
                }
            }
        }
        
        /// <summary>
        /// With true, focusing is queued at Background priority on the application dispatcher
        /// instead of running at once; SearchControl passes true right after making itself visible.
        /// </summary>
        public void Search(bool dispatcher)
        {
            if(dispatcher)
            {
                Application.Current.Dispatcher.BeginInvoke( System.Windows.Threading.DispatcherPriority.Background, new Action( Search ) );
            }
            else
            {
                Search();
            }
        }

        /// <summary>
        /// Focuses the text box and selects all of it, so the next keystroke replaces the whole
        /// query.
        /// </summary>
        private void Search()
        {
           if ( editableTextBox != null )
           {
               editableTextBox.Focus();
               editableTextBox.SelectAll();
           }
        }
        #endregion
    }
}
