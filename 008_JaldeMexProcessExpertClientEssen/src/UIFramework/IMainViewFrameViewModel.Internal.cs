/*
 * Declares the internal contract of the main view frame view model. It covers login result events,
 * the default and notification workspaces, the split height and a primary-window flag. It also
 * covers opening a start page from creation parameters, reloading, listing frames by system and
 * checking frame ownership.
 */
using System;
using System.Collections.Generic;
using JaldeMex.ProcessExpert.ClientEssentials.ClientNotification;
using JaldeMex.ProcessExpert.Utilities;

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    internal interface IMainViewFrameViewModel
    {
        #region Events

        event EventHandler LoginSucceeded;

        event EventHandler LoginFailed;

        #endregion

        #region Properties
        IWorkspace DefaultWorkspace { get; }
        double SplitHeight { get; set; }
        IWorkspace NotificationWorkspace { get; }
        bool IsPrimary { get; set; }
        #endregion

        #region Methods
        IViewFrame OpenStartPage(FrameCreationParameters startPageParameters);
        void Reload();
        IEnumerable<IViewFrame> GetFramesBySystem(string system);
        bool OwnsFrame(Guid frameId);
        #endregion
    }
}
