/*
 * Copies the selected items to the clipboard as a list of CopyPasteDataItem records. Targets
 * wrapped in LazyItemViewModel are unwrapped to their inner view models, and each unwrapped target
 * is treated as ICopyable. CanExecute blocks the copy when the context menu helper disables the
 * option, when selected folders come from different databases, or when any target refuses to be
 * copied. ValidateVisibility hides the command for lazy items that have no parent.
 */
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using System.Linq;
using JaldeMex.ProcessExpert.CommonResources.Resources;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Helpers;
using System.Collections.Generic;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Interfaces;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Explorer.ViewModels;
using JaldeMex.ProcessExpert.Repository;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Explorer;
using JaldeMex.ProcessExpert.CommonResources.Enums;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Core.DataObjects;

namespace JaldeMex.ProcessExpert.ClientEssentials.Commands
{
    /// <summary>
    /// The command is offered for lazy tree items and for any ICopyable, shares the Copy behavior
    /// group and is bound to Ctrl+C.
    /// </summary>
    [CommandBinding(typeof(LazyItemViewModel), ApplicableTriggers = CommandTriggers.AllowUser,
        ApplicableEnvironments = CommandInvokingEnvironments.Desktop, BehaviorSelectionHint = "",
        DisplayCategory = 99, DisplayOrder = (int)ContextMenuOrder.Copy,
        SharedBehaviorGroup = "Copy")]
    [KeyInputGestureBinding(ModifierKeys.Control, KeyData.C)]
    [CommandBinding(typeof(ICopyable), ApplicableTriggers = CommandTriggers.AllowUser,
     ApplicableEnvironments = CommandInvokingEnvironments.Desktop, BehaviorSelectionHint = "",
     DisplayCategory = 99, DisplayOrder = (int)ContextMenuOrder.Copy,
     SharedBehaviorGroup = "Copy")]
    public class CopyCommand : StaticMultitargetCommand
    {

        /// <summary>
        /// Built anew on each read in AllTargets order, so the first entry matches the first
        /// selected target.
        /// </summary>
        List<object> CommandTargets
        {
            get
            {
                List<object> airlist = new List<object>();
                foreach (object opco in AllTargets)
                {
                    var lazyItem = opco as LazyItemViewModel;
                    airlist.Add(lazyItem != null ? lazyItem.ViewModel : opco);

                }
                return airlist;
            }

        }
        public override bool CanExecute()
        {
            if (!ContextMenuHelper.EnableContextMenuOption(Target))
            {
                return false;
            }

            if (CheckIfItemsAreSelectedFromDifferentDatabase())
            {
                return false; 
            }
            
            // Cast throws if any unwrapped target is not ICopyable, and an empty selection passes
            // All.
            return this.CommandTargets.Cast<ICopyable>().All(target => target.AllowCopy());
        }

        public override Result Execute()
        {
            // The system key of the first target is stamped on every copied item, so all items
            // share it.
            long systemKey = ((ICopyable)CommandTargets[0]).FindSystemKey();

            // Each item records the target's name and path together with the key, the database and
            // the runtime type name of the data returned by CopyDataInternalFormat.
            var result = CommandTargets.Select(target => new
            {
                target,
                data = ((ICopyable)target).CopyDataInternalFormat()
            })
            .Select(item => new CopyPasteDataItem()
            {  
                Identifier = ((ICopyable)item.target).DisplayName, 
                FullPath = ((ICopyable)item.target).FullPath,
                Key = item.data.Key,
                System = item.data.Database, 
                SystemKey = systemKey, 
                Type = item.data.GetType().ToString()
            });

            // ToList runs the deferred query, which calls CopyDataInternalFormat once per target.
            var copiedData = result.ToList();
            if (copiedData.Any())
            {
                CopyPasteHelper.CopyDataToClipboard(copiedData, null);
            }

            // Reports success whether or not anything was put on the clipboard.
            return new Result() { IsSuccess = true };
        }
        
        public override void Initialize()
        {
            this.DisplayName = TextResources.ActionCopy;
            this.IconResourceKey = "IxCopy";
            this.AdditionalInfo = TextResources.ActionCopy;
        }
        
        /// <summary>
        /// A lazy item without a parent, whether among all targets or as the primary target, hides
        /// the command; otherwise it is visible.
        /// </summary>
        public override void ValidateVisibility()
        {
            var selectedLazyTarget = this.Target as LazyItemViewModel;
            foreach (var target in this.AllTargets)
            {
                var item = target as LazyItemViewModel;
                if (item != null)
                {
                    if (item.Parent == null)
                    {
                        IsVisible = false;
                        return;
                    }
                }
            }
            if (selectedLazyTarget != null)
            {
                if (selectedLazyTarget.Parent == null)
                {
                    IsVisible = false;
                    return;
                }
            }
            IsVisible = true; 
        }

        /// <summary>
        /// Returns true only when two or more targets of one runtime type include folders whose
        /// Database names differ: folders in A, A and B give true. Mixed target types return false
        /// at once, and targets other than ExplorerTreeItemViewModel items holding a Folder are
        /// ignored.
        /// </summary>
        private bool CheckIfItemsAreSelectedFromDifferentDatabase()
        {
            object systemKey = null;
            string systemName = string.Empty;
            bool diffDatabase = false;
            if (AllTargets.Count > 1)
            {
               if(AllTargets.Any(x=>x.GetType() != AllTargets.First().GetType()))
               {
                   return false; 
               }
               
               foreach (object opco in AllTargets)
               {
                   var treeItem = opco as ExplorerTreeItemViewModel;
                   if (treeItem != null && treeItem.Model is Folder)
                   {
                       Folder model = (Folder)treeItem.Model;
                       // The first folder found sets the reference database, and each later folder
                       // is compared with it by name.
                       if (systemKey == null)
                       {
                           systemKey = model.Key;
                           systemName = model.Database;
                       }
                       else if (systemName != model.Database)
                       {
                           diffDatabase = true;  
                       }
                   }
               }
            }

            return diffDatabase; 
        }
    }
}
