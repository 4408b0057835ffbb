/*
 * Wraps a Folder domain entity as an explorer tree item and exposes its alias, area and
 * description as bindable properties whose setters send changes to the server through
 * UpdateProperty with FullDuplex invocation. An alias or area change first runs a server query
 * with the folder as its only target. If that query reports assigned instances, a blocking Yes/No
 * dialog must be confirmed before the update is sent. IsBusy is raised when an edit starts and
 * cleared when the update finishes or the user declines. The class also provides copy data, delete
 * confirmation data, contextual help and an icon key, chosen from per-level user settings by the
 * folder's depth in the tree.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using JaldeMex.ProcessExpert.Application;
using JaldeMex.ProcessExpert.Application.FaultContracts;
using JaldeMex.ProcessExpert.Application.Queries;
using JaldeMex.ProcessExpert.ApplicationWorkArea.Explorer.Search;
using JaldeMex.ProcessExpert.ClientEssentials.Exceptions;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Explorer.ViewModels;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Extensions;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Interfaces;
using JaldeMex.ProcessExpert.CommonResources.Resources;
using TextResources = JaldeMex.ProcessExpert.CommonResources.Resources.TextResources;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.FaultContracts;
using JaldeMex.ProcessExpert.FoundationUtils;
using JaldeMex.ProcessExpert.Instantiation;
using JaldeMex.ProcessExpert.Utilities;
using CommonHelper = JaldeMex.ProcessExpert.InstantiationWorkArea.Helper.CommonHelper;


namespace JaldeMex.ProcessExpert.ApplicationWorkArea.Explorer
{
   public class FolderViewModel : BaseItemViewModel, ICopyable, IRenamable, IContextualHelpProvider
   {
      /// <summary>
      /// The same object that is passed to the base as Model, kept here with its Folder type so its
      /// members can be read without casting.
      /// </summary>
      private readonly Folder                   folder;
      /// <summary>
      /// Supplies the owner, the construction-time hierarchy level and the UserLevelSettings map
      /// that the icon selection reads.
      /// </summary>
      private readonly FolderViewModelConstructionInfo folderViewModelConstructionInfo;

      /// <summary>
      /// The owner is passed to the base with an "as" cast, so an owner that is not an
      /// IExplorerTreeItemViewModel reaches the base as a null parent.
      /// </summary>
      public FolderViewModel(Folder model, FolderViewModelConstructionInfo folderViewModelConstructionInfo, IViewFrame view)
         : base(model, folderViewModelConstructionInfo.Owner as IExplorerTreeItemViewModel, view)
      {
         this.folder = model;
         this.folderViewModelConstructionInfo = folderViewModelConstructionInfo;
      }

      public int FrameIndex { get; set; }

      public IWorkArea WorkArea { get; set; }

      public bool IsOpenedByRightClick { get; set; }

      #region Properties

      /// <summary>
      /// The setter ignores a value equal to the current alias, so an unchanged alias starts no
      /// query and never sets IsBusy.
      /// </summary>
      public string Alias
      {
         get
         {
            return folder.Alias;
         }
         set
         {
            if (folder.Alias != value)
            {
               SetFolderAlias(value);
            }
         }
      }

      /// <summary>
      /// Asks AreHierarchicalInstancesAssigned whether anything is assigned beneath this folder. If
      /// the result is not a ResultObject&lt;object&gt;, r is null and the alias is saved without
      /// asking.
      /// </summary>
      private void SetFolderAlias(string value)
      {
         IsBusy = true;
         var FolderList = new List<BaseEntity> { folder };
         Frame.DomainObjectService.ExecuteQuery(new AreHierarchicalInstancesAssigned { Target = FolderList }).
            ProceedWith(result =>
               {
                  var r = result as ResultObject<object>;
                  if (r != null && (bool)r.Result)
                  {
                     var message1 = string.Format(System.Globalization.CultureInfo.CurrentCulture, ApplicationWorkArea.Resources.ApplicationTextResources.SaveConfirmationMessage, Identifier) + "\n\n" + ApplicationWorkArea.Resources.ApplicationTextResources.FolderAreaChangeWarningMessage;
                     var message2 = string.Format(System.Globalization.CultureInfo.CurrentCulture,
                                                       "{0}: {1}", Identifier, ApplicationWorkArea.Resources.ApplicationTextResources.SaveChange);

                     // The dialog defaults to No. On decline, IsBusy is reset here because no
                     // update runs, and Alias is re-raised so the bound editor shows the model's
                     // unchanged value again.
                     if (ClientContext.Instance.Host.MessageService.ShowMessageBlockingAll(null, message1, message2, IconResourceKey, MessageBoxButton.YesNo, MessageBoxImage.Question,
                                                                                                MessageBoxResult.No) == MessageBoxResult.Yes)
                     {
                        SetAlias(value);
                     }
                     else
                     {
                        IsBusy = false;
                        RaiseViewModelPropertyChanged(() => Alias);
                     }
                  }
                  else
                  {
                     SetAlias(value);
                  }
               });
      }

      /// <summary>
      /// After the server accepts the alias, this collects the instances under an ApplicationFolder
      /// and passes them to the first IProjectManagerExtension found. If no such extension is
      /// registered, the null-conditional call does nothing.
      /// </summary>
      private void SetAlias(string value)
      {
         UpdateProperty(() => Alias, CommandInvokingEnvironments.FullDuplex, value)
            .ProceedWith(() =>
                            {
                               var instances = new List<long>();
                               var linkedInstances = new List<long>();
                               var applicationFolder = folder as ApplicationFolder;
                               if (applicationFolder != null)
                               {
                                  AddInstances(instances, linkedInstances, applicationFolder);
                               }

                               // Plain folders, and application folders with no instances at any
                               // depth, skip the extension notification.
                               if (instances.Any())
                               {
                                  (ClientContext.Instance.Host.AppExtension.GetExtensions().
                                      FirstOrDefault(ext => ext is IProjectManagerExtension) as IProjectManagerExtension)?.
                                      HandleInstanceChanges(instances, null, Frame, linkedInstances);
                               }
                            })
            .HandleFaults(args =>
                             {
                                // Only concurrency and validation faults are reported and the
                                // binding refreshed. IsBusy is cleared by OnInvocationCompleted in
                                // every case.
                                if (args.Fault is ConcurrentUsageFault || args.Fault is DataValidationFault)
                                {
                                   ClientExceptionHandler.HandleFault(args.Fault);
                                   RaiseViewModelPropertyChanged(() => Alias);
                                }
                             },true)
            .OnInvocationCompleted(() => {IsBusy = false;});
      }

      /// <summary>
      /// Walks the folder tree depth-first. It adds each instance's Key to instances and the linked
      /// and assigned instances of each one to linkedInstances, without removing duplicates. A
      /// subfolder that is not an ApplicationFolder arrives as null and is stopped by the check
      /// below.
      /// </summary>
      private static void AddInstances(List<long> instances, List<long> linkedInstances, ApplicationFolder applicationFolder)
      {
         if (applicationFolder != null)
         {
            instances.AddRange(applicationFolder.Instances.Select(x => x.Key));
            foreach (var instance in applicationFolder.Instances)
            {
               linkedInstances.AddRange(ApplicationUtilities.GetLinkedAndAssignedInstances(instance as ApplicationInstance));
            }
            applicationFolder.Folders.ForEach(folder => AddInstances(instances, linkedInstances, folder as ApplicationFolder));
         }
      }

      /// <summary>
      /// Is 0 for folders that are not ApplicationFolder.
      /// </summary>
      public int GraphicalLocation
      {
         get
         {
            var applicationFolder = folder as ApplicationFolder;
            var graphicalLocation = 0;
            if (applicationFolder != null)
            {
               graphicalLocation = applicationFolder.GraphicalLocation;
            }

            return graphicalLocation;
         }
      }

      /// <summary>
      /// An inherited area is shown in angle brackets. For example, a parent and child that both
      /// hold "North" display "&lt;North&gt;" on the child.
      /// </summary>
      public string Area
      {
         get
         {
            return IsAreaInherited ? string.Format(CultureInfo.CurrentCulture, "{0}{1}{2}", "<", folder.Area, ">") : folder.Area;
         }
         set
         {
            // The notification is raised before the comparison, so the displayed text is re-read
            // even when the value is unchanged.
            RaiseViewModelPropertyChanged("Area");
            if (folder.Area != value)
            {
               SetFolderArea(value);
            }
         }
      }

      /// <summary>
      /// True only when the parent is an ApplicationFolder whose non-blank area equals this
      /// folder's area.
      /// </summary>
      public bool IsAreaInherited
      {
         get
         {
            var parentFolder = folder.Parent;
            return !string.IsNullOrWhiteSpace(parentFolder.Area) && parentFolder is ApplicationFolder && parentFolder.Area == folder.Area;
         }
      }

      /// <summary>
      /// Same confirmation flow as SetFolderAlias, but using the IsAnyInstanceAssigned query. On
      /// decline only IsBusy is reset, since the Area setter has already raised its change
      /// notification.
      /// </summary>
      private void SetFolderArea(string value)
      {
         IsBusy = true;
         var FolderList = new List<BaseEntity> { folder };
         Frame.DomainObjectService.ExecuteQuery(new IsAnyInstanceAssigned { Target = FolderList }).
            ProceedWith(result =>
               {
                  var r = result as ResultObject<object>;
                  if (r != null && (bool)r.Result)
                  {
                     var message1 = string.Format(System.Globalization.CultureInfo.CurrentCulture, ApplicationWorkArea.Resources.ApplicationTextResources.SaveConfirmationMessage, Identifier) + "\n\n" + ApplicationWorkArea.Resources.ApplicationTextResources.FolderAreaChangeWarningMessage;
                     var message2 = string.Format(System.Globalization.CultureInfo.CurrentCulture,
                                                       "{0}: {1}", Identifier, ApplicationWorkArea.Resources.ApplicationTextResources.SaveChange);

                     if (ClientContext.Instance.Host.MessageService.ShowMessageBlockingAll(null, message1, message2, IconResourceKey, MessageBoxButton.YesNo,
                                                                                                    MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes)
                     {
                        SetAreaValue(value);
                     }
                     else
                     {
                        IsBusy = false;
                     }
                  }
                  else
                  {
                     SetAreaValue(value);
                  }
               });
      }

      private void SetAreaValue(string value)
      {
         // The model's area is captured before the update so it can be written back if the
         // server rejects the change.
         var oldvalue = folder.Area;
         // On success or fault IsBusy is cleared. OnInvocationCompleted clears it again as a final
         // step.
         UpdateProperty(() => Area, CommandInvokingEnvironments.FullDuplex, value).ProceedWith(args =>
         {
            IsBusy = false;
         }).HandleFaults(x =>
         {
            IsBusy = false;
            // This goes through the Area setter. If the model still holds oldvalue, it only
            // refreshes the binding; otherwise it starts another area update, with its own query,
            // back to oldvalue.
            Area = oldvalue;
            var areaFault = x.Fault as AreaNotUpdatedFault;
            if (areaFault != null)
            {
               var title = string.Format(System.Globalization.CultureInfo.CurrentUICulture, "{0}: {1}",
                                            Identifier, ApplicationWorkArea.Resources.ApplicationTextResources.UpdateColumnHeader);

               // The fault carries only an entity reference, so the entity is fetched from the
               // client object store to show its backslash-separated full path in the error text.
               var domainObject = (BaseEntity)ClientContext.Instance.Host.CommunicationObject.ObjectStore.
                  GetObject(areaFault.Entity, Guid.Empty);
               var message = string.Format(System.Globalization.CultureInfo.CurrentCulture,
                                               ApplicationWorkArea.Resources.ApplicationTextResources.AreaUpdationFailureDetailsMessage,
                                               areaFault.Message, domainObject.GetFullPathSeparatedByBackslash());
               ClientContext.Instance.Host.MessageService.ShowDetailedMessageBlockingAll(null, ApplicationWorkArea.Resources.ApplicationTextResources.AreaUpdationFailureMessage,
                                                                                                      message, title, IconResourceKey,
                                                                                                      MessageBoxButton.OK, MessageBoxImage.Error,
                                                                                                      MessageBoxResult.OK);
            }
         }).OnInvocationCompleted(() => { IsBusy = false; });
      }

      #endregion

      #region Public & Protected methods

      public override string Description
      {
         get
         {
            return folder.Description;
         }
         // There is no equality check, so every write sends an update. Only ConcurrentUsageFault
         // is reported and the binding refreshed; other faults are left to the second argument's
         // handling.
         set
         {
            IsBusy = true;
            UpdateProperty(() => Description, CommandInvokingEnvironments.FullDuplex, value).HandleFaults(args =>
            {
               if (args.Fault is ConcurrentUsageFault)
               {
                  ClientExceptionHandler.HandleFault(args.Fault);
                  RaiseViewModelPropertyChanged(() => Description);
               }
            },true).OnInvocationCompleted(() => { IsBusy = false; });
         }
      }

      public bool AllowCopy()
      {
         return true;
      }

      public long FindSystemKey()
      {
         // The key comes from the system that CommonHelper.FindSystem resolves for the current
         // frame.
         return CommonHelper.FindSystem(Frame).Key;
      }

      public string DisplayName { get; set; }

      public string FullPath { get; set; }

      public string CopyDataTextFormat()
      {
         // Joins identifier, database and the runtime type's full name with semicolons, for
         // example "F1;Db1;Namespace.ApplicationFolder".
         return folder.Identifier + ";" + folder.Database + ";" + folder.GetType();
      }

      public Entity CopyDataInternalFormat()
      {
         // Returns the live entity rather than a copy.
         return folder;
      }
      public override bool CanShowProperties()
      {
         // Prevents opening properties a second time while they are already shown.
         return !IsShowingProperties;
      }
       public override string ConfirmationMessage()
      {
         return string.Format(System.Globalization.CultureInfo.InvariantCulture,
                              TextResources.DeleteConfirmationMessage, DisplayTypeName);
                              
      }
       /// <summary>
       /// When the model's Identifier changes, it is copied to the view model's Identifier and
       /// DisplayName so the tree label follows. The local folder variable shadows the field.
       /// </summary>
       protected override void OnModelPropertyChanged(object sender, PropertyChangedEventArgs e)
       {
           base.OnModelPropertyChanged(sender, e);
           if (e.PropertyName == ViewModelHelpers.GetPropertyName(() => this.Identifier))
           {
               Folder folder = Model as Folder;
               if (folder!= null)
               {
                   this.Identifier =folder.Identifier;
                   DisplayName = this.Identifier;
               }
           }
       }
       public override string ConfirmationTitle()
      {
         return string.Format(System.Globalization.CultureInfo.InvariantCulture,
                              "{0}: {1}", Identifier, TextResources.ActionDelete);
                              
      }

      /// <summary>
      /// Deletion is always allowed. The root returns IsVisible false, and every other folder
      /// returns IsVisible true.
      /// </summary>
      public override DeleteConfirmationData CanDelete()
      { if (Model is ApplicationRoot )
         { return new DeleteConfirmationData() { IsVisible = false, CanDelete = true }; }
         else
            return new DeleteConfirmationData() { IsVisible = true, CanDelete = true };
      }

      protected override void OnHierarchyLevelChanged()
      {
         // Takes the larger of the construction-time level and the current level. For example,
         // construction level 2 and current level 1 gives 2. That level picks the icon from
         // UserLevelSettings, falling back to "Folder".
         HierarchyFromDomainRoot = (folderViewModelConstructionInfo.HierarchyLevel > HierarchyLevel) ? folderViewModelConstructionInfo.HierarchyLevel : HierarchyLevel;
         IconResourceKey = folderViewModelConstructionInfo.UserLevelSettings.ContainsKey(HierarchyFromDomainRoot) ? ApplicationUtilities.IconResourceKey(folderViewModelConstructionInfo.UserLevelSettings[HierarchyFromDomainRoot]) : "Folder";
      }

      public override string DisplayTypeName
      {
          get
          { return TextResources.Folder; }
      }

      #endregion Public & Protected methods

      #region IContextualHelpProvider Members

      public HelpContext GetHelpContext(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
      {
         // Returns one fixed help topic whatever the request.
         return new HelpContext("AE.Rootfolder", false, "");
      }

      public bool CanHandle(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
      {
         // Accepts only requests that carry no specific help item.
         return (item.HelpItem == null);
      }
      #endregion IContextualHelpProvider Members

      /// <summary>
      /// Counts depth by walking parents up to the root, so the root is 0 and its child is 1.
      /// Unlike OnHierarchyLevelChanged, it ignores the construction-time level.
      /// </summary>
      internal string GetIconKey()
      {
         var hierarchy = GetHierarchyLevel(this, 0);
         return !folderViewModelConstructionInfo.UserLevelSettings.ContainsKey(hierarchy)
                   ? "Folder"
                   : ApplicationUtilities.IconResourceKey(folderViewModelConstructionInfo.UserLevelSettings[hierarchy]);
      }

      [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate",
          Justification = "This should be a method")]
      private int GetHierarchyLevel(IExplorerTreeItemViewModel folderViewModel, int hierarchy)
      {
         // Adds one per parent link until a node with no parent is reached.
         return (folderViewModel.Parent != null) ? GetHierarchyLevel(folderViewModel.Parent, hierarchy + 1) : hierarchy;
      }

      public bool IsApplicationBrowserLoaded
      {
          // Casting Frame to IContextProvider and its ContextInfo to ApplicationExplorerContext
          // throws InvalidCastException if either is of another type.
          get { return ((ApplicationExplorerContext)((IContextProvider)Frame).ContextInfo).Editor.TreeViewBrowserViewModel.Loaded; }
      }
   }
}
