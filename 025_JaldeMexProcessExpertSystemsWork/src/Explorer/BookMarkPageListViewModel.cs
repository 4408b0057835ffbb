namespace JaldeMex.ProcessExpert.SystemsWorkArea.Explorer
{
    using System;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.Linq;
    using System.Windows;
    using System.Windows.Input;

    using ClientEssentials.UIFramework;

    using Collections;

    using Systems;

    using Utilities.MVVM;
    using Utilities.WPF;

    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "BookMark", Justification = "Supression is OK here")]
    public class BookMarkPageListViewModel : InteractiveViewModelBase
    {
        #region Attributes

        /// <summary>
        /// The frame.
        /// </summary>
        private readonly IViewFrame frame;

        /// <summary>
        /// The bookmark pages list.
        /// </summary>
        private IObservableCollection<BookMarkPageViewModel> bookmarkPagesList;

        /// <summary>
        /// The selected page bookmark items.
        /// </summary>
        private ObservableCollection<object> selectedPageBookmarkItems;

        /// <summary>
        /// The new bookmark page settings.
        /// </summary>
        private IList<BookMarkPageViewModel> newBookmarkPageSettings;

        /// <summary>
        /// The deleted bookmark page settings.
        /// </summary>
        private IList<string> deletedBookmarkPageSettings;

        /// <summary>
        /// The select page bookmark.
        /// </summary>
        private BookMarkPageViewModel selectPageBookmark;

        #endregion

        /// <summary>
        /// Gets or sets the bookmark pages list.
        /// </summary>
        /// <value>The bookmark pages list.</value>
        [RaisePropertyChanged]
        public IObservableCollection<BookMarkPageViewModel> BookmarkPagesList
        {
            get
            {
                return this.bookmarkPagesList;
            }

            set
            {
                if (this.bookmarkPagesList != value)
                {
                    this.bookmarkPagesList = value;
                    this.RaiseViewModelPropertyChanged("BookmarkPagesList");
                }
            }
        }
        
        /// <summary>
        /// Gets or sets the selected page bookmark items.
        /// </summary>
        /// <value>The selected page bookmark items.</value>
        [RaisePropertyChanged]
        public ObservableCollection<object> SelectedPageBookmarkItems
        {
            get
            {
                return this.selectedPageBookmarkItems;
            }

            set
            {
                if (this.selectedPageBookmarkItems != value)
                {
                    this.selectedPageBookmarkItems = value;
                    this.RaiseViewModelPropertyChanged("SelectedPageBookmarkItems");
                }
            }
        }

        /// <summary>
        /// Gets the add new bookmark page command.
        /// </summary>
        public RelayCommand<RoutedEventArgs> AddNewBookmarkPageCommand { get; private set; }

        /// <summary>
        /// Gets or sets the new bookmark page settings.
        /// </summary>
        /// <value>The new bookmark page settings.</value>
        [RaisePropertyChanged]
        public IList<BookMarkPageViewModel> NewBookmarkPageSettings
        {
            get
            {
                return this.newBookmarkPageSettings;
            }

            set
            {
                if (this.newBookmarkPageSettings != value)
                {
                    this.newBookmarkPageSettings = value;
                    this.RaiseViewModelPropertyChanged("NewBookmarkPageSettings");
                }
            }
        }

        /// <summary>
        /// Gets or sets the deleted bookmark page settings.
        /// </summary>
        /// <value>The deleted bookmark page settings.</value>
        [RaisePropertyChanged]
        public IList<string> DeletedBookmarkPageSettings
        {
            get
            {
                return this.deletedBookmarkPageSettings;
            }

            set
            {
                if (this.deletedBookmarkPageSettings != value)
                {
                    this.deletedBookmarkPageSettings = value;
                    this.RaiseViewModelPropertyChanged("DeletedBookmarkPageSettings");
                }
            }
        }

        /// <summary>
        /// Gets or sets the select page bookmark.
        /// </summary>
        /// <value>The select page bookmark.</value>
        [RaisePropertyChanged]
        public BookMarkPageViewModel SelectedPageBookmark
        {
            get
            {
                return this.selectPageBookmark;
            }

            set
            {
                if (this.selectPageBookmark != value)
                {
                    this.selectPageBookmark = value;
                    this.RaiseViewModelPropertyChanged("SelectedPageBookmark");
                }
            }
        }

        /// <summary>
        /// Gets or sets the parent view model.
        /// </summary>
        /// <value>The parent view model.</value>
        public PeSystemViewModel ParentViewModel { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="BookMarkPageListViewModel"/> class.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <param name="frame">The frame.</param>
        /// <param name="viewModel">The view model.</param>
        public BookMarkPageListViewModel(object model, IViewFrame frame, PeSystemViewModel viewModel)
            : base(model, frame)
        {
            this.frame = frame;
            this.ParentViewModel = viewModel;
            this.BookmarkPagesList = new ObservableCollection<BookMarkPageViewModel>();
            this.SelectedPageBookmarkItems = new ObservableCollection<object>();
            this.NewBookmarkPageSettings = new List<BookMarkPageViewModel>();
            this.DeletedBookmarkPageSettings = new List<string>();
            this.AddNewBookmarkPageCommand = new RelayCommand<RoutedEventArgs>(this.AddNewBookmarkPage);
            this.BookmarkPagesList.CollectionChanged += this.BookmarkPagesCollectionChanged;
        }

        /// <summary>
        /// Handles the OnCollectionChanged event of the BookmarkPagesList control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="NotifyCollectionChangedEventArgs"/> instance containing the event data.</param>
        private void BookmarkPagesCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Only removals are handled. When one of two rows with the same file type is removed,
            // the remaining row is no longer a duplicate, so its errors are cleared. The
            // comparison ignores case.
            if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                foreach (var deletedItem in e.OldItems)
                {
                    // Every removed item is assumed to be a BookMarkPageViewModel. Any other item
                    // type causes a null dereference here.
                    var records = this.BookmarkPagesList.Where(x => x.FileType.Equals((deletedItem as BookMarkPageViewModel).FileType, StringComparison.OrdinalIgnoreCase)).ToList();
                    if (records.Count == 1)
                    {
                        if (records[0].HasErrors)
                        {
                            records[0].RemoveErrors();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Loads the document viewer settings.
        /// </summary>
        /// <param name="model">The model.</param>
        public void LoadDocumentViewerSettings(object model)
        {
           // Rows are rebuilt in FileType order. Clear raises a Reset action, which the collection
           // handler ignores.
           this.BookmarkPagesList.Clear();
           foreach (var item in ((DocumentViewerSetting)model).BookmarkPageSettings.OrderBy(x => x.FileType))
           {
                var viewModel = new BookMarkPageViewModel(item, this.frame, this.ParentViewModel)
                {
                    FileType = item.FileType,
                    BookMarkCommand = item.BookmarkCommand,
                    PageCommand = item.PageCommand
                };
                this.BookmarkPagesList.Add(viewModel);
                // IsModified is reset after the properties are set and the row is added, so
                // loading a row does not count as a user edit.
                viewModel.IsModified = false;
            }
        }

        /// <summary>
        /// Adds the new bookmark page.
        /// </summary>
        /// <param name="args">The arguments.</param>
        private void AddNewBookmarkPage(RoutedEventArgs args)
        {
            var newBookmark = new BookMarkPageViewModel(null, this.frame, this.ParentViewModel)
            {
                FileType = string.Empty,
                BookMarkCommand = string.Empty,
                PageCommand = string.Empty
            };
            // A new row is added only when no row has an empty file type or errors. This keeps at
            // most one unfinished row at a time.
            if (!this.ValidateBookMarkPageRow())
            {
                this.BookmarkPagesList.Add(newBookmark);
                this.SelectedPageBookmark = newBookmark;
                this.NewBookmarkPageSettings.Add(newBookmark);
            }

            // Queued at background priority so it runs after the grid has built the row. It runs
            // even when no row was added, in which case it sets the flag on an orphan object.
            DispatchHelper.DispatcherQueueBackground(() => { newBookmark.SetCellEditOnLoad = true; });
        }

        /// <summary>
        /// Validates the book mark page row.
        /// </summary>
        /// <returns>true if BookmarkPagesList contains an invalid row</returns>
        private bool ValidateBookMarkPageRow()
        {
            return this.BookmarkPagesList.Where(x => (string.IsNullOrEmpty(x.FileType) || x.HasErrors)).FirstOrDefault() != null;
        }

        /// <summary>
        /// Deletes the bookmark page settings.
        /// </summary>
        /// <param name="args">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        public void DeleteBookmarkPageSettings(RoutedEventArgs args)
        {
            // The selection is copied first because removing rows from the list can change
            // SelectedPageBookmarkItems while the loop runs.
            var selectedItems = this.SelectedPageBookmarkItems.ToList();
            foreach (var item in selectedItems)
            {
                var bookMarkPageViewModel = item as BookMarkPageViewModel;
                if (bookMarkPageViewModel != null)
                {
                    // A row added since the last save is simply dropped from the pending adds. A
                    // row that was loaded earlier is instead recorded for deletion by the FileType
                    // of its model, the persisted one, as the row's FileType may have been edited.
                    if (this.NewBookmarkPageSettings.Contains(bookMarkPageViewModel))
                    {
                        this.NewBookmarkPageSettings.Remove(bookMarkPageViewModel);
                    }
                    else
                    {
                        var persisted = bookMarkPageViewModel.Model as BookmarkPageSetting;
                        this.DeletedBookmarkPageSettings.Add(persisted != null ? persisted.FileType : bookMarkPageViewModel.FileType);
                    }

                    this.BookmarkPagesList.Remove(bookMarkPageViewModel);
                }
            }
        }

        /// <summary>
        /// Clears the modifications on save.
        /// </summary>
        public void ClearModificationsOnSave()
        {
            // Called after a save has been applied. Both pending lists are emptied, and every row
            // is marked unmodified, so the next save only sends new edits.
            this.NewBookmarkPageSettings.Clear();
            this.DeletedBookmarkPageSettings.Clear();
            foreach (var item in this.BookmarkPagesList)
            {
                item.IsModified = false;
            }
        }

        #region Implements `Interactive.Commands`

        /// <summary>
        /// Gets the model commands.
        /// </summary>
        /// <value>The commands.</value>
        public override IEnumerable<ICommand> Commands
        {
            get
            {
                // With nothing selected, the commands are for the list itself. With several items
                // selected, SelectedPageBookmark serves as the primary item and all selected view
                // models are passed along with it.
                if (this.SelectedPageBookmarkItems.Count == 0)
                {
                    return this.Frame.DomainObjectService.GetContextMenuCommands(null, this, null, false);
                }

                var firstSelItem = this.SelectedPageBookmark;
                if (this.SelectedPageBookmarkItems.Count > 1)
                {
                    return this.Frame.DomainObjectService.GetContextMenuCommandsForSelection(null, firstSelItem, SelectedModelToViewModelMap(this.SelectedPageBookmarkItems.OfType<IViewModel>()), null);
                }

                return this.Frame.DomainObjectService.GetContextMenuCommands(null, firstSelItem, null, false);
            }
        }

        #endregion
    }
}
