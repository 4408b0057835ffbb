/*
 * Backs a dialog that edits a model's list of name/value enumerations. The constructor wraps each
 * given Enumeration in an EnumerationViewModel held in ItemsSource. The add and remove methods
 * edit only that collection, and the accept command turns it back into new Enumeration objects
 * sent in one UpdateElementList command on the model's "Enumerations" property. Context menu
 * commands come from the domain object service for the model and are released on cleanup.
 */
namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    using Helper = JaldeMex.ProcessExpert.TemplatizationWorkArea.Helper;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;    
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
    using JaldeMex.ProcessExpert.Core;    
    using JaldeMex.ProcessExpert.Templatization;
    using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
    using JaldeMex.ProcessExpert.Templatization.Commands.Generic;
    using JaldeMex.ProcessExpert.Utilities.MVVM;
    using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;
    using System.Globalization;
    using JaldeMex.ProcessExpert.ClientEssentials.Commands;    

    /// <summary>
    /// View model class 
    /// </summary>
    public class AddEnumerationsDialogViewModel : InteractiveViewModelBase
    {
        private RelayCommand acceptCommand;

        private RelayCommand cancelCommand;

        /// <summary>
        /// Set once in the constructor, true only when the model is a DeferredParameter.
        /// </summary>
        private bool isDeferredParameter;        

        private List<IContextMenuCommand> menuCommands;

        /// <summary>
        /// Gets or sets the ObservableCollection.
        /// </summary>
        public ObservableCollection<EnumerationViewModel> ItemsSource { get; set; }

        /// <summary>
        /// Gets or sets the ItemSelected.
        /// </summary>
        public EnumerationViewModel SelectedItem { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is deferred parameter.
        /// </summary>
        [RaisePropertyChanged]
        public bool IsDeferredParameter
        {
            get { return this.isDeferredParameter; }
            set
            {
                if (this.isDeferredParameter != value)
                {
                    this.isDeferredParameter = value;
                    this.RaiseViewModelPropertyChanged("IsDeferredParameter");
                }
            }
        }  
        
        /// <summary>
        /// Gets the AcceptCommand.
        /// </summary>
        public RelayCommand AcceptCommand
        {
            get { return this.acceptCommand ?? (this.acceptCommand = new RelayCommand(this.AcceptCreateEnumerations)); }            
        }

        /// <summary>
        /// Gets the CancelCommand.
        /// </summary>
        public RelayCommand CancelCommand
        {
            get { return this.cancelCommand ?? (this.cancelCommand = new RelayCommand(this.CancelCreateEnumerations)); }            
        }

        /// <summary>
        /// Gets or sets the <see cref="IContextMenuCommand"/>.
        /// </summary>
        [RaisePropertyChanged]

        public List<IContextMenuCommand> MenuCommands
        {
            get
            {
                return this.menuCommands;
            }

            set
            {
                // Raises the change only when a different list instance is assigned, so resetting
                // the same list stays silent.
                if (!ReferenceEquals(this.menuCommands, value))
                {
                    this.menuCommands = value;
                    this.RaiseViewModelPropertyChanged("MenuCommands");
                }
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AddEnumerationsDialogViewModel"/> class.
        /// </summary>
        /// <param name="model">Gets the model.</param>
        /// <param name="frame">Gets the  viewFrame.</param>
        /// <param name="enumerations">The enumerations to edit.</param>
        public AddEnumerationsDialogViewModel(object model, IViewFrame frame, IEnumerable<Enumeration> enumerations)
            : base(model, frame)
        {
            // The type check runs before ItemsSource exists, so it holds even when no enumerations
            // are passed.
            if (model is DeferredParameter)
            {
                this.IsDeferredParameter = true;
            }

            this.ItemsSource = new ObservableCollection<EnumerationViewModel>();            
            if (enumerations == null)
            {
                return;
            }
            
            // Each entry is wrapped with the same frame, and its name and value are copied into
            // the item view model, so later edits change only those copies.
            foreach (var item in enumerations)
            {
                ItemsSource.Add(new EnumerationViewModel(item, frame));
            }

            this.UpdateMenu();
        }

        private void AcceptCreateEnumerations()
        {
            // Builds fresh Enumeration objects from each item's current Name and EnumValue rather
            // than reusing the originals, so every edit, addition and removal made in the dialog
            // is carried by this single command; the aggregate comes from the frame's context and
            // is null if it is not a Data.Entity, while the model cast throws if the model is not
            // one.
            Frame.DomainObjectService.ExecuteCommand(new UpdateElementList()
                {
                    Aggregate = ((IContextProvider)Frame).ContextInfo.Aggregate as Data.Entity,
                    Element = (Data.Entity)Model,
                    Property = "Enumerations",
                    List = ItemsSource.Select(i => (object)new Enumeration
                                  {
                                      // The order of the sent list follows ItemsSource.
                                      Name = i.Name,
                                      Value = i.EnumValue
                                  }).ToList()
                });
        }

        private void CancelCreateEnumerations()
        {
        }

        /// <summary>
        /// Method to execute the AddEnumeration
        /// </summary>
        public void ExecuteAddEnumeration()
        {            
            // Picks the smallest non-negative value not yet used, e.g. existing values 0, 1, 3
            // give 2.
            int newEnumValue = 0;            
            while (ItemsSource.Any(a => a.EnumValue.Equals(newEnumValue)))
            {
                newEnumValue++;
            }
            
            // Picks the first free name made of the resource prefix plus 0, 1, 2 and so on; if
            // prefix+"0" and prefix+"1" are taken, prefix+"2" is used.
            int enumCountIndex = 0;
            string newName = Strings.Untitle + enumCountIndex.ToString(CultureInfo.InvariantCulture);
            while (ItemsSource.Any(a => a.Name.Equals(newName)))
            {
                enumCountIndex++;
                newName = Strings.Untitle + enumCountIndex.ToString(CultureInfo.InvariantCulture);
            }

            EnumerationViewModel newItem = new EnumerationViewModel(
                new Enumeration
                {
                    Name = newName,
                    Value = newEnumValue
                }, Frame);
            // The new item exists only in the dialog until accept sends the list.
            ItemsSource.Add(newItem);            
        }

        public void ExecuteRemoveEnumeration()
        {
            // With no selection, or an item not in the list, ObservableCollection.Remove returns
            // false and nothing changes.
            ItemsSource.Remove(SelectedItem);
        }

        protected void UpdateMenu()
        {
            // Old commands are cleaned before the list is replaced, so they are released rather
            // than dropped.
            Helper.CleanCommands(MenuCommands);
            MenuCommands = Frame
                            .DomainObjectService
                            .GetCommandTriggersCommands(Model, this, null, FoundationEssentials.Commands.CommandTriggers.ViewModelContextMenu, true)
                            .ToList();
        }

        protected override void CleanUpmanagedResources()
        {            
            // Menu commands are released first, then the command fields are dropped and the items
            // cleared, before base cleanup.
            Helper.CleanCommands(MenuCommands);
            MenuCommands = null;
            this.acceptCommand = null;
            this.cancelCommand = null;
            ItemsSource.Clear();
            base.CleanUpmanagedResources();
        }
    }
}
