using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Explorer.ViewModels;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.TopologyWorkArea.Context;
using JaldeMex.ProcessExpert.TopologyWorkArea.Controls;
using JaldeMex.ProcessExpert.TopologyWorkArea.Explorer;
using JaldeMex.ProcessExpert.TopologyWorkArea.Resources;
using JaldeMex.ProcessExpert.Topology;
using JaldeMex.ProcessExpert.Systems;
using JaldeMex.ProcessExpert.Systems.Queries;
using Res = JaldeMex.ProcessExpert.CommonResources.Resources.TextResources;

namespace JaldeMex.ProcessExpert.TopologyWorkArea.Helper
{
    /// <summary>
    /// Helper class.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1724:TypeNamesShouldNotMatchNamespaces", Justification = "To reduce the conflicts between namespace and type CommonHelper.")]
    public static class CommonHelper
    {
        /// <summary>
        /// Opens the topology folder properties workspace.
        /// </summary>
        /// <param name="folderViewModel">The folder view model.</param>
        /// <returns>
        /// Topology Folder Properties workspace.
        /// </returns>
        public static IWorkspace OpenTopologyFolderPropertiesWorkspace(InnerContentContainerTreeItemViewModel folderViewModel)
        {
            // If the property is already opened, return the workspace with the property view
            IWorkspace workspace = folderViewModel.InnerWorkspace;
            // The properties view opens inside the folder's own inner workspace, so reopening
            // reuses that workspace instead of making a new one.
            workspace.InitialHeight = 263;
            workspace.EnableDragDropGlobalListeners = false;
            Entity model = (Entity)folderViewModel.Model;
            // The key is formatted with the invariant culture so the same folder always yields the
            // same frame key, whatever the user's locale.
            string key = model.Key.ToString(System.Globalization.CultureInfo.InvariantCulture);
            FrameCreationParameters frameparameters = new FrameCreationParameters(folderViewModel.Frame.System, folderViewModel.Frame.Domain, "FolderProperties", typeof(TopologyFolderPropertiesFrameContent), key, () => new TopologyFolderPropertiesFrameContent(folderViewModel));
            IViewFrame view = workspace.FirstOrDefaultWorkArea.OpenFrame(frameparameters);
            view.IsClosable = false;
            view.ViewTitle = Res.SWGeneral;
            view.LoadData();
            // The folder model is locked for viewing while its properties are shown.
            view.LockForViewing(model, "Editing Properties");
            return workspace;
        }

        /// <summary>
        /// Configure the Header Dialog.
        /// </summary>
        /// <param name="context">The Topology context.</param>
        /// <param name="dialog">Modal dialog with feedback.</param>
        public static void ConfigureHeaderDialog(TopologyContext context, ModalDialogWithFeedback dialog)
        {
            string resourceName = "TwsEquipment";
            string header = null;

            // A header is only derived when exactly one target is associated; with none or
            // several, the title falls back to the command header alone.
            if (dialog.AssociatedTargets != null && dialog.AssociatedTargets.Any() && dialog.AssociatedTargets.Count == 1)
            {
                object target = dialog.AssociatedTargets.First();
                // The simple type name is taken from the full type name by keeping the part after
                // the last dot, for example "A.B.TopologyFolder" gives "TopologyFolder".
                string objectName = target.GetType().ToString().Split('.').LastOrDefault();
                BaseEntity targetEntity = target as BaseEntity;
                if (targetEntity != null)
                {
                    header = dialog.Title = targetEntity.Identifier;
                }

                // Types not listed keep the equipment icon; a DomainRoot target takes its header
                // from the view title instead of its identifier.
                switch (objectName)
                {
                    case "TopologyFolder":
                        resourceName = "TwsFolder";
                        break;
                    case "StationNode":
                        resourceName = "TwsStationNode";
                        break;
                    case "DomainRoot":
                        header = dialog.Title = context.ViewFrame.ViewTitle;
                        break;
                }
            }

            dialog.IconPath = context.GetResource<UIElement>(resourceName);
            // With a header the title becomes the detail format filled with the header and command
            // header; without one only the command header is shown.
            dialog.Title = header != null ? string.Format(System.Globalization.CultureInfo.InvariantCulture, TopologyTextResources.DetailInformation, header, dialog.CommandHeader) : dialog.CommandHeader;
        }

        /// <summary>
        /// Updates the header dialog with header and all its properties.
        /// </summary>
        /// <param name="context">The Builder Context.</param>
        /// <param name="dialog">Modal dialog with feedback.</param>
        public static void UpdateHeaderDialog(TopologyContext context, ModalDialogWithFeedback dialog)
        {
            string header = context.ViewFrame.ViewTitle;
            // This formats with the current culture, whereas ConfigureHeaderDialog uses the
            // invariant culture for the same text.
            dialog.Title = header != null ? string.Format(System.Globalization.CultureInfo.CurrentCulture, TopologyTextResources.DetailInformation, header, dialog.CommandHeader) : dialog.CommandHeader;
        }

        /// <summary>
        /// Search the __System__ of the specified __TView FrameContainer__.
        /// This method is a wrapper over the GetCachedResult function.
        /// </summary>
        /// <param name="frame">The View frame of the Workarea.</param>
        /// <returns>The PE__umlSystem__ entity associated to the __TView FrameContainer__.</returns>
        public static PeSystem FindSystem(IViewFrame frame)
        {
            FrameContent frameContent = frame.Content;
            string frameSystem = frame.System;
            // The query targets the frame's system, and the result is cached under the same system
            // name.
            var queryinfo = new GetSystemFromNamespace() { Target = frame.System };
            return frameContent.GetCachedResult<PeSystem>(frameSystem, queryinfo);
        }
    }
}
