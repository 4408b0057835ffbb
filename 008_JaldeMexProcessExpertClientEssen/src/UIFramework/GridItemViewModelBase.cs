namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework {
  using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Design;
  using JaldeMex.ProcessExpert.CommonResources.Resources;
  using JaldeMex.ProcessExpert.Core.ObjectContracts;
  using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
  using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
  using JaldeMex.ProcessExpert.FoundationEssentials.FaultContracts;
  using JaldeMex.ProcessExpert.Utilities.WPF;
  using System;
  using System.ComponentModel;
  using System.Diagnostics.CodeAnalysis;
  using System.Windows;

  /// <summary>
  /// Base class for all tree and grid items in the ClientEssentials
  /// </summary>
  /// <typeparam name="T"></typeparam>
  public abstract class GridItemViewModelBase<T> : InteractiveViewModelBase, IDeletable, IBusyIndicator, IRenamable, IPropertyGridEditIndicator, IIsBusy
      where T : IViewModel {
    /// <summary>
    /// Default Constructor
    /// </summary>
    /// <param name="model"></param>
    /// <param name="parent"></param>
    /// <param name="frame"></param>
    [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors", Justification = "OK")]
    protected GridItemViewModelBase(object model, T parent, IViewFrame frame)
        : base(model, frame) {
      this.ParentItemViewModel = parent;
      // Items start with editing cancelled; Rename clears this before opening the editor.
      this.CancelEditing = true;

      IIdentifiable identifiable = model as IIdentifiable;
      if (identifiable != null) {
        // Stays null when the model is not IIdentifiable.
        this.NodeIdentifier = identifiable.Identifier;
      }
    }

    /// <summary>
    /// Identifier for this node item, can be changed in grid view
    /// </summary>
    protected string NodeIdentifier { get; set; }

    private bool isbusy;
    /// <summary>
    /// Indicates that this item is executing an action which may not be refreshed in the UI.
    /// Set this value for the root view item.
    /// </summary>
    public bool IsBusy {
      get {
        return isbusy;
      }
      set {
        // The second test lets a resume fire even when isbusy already matches. For example,
        // suspending while busy leaves isbusy false and currentBusyState true, so Resume setting
        // true passes both checks and raises IsBusy again. Suspending while idle leaves both
        // false, so Resume(false) raises nothing.
        if (value != isbusy || value != this.currentBusyState) {
          isbusy = value;
          this.currentBusyState = value;
          this.RaiseViewModelPropertyChanged("IsBusy");
          this.OnIsBusyChanged();
        }
      }
    }

    bool currentBusyState;
    /// <summary>
    /// Called when IsBusy has changed
    /// </summary>
    protected virtual void OnIsBusyChanged() {
    }

    bool selected;
    /// <summary>
    /// Is the node is currently selected
    /// </summary>
    [RaisePropertyChanged]
    public bool IsSelected {
      get {
        return selected;
      }
      set {
        if (selected != value) {
          selected = value;
          this.RaiseViewModelPropertyChanged("IsSelected");
        }
      }
    }

    /// <summary>
    /// Is the member property of the object in a property grid?
    /// </summary>
    public bool IsEditingPropertyGrid {
      get;
      set;
    }

    /// <summary>
    /// Gets the Parent view model
    /// </summary>
    public T ParentItemViewModel {
      get;
      private set;
    }

    bool editing;

    /// <summary>
    /// Is the node currently editing the Identifier
    /// </summary>
    [RaisePropertyChanged]
    public virtual bool IsEditing {
      get {
        return editing;
      }
      set {
        if (editing != value) {
          editing = value;
          this.RaiseViewModelPropertyChanged("IsEditing");
        }
      }
    }

    bool cancelEditing;

    /// <summary>
    /// Is the node cancels editing the Identifier
    /// </summary>
    [RaisePropertyChanged]
    public virtual bool CancelEditing {
      get {
        return cancelEditing;
      }
      set {
        if (cancelEditing != value) {
          cancelEditing = value;
          this.RaiseViewModelPropertyChanged("CancelEditing");
        }
      }
    }

    bool beginEditing;
    /// <summary>
    /// Is the rename event got initiated either through right click or f2
    /// </summary>
    [RaisePropertyChanged]
    public bool BeginEditing {
      get {
        return beginEditing;
      }
      set {
        if (beginEditing != value) {
          beginEditing = value;
          this.RaiseViewModelPropertyChanged("BeginEditing");
        }
      }
    }

    /// <summary>
    /// Property to get whether the rename capacity of each element is enabled/disabled (True/False)
    /// </summary>
    public bool IsReadOnly {
      get {
        // Reflects only the first flag of CanRename, which is true by default.
        return this.CanRename().Item1;
      }
    }

    int editableColumnIndex = 0;
    /// <summary>
    /// Gets Or Sets the index of the editable column if there exists two
    /// </summary>
    [RaisePropertyChanged]
    public int EditableColumnIndex {
      get {
        return editableColumnIndex;
      }
      set {
        if (editableColumnIndex != value) {
          editableColumnIndex = value;
          this.RaiseViewModelPropertyChanged("EditableColumnIndex");
        }
      }
    }

    /// <summary>
    /// Gets or sets the identifier
    /// </summary>
    public virtual string Identifier {
      get {
        return this.NodeIdentifier;
      }
      set {
        // This only accepts a changed value when the property grid is editing or an in-place edit
        // is active. Assignments from any other source are ignored.
        if (this.NodeIdentifier != value && this.IsEditingPropertyGrid ||
          this.NodeIdentifier != value && this.IsEditing && !this.IsEditingPropertyGrid) {
          string identifier = value.Trim();
          // The input differs only by surrounding whitespace, for example "Pump1 " against
          // "Pump1". No command is sent; a short delayed refresh makes the bound text show the
          // stored name again.
          if (this.NodeIdentifier.Equals(identifier)) {
            this.AsyncRaiseViewModelPropertyChanged(10/*DebounceIntervalInMilliSeconds*/, Utilities.Property<string>.Name(() => Identifier));
            return;
          }
          this.IsBusy = true;
          // Set before the command runs so the UI shows the new name at once. The model keeps the
          // old name until the command succeeds, and the concurrency revert below relies on that.
          this.NodeIdentifier = identifier;
          var commandInvocation = this.UpdateItemIdentifier(identifier);
          commandInvocation.ProceedWith(args => {
            this.RemoveValidationErrors(Utilities.Property<string>.Name(() => Identifier));
            this.RaiseViewModelPropertyChanged<string>(() => Identifier);
          });
          commandInvocation.HandleFaults(args => {
            this.ValidateObject(args, Utilities.Property<string>.Name(() => Identifier));
            // Leaves the editor open so the user can correct the name that failed validation.
            this.IsEditing = true;
          });
          commandInvocation.OnInvocationCompleted(() => {
            // Only a ConcurrentUsageFault reverts the name. Other faults keep the rejected text
            // together with its validation error.
            if (commandInvocation.Result != null && commandInvocation.Result.Fault != null
                && commandInvocation.Result.Fault.GetType() == typeof(ConcurrentUsageFault)) {
              //concurrency fault revert back to previous value
              this.RemoveValidationErrors(Utilities.Property<string>.Name(() => Identifier));
              IIdentifiable identifiable = this.Model as IIdentifiable;
              if (identifiable != null) {
                this.NodeIdentifier = identifiable.Identifier; //revert back to previous value
              }
              this.RaiseViewModelPropertyChanged<string>(() => Identifier);
            }
            // Runs on every completion, success or fault, so the busy indicator set above is
            // always cleared.
            this.IsBusy = false;
          });
        }
      }
    }

    GraphicDesign graphicDesign;

    /// <summary>
    /// Gets or sets the graphic design of the GridItem
    /// </summary>
    [RaisePropertyChanged]
    public GraphicDesign GraphicDesign {
      get {
        return this.graphicDesign;
      }
      set {
        if (this.graphicDesign != value) {
          this.graphicDesign = value;
          this.RaiseViewModelPropertyChanged(Utilities.Property<GraphicDesign>.Name(() => this.GraphicDesign));
        }
      }
    }

    /// <summary>
    /// Get the confirmation message to be displayed to the user when Delete 
    /// action is executed on this IDeletable.
    /// </summary>
    /// <returns></returns>
    public virtual string ConfirmationMessage() {
      return string.Empty;
    }

    /// <summary>
    /// Get the confirmation title to be displayed to the user when Delete 
    /// action is executed on this IDeletable.
    /// </summary>
    /// <returns></returns>
    public virtual string ConfirmationTitle() {
      return TextResources.ActionDelete;
    }

    /// <summary>
    /// Boolean value indicating whether this resource can be deleted or not.
    /// </summary>
    /// <returns></returns>
    public virtual DeleteConfirmationData CanDelete() {
      return new DeleteConfirmationData() { CanDelete = true, IsVisible = true };
    }

    /// <summary>
    /// Get the deletor.
    /// </summary>
    /// <returns></returns>
    public virtual IDeletor GetDeletor() {
      // Returns null when the parent is not an IDeletor.
      return this.ParentItemViewModel as IDeletor;
    }

    /// <summary>
    /// Initiates in-place rename.
    /// </summary>
    public virtual void Rename() {
      this.CancelEditing = false;
      // Sets IsEditing at background dispatcher priority, after pending input and layout work.
      // CancelEditing is cleared first so the editor does not cancel as soon as it opens.
      DispatchHelper.DispatcherQueueBackground(() => {
        this.IsEditing = true;
      });
    }

    /// <summary>
    /// Cancels the Identifier edit
    /// </summary>
    /// <param name="propertyName"></param>
    public virtual void CancelRename(string propertyName) {
      // Only the Identifier property is reverted. If the model is not IIdentifiable, nothing is
      // reverted and its validation errors stay.
      if(propertyName == Utilities.Property<string>.Name(()=>Identifier)) {
        IIdentifiable identifiable = this.Model as IIdentifiable;
        if (identifiable != null) {
          this.NodeIdentifier = identifiable.Identifier; //revert back to previous value
          this.RemoveValidationErrors(propertyName); //revert back to original state
        }
      }
    }
    /// <summary>
    /// Boolean value indicating whether this resource can be renamed or not.
    /// </summary>
    /// <returns></returns>
    public virtual Tuple<bool, bool> CanRename() {
      return new Tuple<bool, bool>(true, true);
    }

    /// <summary>
    /// Updates the identifier of the item
    /// </summary>
    /// <param name="value"></param>
    protected virtual CommandInvocation UpdateItemIdentifier(string value) {
      // Sends the update through any network location; the caller attaches the success, fault and
      // completion handlers.
      return this.UpdateProperty<string>(() => Identifier, CommandInvokingEnvironments.AnyNetworkLocation, value, null);
    }
    /// <summary>
    /// Listens on all model property changes
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected override void OnModelPropertyChanged(object sender, PropertyChangedEventArgs e) {
      if (e.PropertyName == Utilities.Property<string>.Name(() => Identifier)) {
        //Identifier has been changed, update the node identifier
        Application.Current.Dispatcher.Invoke(() => {
          IIdentifiable identifiable = sender as IIdentifiable;
          if (identifiable != null) {
            this.NodeIdentifier = identifiable.Identifier;
          }
        });
      }

      // Called for every property, Identifier included, so base handling is never skipped.
      base.OnModelPropertyChanged(sender, e);
    }
    /// <summary>
    /// Suspends busy indicator
    /// </summary>
    public void SuspendBusyIndicator() {
      // Writes the field directly instead of going through IsBusy so that currentBusyState keeps
      // the pre-suspend value for ResumeBusyIndicator.
      this.currentBusyState = this.IsBusy;
      this.isbusy = false;
      this.OnIsBusyChanged();
      this.RaiseViewModelPropertyChanged<bool>(() => IsBusy);
    }

    /// <summary>
    /// Resumes the busy indicator
    /// </summary>
    public void ResumeBusyIndicator() {
      // Restores the state captured by SuspendBusyIndicator. This goes through the setter so that
      // listeners and OnIsBusyChanged run.
      this.IsBusy = this.currentBusyState;
    }
  }
}
