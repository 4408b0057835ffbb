using System;
using System.Linq;

using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.Collections;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.Systems;
using JaldeMex.ProcessExpert.SystemsWorkArea.Source.Resources;
using JaldeMex.ProcessExpert.Utilities;
using JaldeMex.ProcessExpert.Utilities.MVVM;
using System.Diagnostics.CodeAnalysis;
using System.Windows;

namespace JaldeMex.ProcessExpert.SystemsWorkArea.Explorer
{
   
   [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "BookMark", Justification="Supression is OK here")]
   public class BookMarkPageViewModel : InteractiveViewModelBase
   {
       #region Fields

       private bool _isSeleced;
       private bool _enableDeleteButton;
       private string _fileType;
       private string _bookmarkCommand;
       private string _pageCommand;
       private bool _setCellEditOnLoad = false;

       #endregion Fields

       #region Properties

       [RaisePropertyChangedAttribute]
       public bool IsSelected
       {
           get
           {
               return _isSeleced;
           }
           set
           {
               if( _isSeleced != value )
               {
                   _isSeleced = value;
                   RaiseViewModelPropertyChanged("IsSelected");
               }
           }
       }

       [RaisePropertyChangedAttribute]
       public bool EnableDeleteButton
       {
           get
           {
               return _enableDeleteButton;
           }
           private set
           {
               if( _enableDeleteButton != value )
               {
                   _enableDeleteButton = value;
                   RaiseViewModelPropertyChanged("EnableDeleteButton");
               }
           }
       }

       public string FileType
       {
           get 
           {
               return _fileType;
           }
           set
           {
               // The comparison is ordinal and case-sensitive, so changing only the case of a file
               // type still runs the checks below and marks the entry modified.
               if( _fileType != value )
               {
                  
                   //keep track of the old value, we may need to remove an error from another view model, see the method
                   //'ValidateOtherFileTypes' later in this method
                   string oldValue = _fileType;

                   _fileType = value;


                   this.IsModified = true;


                   // An empty or null type is reported before the duplicate check, so a blank
                   // entry never shows the duplicate error even when another entry is blank too.
                   if (string.IsNullOrEmpty(_fileType))
                   {
                       string errorString = SystemsTextResources.EmptyFiletype;
                       Result result = new Result() { IsSuccess = false, ReasonForFailure = errorString };
                       ValidateObject(result, "FileType");
                   }                   
                   else if (IsDuplicateFileType(_fileType))
                   {
                        //Duplicate check 
                        string errorString = SystemsTextResources.DuplicateFileType;
                        Result result = new Result() { IsSuccess = false, ReasonForFailure = errorString };
                        ValidateObject(result, "FileType");
                   }
                   else
                   {
                       // Only the FileType errors are cleared here; errors on other properties
                       // stay and still count in HasErrors below.
                       RemoveValidationErrors("FileType");
                   }


                   //to ensure person cant add two invalid values
                   ValidateOtherFileTypes( oldValue );

                   // Delete is enabled only while the entry has no errors at all; the constructor
                   // starts it enabled before any validation has run.
                   this.EnableDeleteButton = !(HasErrors);
                

                   // The change notification is raised last, so bindings read the value together
                   // with its updated errors and delete-button state.
                   RaiseViewModelPropertyChanged("FileType");
               }
           }
       }

        /// <summary>
        /// Gets / sets the value of the Book mark command
        /// </summary>
       public string BookMarkCommand
       {
           get { return _bookmarkCommand; }
           set
           {
               if (_bookmarkCommand != value)
               {
                   _bookmarkCommand = value;

                   this.IsModified = true;

                   RaiseViewModelPropertyChanged("BookMarkCommand");
               }
           }
       }

        /// <summary>
        /// Gets / sets the value of the page command
        /// </summary>
       public string PageCommand
       {
           get { return _pageCommand; }
           set
           {
               if (_pageCommand != value)
               {
                   _pageCommand = value;

                   this.IsModified = true;

                   RaiseViewModelPropertyChanged("PageCommand");
               }
           }
       }

       /// <summary>
       /// Returns true if this bookmark page entry contains a filetype already present in the datagrid
       /// </summary>
       /// <param name="typeName"></param>
       /// <returns></returns>
       private bool IsDuplicateFileType(string typeName)
       {
           bool isDuplicateName = false;

           // Duplicates are found by scanning the shared list held by the parent settings dialog,
           // so ParentViewModel and that list must be set before FileType is assigned. Entries
           // with a null FileType are skipped, and the match ignores case ordinally, so "PDF" and
           // "pdf" count as duplicates.
           foreach (BookMarkPageViewModel bookMarkPageViewModel in ParentViewModel.SettingsDialogViewModel.BookmarkPageListViewModel.BookmarkPagesList)
           {
               if (bookMarkPageViewModel != this && bookMarkPageViewModel.FileType != null && bookMarkPageViewModel.FileType.Equals(typeName, StringComparison.OrdinalIgnoreCase))
               {
                   isDuplicateName = true;
                   break;
               }
           }

           return isDuplicateName;
       }


       /// <summary>
       /// If a user creates two entries, that are invalid (the filetype field being blank), then adds a filetype to one of them,
       /// this is valid, but the second entry will still be in an error state ('the fiallype you entered is already in the list').
       /// This method catches that scenario and changes the validation error on the second bookmark page viewmodel that still has an error
       /// </summary>
       /// <param name="typeName"></param>
       private void ValidateOtherFileTypes( string typeName )
       {
           // A null old value means the type was never set, so no other entry can have been
           // flagged as its duplicate.
           if (typeName == null)
           {
               return;
           }

           ObservableCollection<BookMarkPageViewModel> duplicateVMs= new ObservableCollection<BookMarkPageViewModel>();

           foreach (BookMarkPageViewModel bookMarkPageViewModel in ParentViewModel.SettingsDialogViewModel.BookmarkPageListViewModel.BookmarkPagesList)
           {
               if (bookMarkPageViewModel != this && bookMarkPageViewModel.FileType != null && bookMarkPageViewModel.FileType.Equals(typeName, StringComparison.OrdinalIgnoreCase))
               {
                   duplicateVMs.Add(bookMarkPageViewModel);                   
               }
           }


           // Exactly one remaining match means this entry was one half of a duplicate pair and has
           // left it, so the other entry is no longer a duplicate. With two or more matches the
           // rest are still duplicates of each other and keep their errors.
           if (duplicateVMs.Count == 1)//we have two entrys, one still has an error, one doesnt and shouldnt.
           {
               BookMarkPageViewModel bookMarkPageViewModel = duplicateVMs[0];

               // This second check uses current-culture comparison, not the ordinal one used to
               // collect matches, so in some cultures an entry collected above may fail here and
               // keep its error.
               if (bookMarkPageViewModel.HasErrors && bookMarkPageViewModel.FileType.Equals(typeName, StringComparison.CurrentCultureIgnoreCase) )
               {
                    // All FileType errors of the other entry are removed, including an empty-type
                    // error, although a collected match can never be null and a blank entry
                    // normally matches only a blank old value.
                    bookMarkPageViewModel.RemoveValidationErrors(ViewModelHelpers.GetPropertyName(() => FileType));
               }
           }
       }

       #endregion Properties

       #region Method

       /// <summary>
       /// Remove the Filetype validation errors from thisinstance of the viewmodel
       /// </summary>
       public void RemoveErrors()
       {
           RemoveValidationErrors(ViewModelHelpers.GetPropertyName(() => FileType));
       }

       #endregion Methods
       
       #region constructor
        /// <summary>
        /// Default Constructor
        /// </summary>
        /// <param name="model">Model wrapped by the viewmodel</param>
        /// <param name="frame">Reference to the IViewFrame</param>
        /// <param name="parentViewModel">Parent viewmodel</param>
       public BookMarkPageViewModel(object model, IViewFrame frame, PeSystemViewModel parentViewModel )
           : base( model, frame )
       {
           ParentViewModel = parentViewModel;
           // The delete command acts on the list's current selection, not only on this entry, so
           // any row's command deletes every selected row.
           DeleteBookmarkPageCommand = new RelayCommand<RoutedEventArgs>(DeleteBookmarkPageSettings);

           this.EnableDeleteButton = true;
       }
       #endregion constructor

       #region Properties & Field
        /// <summary>
        /// Get/Set property to enable field edit or no
        /// </summary>
        [RaisePropertyChangedAttribute]
       public bool SetCellEditOnLoad
       {
           get { return _setCellEditOnLoad; }
           set
           {
               if (_setCellEditOnLoad != value)
               {
                   _setCellEditOnLoad = value;
                   RaiseViewModelPropertyChanged("SetCellEditOnLoad");
               }
           }
       }

        /// <summary>
        /// Gets a reference to the PeSystem parenr view model
        /// </summary>
       public PeSystemViewModel ParentViewModel { get; set; }

        /// <summary>
        /// Gets or sets the bool indicating whether the bookmark page view model has been modified or not
        /// </summary>
       public bool IsModified { get; set; }
        /// <summary>
        /// Gets the Delete page bookmark command
        /// </summary>
       public RelayCommand<RoutedEventArgs> DeleteBookmarkPageCommand { get; private set; }

        #endregion Properties & Field

        #region Command Methods
        /// <summary>
       /// Deletes the bookmark page settings
       /// </summary>
       /// <param name="args"></param>
        public void DeleteBookmarkPageSettings(RoutedEventArgs args)
        {
            //When we delete a pagebook mark view model, we need to handle two specific fields in the list, the selected page bookmark list as 
            //well as the deleted bookmark list
            BookMarkPageListViewModel bookMarkViewModel = ParentViewModel.SettingsDialogViewModel.BookmarkPageListViewModel;

            //As we are removing items from the selected viewmodels, the call cannot be on the list itself
            foreach (object selectedItem in bookMarkViewModel.SelectedPageBookmarkItems.Cast<object>().ToList())
            {
                BookMarkPageViewModel item = selectedItem as BookMarkPageViewModel;
                if (item == null)
                {
                    continue;
                }

                //New list items should not be added to the deleted list, and  removed from the selected list
                if (bookMarkViewModel.NewBookmarkPageSettings.Contains(item))
                {
                    bookMarkViewModel.NewBookmarkPageSettings.Remove(item);
                }
                else
                {
                    //we know that the FileType data value is the unique key in the database, so we wont pass the whole object but just the FileType string.
                    var persisted = item.Model as BookmarkPageSetting;
                    bookMarkViewModel.DeletedBookmarkPageSettings.Add(persisted != null ? persisted.FileType : item.FileType);
                }

                bookMarkViewModel.BookmarkPagesList.Remove(item);
            }         
        }


        #endregion Command Methods
    }
}
