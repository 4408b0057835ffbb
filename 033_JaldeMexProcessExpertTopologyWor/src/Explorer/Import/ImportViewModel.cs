/*
 * Runs an import dialog that reads a catalog file, asks the server to compare it with the target,
 * lets the user choose how each conflicting equipment is resolved, and then uploads the updated
 * file and runs the import. GetOriginalCatalog loads the file and sends ImportSynchronize.
 * OnCatalogSynchronized checks the version and loads the returned catalog. Later,
 * OnCatalogGenerated merges the generated catalog into the file, uploads it and calls Import,
 * whose callback ImportFinished handles each fault. The overrideAll and renameAll flags are shared
 * state showing whether the pending conflicts share one resolution. Commands that change conflicts
 * first set IsLock and then queue their work on the dispatcher at background priority.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using System.Windows;
using System.Windows.Threading;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Design;
using JaldeMex.ProcessExpert.CommonResources.Resources;
using TextResources = JaldeMex.ProcessExpert.CommonResources.Resources.TextResources;
using JaldeMex.ProcessExpert.Core.Exceptions;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.FaultContracts;
using JaldeMex.ProcessExpert.TopologyWorkArea.Controls;
using JaldeMex.ProcessExpert.TopologyWorkArea.Helper;
using JaldeMex.ProcessExpert.TopologyWorkArea.Resources;
using JaldeMex.ProcessExpert.Topology;
using ClientExceptionHandler = JaldeMex.ProcessExpert.ClientEssentials.Exceptions.ClientExceptionHandler;
using ViewModelMessageServiceHelper = JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Helpers.ViewModelMessageServiceHelper;
using JaldeMex.ProcessExpert.TopologyWorkArea.Explorer.Catalog;
using CatalogCommands = JaldeMex.ProcessExpert.Topology.Commands.ExportImport;

using System.Globalization;
using JaldeMex.ProcessExpert.Utilities.MVVM;

namespace JaldeMex.ProcessExpert.TopologyWorkArea.Explorer.Import
{
    using Application = System.Windows.Application;

    public class ImportViewModel : CatalogDialogViewModel, IContextualHelpProvider
    {
        /// <summary>
        /// Gives access to the view model passed to the constructor; ImportFinished uses its Frame
        /// icon in the password failure message.
        /// </summary>
        public ViewModelBase ViewModel { get { return viewModel; } }

        /// <summary>
        /// Holds the last element returned by Sbk.GetCatalogsFromSbk; CheckVersion reads its
        /// Version value and does nothing while it is null.
        /// </summary>
        private XElement importDomain;

        #region Override Properties

        bool isAbsolutePath;

        /// <summary>
        /// The setter rewrites the root node name and every equipment's path before raising the
        /// change, so bindings read the new paths; GetCommand also reads this flag to decide
        /// whether a Target is sent.
        /// </summary>
        public override bool IsAbsolutePath
        {
            get { return isAbsolutePath; }
            set
            {
                isAbsolutePath = value;

                // Change the Equipments fullpath based on the IsAbsolutePath
                ParseEquipmentsAbsolutePath();

                RaiseViewModelPropertyChanged("IsAbsolutePath");
            }
        }

        /// <summary>
        /// The setter ignores the incoming value: any write toggles the state through
        /// CheckOverrideAllByUser, and code that needs a specific value calls SetOverrideAll
        /// instead.
        /// </summary>
        public override bool? OverrideAll
        {
            get { return overrideAll; }
            set { CheckOverrideAllByUser(); }
        }

        /// <summary>
        /// As with OverrideAll, a write toggles the state through CheckRenameAllByUser;
        /// SetRenameAll sets an exact value.
        /// </summary>
        public override bool? RenameAll
        {
            get { return renameAll; }
            set { CheckRenameAllByUser(); }
        }

        #endregion

        #region Nothing Todo

        // Sbk File to Import
        public string File { get; set; }
        #endregion

        #region Properties
        /// <summary>
        /// Three-state flags: true when the pending conflicts share this resolution, false when
        /// they don't, and null when CheckStatusRenameAndOverride finds several selected conflicts
        /// with mixed resolutions.
        /// </summary>
        bool? overrideAll = false;
        bool? renameAll = false;
        public virtual string DialogTitle
        {
            get { return TextResources.Import; }
        }

        protected string ConflictDialogTitle
        {
            get { return TextResources.ApplicationImportConflicts; }
        }

        private ViewModelBase viewModel;

        #endregion

        #region Constructor
        public ImportViewModel(ViewModelBase viewModelBase, IViewFrame frame, ModalDialogWithFeedback dialog, List<IBusyIndicator> allTargetBusyItems)
            : base(new List<Data.Entity>() { viewModelBase.Model as Data.Entity }, frame, dialog, allTargetBusyItems)
		{
            // Modify default configurations
            this.viewModel = viewModelBase;
            DialogDescription = Resources.TopologyTextResources.MsgxImportDialog;
            EmptyTreeListMessage = Resources.TopologyTextResources.MsgxEmptyImport;

			// Binding commands
			ShowConflictsCommand = new RelayCommand<object>(ConflictsCommand);
			// Despite the "All" in the command names, these handlers act only on checked items,
			// through SetSelectedConflictsAs; whole-list changes go through the OverrideAll and
			// RenameAll setters.
			SkipAllCommand = new RelayCommand<object>(SkipCommand);
			OverrideAllCommand = new RelayCommand<object>(OverrideCommand);
			RenameAllCommand = new RelayCommand<object>(RenameCommand);

			// Command
			ActionDescription = Resources.TopologyTextResources.Import;

            // Command Header
          Dialog.CommandHeader = DialogTitle;
        }

        #endregion

        #region Override Functions
        /// <summary>
        /// A non-null value also sets renameAll to its negation, so the two flags are never both
        /// true after this call; SetOverrideAll(true) gives override true and rename false, while
        /// null leaves renameAll unchanged.
        /// </summary>
        public override void SetOverrideAll(bool? value)
        {
            overrideAll = value;
            RaiseViewModelPropertyChanged("OverrideAll");
            if (value != null)
            {
                renameAll = !value;
                RaiseViewModelPropertyChanged("RenameAll");
            }
        }

        /// <summary>
        /// The switch is queued at background priority so the lock can take effect first;
        /// UpdateHeaderTitle runs straight away, before the queued switch, so IsConflictView still
        /// describes the view being left.
        /// </summary>
        private void ConflictsCommand(object args)
        {
            IsLock = true;
            // Lock all buttons, that's why the view is not switched immediately
            Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(SwitchConflicts));
            
            UpdateHeaderTitle();
        }

        // We need to update the header when the selection changes from are conflicts to add new tree
        private void UpdateHeaderTitle()
        {
            // Because the header is set before the switch, leaving the conflict view shows the
            // plain import title and entering it shows the conflict title.
            Dialog.CommandHeader = IsConflictView ? DialogTitle: ConflictDialogTitle;
            // Relocate the command header
            CommonHelper.UpdateHeaderDialog(Context, Dialog);    
        }
        
		/// <summary>
		/// Skip, Override and Rename all lock the view and then defer SetSelectedConflictsAs; the
		/// lock is released there, or in the identifier callback for Rename.
		/// </summary>
		private void SkipCommand(object args)
		{
			IsLock = true;
			// Lock all buttons, that's why the view is not switched immediately
			Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() =>
			{
                SetSelectedConflictsAs(CatalogItemConflict.Skip);
			}));
		}

        private void OverrideCommand( object args )
        {
            IsLock = true;
            // Lock all buttons, that's why the view is not switched immediately
            Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() =>
            {
                SetSelectedConflictsAs(CatalogItemConflict.Override);
            }));
        }

        private void RenameCommand(object args)
        {
            IsLock = true;
            // Lock all buttons, that's why the view is not switched immediately
            Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() =>
            {
                SetSelectedConflictsAs(CatalogItemConflict.Rename);
            }));
        }

        /// <summary>
        /// Toggles on the current flag. When it is true, eligible items become Skip. Otherwise
        /// eligible items become Override, and the flag turns true only if every item then holds
        /// Override or Skip. For example, a Resolve item and a Type item marked Rename: the Resolve
        /// item becomes Override, the Type item keeps Rename, and the flag stays false.
        /// </summary>
        private void CheckOverrideAllByUser()
        {
            if (overrideAll == true)
            {
                SetAllConflictsAs(CatalogItemConflict.Skip);
                // After skipping, this checks for pure Override, so the flag nearly always drops
                // to false; on an empty list All returns true and the flag stays true.
                if(!PlainCatalogEquipments.All(i => i.Conflict.Equals(CatalogItemConflict.Override)))
                {
                    overrideAll = false;
                    RaiseViewModelPropertyChanged("OverrideAll");
                }
            }
            else
            {
                SetAllConflictsAs(CatalogItemConflict.Override);
                if (AllEquipmentsSameConflict(CatalogItemConflict.Override))
                {
                    overrideAll = true;
                    RaiseViewModelPropertyChanged("OverrideAll");
                }
            }
           
            // Rename is cleared once no item holds anything other than Override or Skip, or when
            // every item is Skip.
            if (AllEquipmentsSameConflict(CatalogItemConflict.Override) || AllEquipmentsSameConflict(CatalogItemConflict.Skip))
            {                
                renameAll = false;
                RaiseViewModelPropertyChanged("RenameAll");
            }            
        }

        public override bool TargetIsRoot
        {
            get
            {
                // Whether the target is the domain root decides how the root node name and the
                // equipment paths are rewritten.
                return Target is DomainRoot;
            }
        }

        /// <summary>
        /// Renames the root node of Items and gives it the equipment icon when the path is absolute
        /// or the folder icon when it is relative, then rewrites the equipment paths under that
        /// name.
        /// </summary>
        private void ParseEquipmentsAbsolutePath()
        {
            var viewModelHierarchy = Items.FirstOrDefault();
            if(viewModelHierarchy != null)
            {                
                // The target's Identifier is used only when the path is relative and the target is
                // a non-root entity; in every other case the view title is used.
                viewModelHierarchy.NameToShow =  !IsAbsolutePath && Target != null && !(Target is DomainRoot) ? ((BaseEntity)Target).Identifier : Context.ViewFrame.ViewTitle;
                // TwsEquipment, TwsFolder
                GraphicDesign equipmentDesign = new GraphicDesign(typeof(CatalogHierarchyViewModel), typeof(CatalogHierarchyViewModel), "TwsEquipment");
                GraphicDesign folderDesign = new GraphicDesign(typeof(CatalogHierarchyViewModel), typeof(CatalogHierarchyViewModel), "TwsFolder");

                // Refresh root element icon
                viewModelHierarchy.GraphicDesign = IsAbsolutePath ? equipmentDesign : folderDesign;

                ParseEquipmentsPath(viewModelHierarchy.NameToShow);              
            }
        }

        /// <summary>
        /// Replaces the first segment of each FullPath: with name "X", "Old/Folder/Eq" becomes
        /// "X/Folder/Eq", and a path with no slash becomes just "X".
        /// </summary>
        private void ParseEquipmentsPath( string name )
        {
            var items = PlainCatalogEquipments.OfType<CatalogEquipmentViewModel>();
            foreach (var item in items)
            {
                var path = item.FullPath.Split( '/' );
                path[0] = name;
                item.FullPath = string.Join( "/", path );
            }
        }

        /// <summary>
        /// For a root target the loaded paths are left as they are; the two notifications make
        /// bindings that depend on the loaded equipments re-read them.
        /// </summary>
        protected override void PostLoadHierarchy()
        {
            base.PostLoadHierarchy();
            if(!(Target is DomainRoot))
            {
                ParseEquipmentsAbsolutePath();                
            }
            RaiseViewModelPropertyChanged("PlainConflictEquipments");
            RaiseViewModelPropertyChanged("IsDisabledCreateAll");
        }
		#endregion

        #region Implementation
        /// <summary>
        /// Mirrors SetOverrideAll: a non-null value also sets overrideAll to its negation.
        /// </summary>
        public override void SetRenameAll(bool? value)
        {
            renameAll = value;
            RaiseViewModelPropertyChanged("RenameAll");
            if (value != null)
            {
                overrideAll = !value;
                RaiseViewModelPropertyChanged("OverrideAll");
            }
        }

        /// <summary>
        /// Toggles on the current flag: true moves eligible items to Skip, and false or null moves
        /// them to Rename. The flag is set unconditionally, and overrideAll always ends as false.
        /// This path sets Conflict only and requests no new identifiers from the server, unlike
        /// RenameCommand.
        /// </summary>
        private void CheckRenameAllByUser()
        {
            if (renameAll == true)
            {
                SetAllConflictsAs(CatalogItemConflict.Skip);
                renameAll = false;
            }
            else
            {
                SetAllConflictsAs(CatalogItemConflict.Rename);
                renameAll = true;
            }
            RaiseViewModelPropertyChanged("RenameAll");

            overrideAll = false;
            RaiseViewModelPropertyChanged("OverrideAll");
          
        }

        /// <summary>
        /// Skip counts as a match for any conflict, and an empty list returns true; [Override,
        /// Skip] matches Override, while [Override, Rename] does not.
        /// </summary>
        public override bool AllEquipmentsSameConflict(CatalogItemConflict conflict)
        {
            return PlainCatalogEquipments.All(i => i.Conflict.Equals(conflict) || i.Conflict.Equals(CatalogItemConflict.Skip));
        }

        public override void CheckStatusRenameAndOverride()
        {
            // Only checked items that are not Matching and have a real conflict decide the flags.
            var equis = PlainCatalogEquipments.Where(i => i.IsChecked == true && i.Status != CatalogItemStatus.Matching && i.Conflict != CatalogItemConflict.None).ToList();

            // The count guards are needed because All is true on an empty list; with no such items
            // both flags end as false.
            if (equis.All(j => j.Conflict == CatalogItemConflict.Override) && equis.Count() > 0)
            {
                renameAll = false;
                overrideAll = true;
            }
            else if (equis.All(j => j.Conflict == CatalogItemConflict.Rename) && equis.Count() > 0)
            {
                renameAll = true;
                overrideAll = false;
            }
            else
            {
                // Mixed resolutions across two or more items give null (indeterminate); a single
                // item that is neither Override nor Rename, such as Skip, gives false for both
                // flags.
                if (equis.Count() > 1)
                {
                    overrideAll = renameAll = null;
                }
                else
                {
                    overrideAll = renameAll = false;
                }
            }
            RaiseViewModelPropertyChanged("RenameAll");
            RaiseViewModelPropertyChanged("OverrideAll");
        }

        /// <summary>
        /// Picks items with Resolve, Type or Exist status whose conflict differs from the requested
        /// one. Override is refused for Type and Exist items, and for Resolve items with IP
        /// conflicts, so those keep their current conflict.
        /// </summary>
        private void SetAllConflictsAs(CatalogItemConflict conflict)
        {
            var outOfCatalog = PlainCatalogEquipments.Where(item =>
            {
                if (item.Status == CatalogItemStatus.Resolve || item.Status == CatalogItemStatus.Type || item.Status == CatalogItemStatus.Exist)
                {
                    if (!item.Conflict.Equals(conflict))
                    {
                        // Types and equipments that exist in domain cannot be overridden
                        if (!(item.Status == CatalogItemStatus.Type && conflict == CatalogItemConflict.Override))
                        {
                            if (!(item.Status == CatalogItemStatus.Exist && conflict == CatalogItemConflict.Override))
                            {
                                // It will not be possible to make an equipment as override when has IP conflicts
                                return !(item.HasIpConflicts && item.Status == CatalogItemStatus.Resolve && conflict == CatalogItemConflict.Override);
                            }
                        }
                    }
                }

                return false;
            });

            foreach (var item in outOfCatalog)
            {
                // Setting None unchecks the item; any other conflict checks it, so it takes part
                // in the import.
                item.IsChecked = conflict == CatalogItemConflict.None ? false : true;
                item.Conflict = conflict;
            }
        }

        private void SetSelectedConflictsAs(CatalogItemConflict conflict)
        {
            // The list is materialized because the same list is passed as callback state for
            // Rename, where its item order must match the returned identifiers.
            var selectedOutOfCatalog = PlainCatalogEquipments.Where(item =>
            {
                if (item.IsChecked == true)
                {
                    if (!item.Conflict.Equals(conflict))
                    {
                        return item.Status == CatalogItemStatus.Resolve || item.Status == CatalogItemStatus.Type || item.Status == CatalogItemStatus.Exist;
                    }
                }

                return false;
            }).ToList();

            // In the selection there are types that cannot be overridden                      
            if (conflict == CatalogItemConflict.Rename)
            {
                // Names and types are collected in the order of selectedOutOfCatalog;
                // OnGenerateEquipmentsIdentifiers maps the returned identifiers back by that same
                // position.
                var identifiers = new List<string>();
                var types = new List<string>();
                foreach (var item in selectedOutOfCatalog)
                {
                    identifiers.Add(item.NameToShow);
                    types.Add(item.Type);                    
                }

                // The lock stays on until the server replies with the generated identifiers.
                Context.Execute(new CatalogCommands.GenerateEquipmentsIdentifiers() { Identifier = identifiers, Type = types }, OnGenerateEquipmentsIdentifiers, selectedOutOfCatalog);
            }
            else
            {
                // Here only Type items are excluded from Override.
                var selecteds = selectedOutOfCatalog.Where(item => conflict != CatalogItemConflict.Override || item.Status != CatalogItemStatus.Type);
                foreach (var item in selecteds)
                {
                    item.Conflict = conflict;
                }

                // Releases the lock taken by the command handler, for the non-rename branch only.
                IsLock = false;
            }
        }
        /// <summary>
        /// Connects with the service and obtains the original Sbk
        /// </summary>
		protected override void GetOriginalCatalog()
		{
            // The view title serves as the catalog name for Sbk.Load when no File was set
            // beforehand.
            var currentCatalog = Context.ViewFrame.ViewTitle;

            var results = new List<XElement>();

            if (File == null)
            {
                // Load the Sbk of the current area
                File = Sbk.Load( currentCatalog );
            }

            // Null when cancel the open dialog
            if (File == null)
            {
                // ErrorState marks the load as failed; each early return below sets it the same
                // way.
                ErrorState = true;
                return;
            }

            // Only FileFormatException is caught and shown; any other exception propagates.
            try
            {
                // Get current Domain element and whether exists the target area 
                results = Sbk.GetCatalogsFromSbk(File);
            }
            catch (FileFormatException ex)
            {
                ViewModelMessageServiceHelper.ShowMessageBlockingAll(this, ex.Message, TextResources.TopologyExplorerImportError, "TwsEquipment", MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.OK, false);
                ErrorState = true;
                return;
            }

            if (results == null)
            {
                ViewModelMessageServiceHelper.ShowMessageBlockingAll(this, TopologyTextResources.MsgxErrorxImport, TextResources.TopologyExplorerImportError, "TwsEquipment", MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.OK, false);
                ErrorState = true;
                return;
            }

            // Possible there wasn't catalog in the Sbk
            var originalCatalog = results.FirstOrDefault();
            // The first element is the catalog and the last is the domain; when only one element
            // is returned, both refer to it.
            importDomain = results.LastOrDefault();
            if (originalCatalog == null)
            {
                ViewModelMessageServiceHelper.ShowMessageBlockingAll(this, TopologyTextResources.MsgxImportxError, TextResources.LabelError, "TwsEquipment", MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.OK, false);
                ErrorState = true;
                return;
            }

            // Call to the sever to re-calculate conflicts based on the new catalog
            Context.Execute(new CatalogCommands.ImportSynchronize() { Catalog = originalCatalog }, OnCatalogSynchronized);  
		}

        /// <summary>
        /// Calls to the service and then to load the catalog received after the synchronization
        /// </summary>
        void OnCatalogSynchronized(CommandInvocation invocation, object[] e)
        {
            // A missing or failed result returns silently, without setting ErrorState.
            try
            {
                // Validate command
                if (invocation.Result == null || !invocation.Result.IsSuccess)
                {
                    return;
                }

                // The cast assumes the synchronize command returns a ResultObject<XElement>.
                var resultData = ((ResultObject<XElement>)invocation.Result).Result;

                // The version is checked before loading, so ErrorMessage and IsButtonEnabled are
                // already set when the catalog appears; a malformed version string throws and
                // reaches the catch below.
                CheckVersion();

                // Process the mergedEquipments to show
                LoadCatalog( resultData, null );
            }
            catch (Exception)
            {
                // Need to close the dialog
                CloseDialog();
                // The dialog is closed first, and the exception is rethrown with its original
                // stack.
                throw;
            }
        }

        // Only when done without errors
        protected override void OnCatalogGenerated(XElement catalog)
        {
            // Merges the generated catalog into File, uploads the result, and passes the server
            // path to Import.
            Sbk.Upload(Sbk.Update(File, catalog), Import);
        }

        protected virtual UserCommand GetCommand(string serverFile)
        {
            // With an absolute path no Target is sent, so the import is not tied to the selected
            // entity.
            return new CatalogCommands.Import() { ImportFile = serverFile, Target = IsAbsolutePath ? null : Target };
        }

        /// <summary>
        /// Runs the import command of the uploaded file; ImportFinished handles its result.
        /// </summary>
        /// <param name="serverFile">The server path of the uploaded file.</param>
        protected void Import(string serverFile)
        {
            // The dialog cannot be closed and the view stays locked until ImportFinished restores
            // both.
            Dialog.CanUserClose = false;
            IsLock = true;
            Context.Execute(GetCommand(serverFile), ImportFinished);
        }

        void ImportFinished(CommandInvocation invocation, object[] e)
        {
            // Closing and the lock are restored first, so every branch below leaves the dialog
            // usable.
            Dialog.CanUserClose = true;
            IsLock = false;
            // An abort fault ends quietly, with no message, and the dialog stays open.
            if (invocation.Result != null && invocation.Result.Fault is AbortFault)
            {
                return;
            }

            if (invocation.Result != null && invocation.Result.Fault is VerifySafetyPasswordsFault)
            {
                ViewModelMessageServiceHelper.ShowDetailedMessageBlockingAll(this, 
                    string.Format(CultureInfo.CurrentCulture, TextResources.TopologyImportFailureMessage, Context.ViewFrame.ViewTitle),
                    invocation.Result.Fault.Message,
                    string.Format(CultureInfo.CurrentCulture, "{0}: {1}", Context.ViewFrame.ViewTitle, TextResources.Import),
                    viewModel.Frame.IconResourceKey,
                    MessageBoxButton.OK,
                    MessageBoxImage.Error,
                    MessageBoxResult.OK);
                return;
            }

            if (invocation.Result == null || !invocation.Result.IsSuccess)
            {
                if (invocation.Result != null && invocation.Result.Fault is CatalogCommands.ExportImportFault)
                {
                    // This fault shows a warning with the failure reason and then reloads the
                    // catalog.
                    ViewModelMessageServiceHelper.ShowDetailedMessageBlockingAll(this, TopologyTextResources.EquipmentsNotFound, invocation.Result != null ? invocation.Result.ReasonForFailure : null,
                    TopologyTextResources.Warning, "TwsEquipment", MessageBoxButton.OK, MessageBoxImage.Warning, MessageBoxResult.OK);

                    // It's necesarry recalculate all dependents for the coexistence of catalog equipments and other equipments not in catalog
                    GetOriginalCatalog();
                    return;
                }
 
                if (invocation.Result != null && invocation.Result.Fault is ConcurrentUsageFault)
                {                    
                    ClientExceptionHandler.ShowConcurrentUsageFault(invocation.Result.Fault as ConcurrentUsageFault);
                    return;
                }

                // A null result shows no message and leaves the dialog open.
                if (invocation.Result != null)
                {
                    ViewModelMessageServiceHelper.ShowMessageBlockingAll(this, invocation.Result.ReasonForFailure, TextResources.LabelError, "TwsEquipment", MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.OK, false);
                }
            }
            else
            {
                // Only a successful import closes the dialog, with an OK result.
                CloseDialog(MessageBoxResult.OK);               
            }
        }

        /// <summary>
        /// arg[0] is the selected list sent as state from SetSelectedConflictsAs. For example, with
        /// equipments [A, B] and identifiers ["A1", "B1"], A.Rename becomes "A1". The lock is
        /// released whether or not the call succeeded.
        /// </summary>
        private void OnGenerateEquipmentsIdentifiers(CommandInvocation invocation, object[] arg)
        {
            if (invocation.Result != null && invocation.Result.IsSuccess)
            {
                var result = invocation.Result as ResultObject<List<string>>;
                if (result != null)
                {
                    var identifiers = result.Result;
                    var equipments = arg[0] as IList;
                    if (equipments != null)
                    {
                        foreach (CatalogEquipmentViewModel equipment in equipments)
                        {                            
                            equipment.Conflict = CatalogItemConflict.Rename;
                            // Modify the Rename of the equipment with the new identifier
                            equipment.Rename = identifiers[equipments.IndexOf( equipment )];                            
                        }
                    }
                }
            }
            IsLock = false;
        }
        #endregion

        #region Overrides

        /// <summary>
        /// In the conflict view, Cancel goes back to the tree instead of closing the dialog.
        /// </summary>
        protected override void Cancel(object args)
        {            
            if (IsConflictView)
            {
                IsLock = true;
                // Lock all buttons, that's why the view is not switched immediately
                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(SwitchConflicts));

                UpdateHeaderTitle();
            }
            else
            {
                base.Cancel(args);
            }         
        }
        #endregion

        #region Private
        void CheckVersion()
        {
            if (importDomain == null)
            {
                return;
            }
            var currentVersion = new Version(FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).FileVersion);           
            var importVersion = XCatalog.GetValue(importDomain, "Version");

            if (!string.IsNullOrEmpty(importVersion))
            {                
                var catalogVersion = new Version(importVersion);
                if (currentVersion.Major != catalogVersion.Major || currentVersion.Minor != catalogVersion.Minor || currentVersion.MajorRevision != catalogVersion.MajorRevision)
                {
                    ErrorMessage = string.Format(CultureInfo.CurrentCulture, TopologyTextResources.VersionInformation, TopologyTextResources.MsgxImportxVersionConflict, importVersion);

                    IsButtonEnabled = false;
                }
            }
            else
            {
                // A missing version is treated the same as a mismatch: the action button is
                // disabled.
                IsButtonEnabled = false;
                ErrorMessage = TopologyTextResources.MsgxImportxVersionConflict;
            }
        }

        /// <summary>
        /// Sets IsBusy to false on every target busy indicator when the list exists.
        /// </summary>
        private void ReleaseBusyIndicators()
        {
            if (AllTargetBusyItems != null)
            {
                AllTargetBusyItems.ForEach(x => x.IsBusy = false);
            }
        }
        #endregion

        #region IContextualHelpProvider Implementation
        public virtual HelpContext GetHelpContext(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            // Always returns the import dialog's help key, whatever item is asked for.
            return new HelpContext("TE.ImportDialog", false, "");
        }

        public bool CanHandle(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            // Accepts every help request, so GetHelpContext answers for the whole dialog.
            return true;
        }
        #endregion
    }
}
