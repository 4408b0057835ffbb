/*
 * Main view frame variant that shows a single work frame full screen and returns it to where it
 * came from on close. The constructor disables external item drop and switches the workspace to
 * full screen. PutBack moves the first work frame back beside the replacement frame or onto the
 * original workspace, closes the replacement and restores the drop flag. Closing is vetoed while
 * the frame's WrapContainerViewModel still has an extracted window open.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows.Controls;

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    internal class FullScreenMainViewFrame : MainViewFrameViewModel
    {
        private readonly Workspace originalWorkspace;
        private WorkFrame replacementFrame;
        private readonly bool originalAllowDragItemOut;
        
        /// <summary>
        /// Looks only at the first frame. When its content has an open extracted window, this asks
        /// that window to close and vetoes the current close, so closing must be attempted again.
        /// </summary>
        public override bool CanClose()
        {
            if (this.MainWorkspace != null && this.MainWorkspace.AllFrames.Any())
            {
                var frame = this.MainWorkspace.AllFrames.FirstOrDefault();

                if (frame != null)
                {
                    var viewModel = frame.Content as WrapContainerViewModel;
                    if (viewModel != null && viewModel.HideRetractButton && !viewModel.IsSaveCalledFromExtractedWindow)
                    {
                        viewModel.CloseExtracted();
                        return false;
                    }
                }
            }

            return true;
        }

        internal override ClosureResult Close()
        {
            PutBack();
            return base.Close();
        }

        public override ClosureResult TryClose()
        {
            // The frame stays here while an extracted window is open, so CanClose can still find it.
            if (!HasOpenExtractedWindow())
            {
                PutBack();
            }
            return base.TryClose();
        }

        private bool HasOpenExtractedWindow()
        {
            if (this.MainWorkspace == null)
            {
                return false;
            }
            var frame = this.MainWorkspace.AllFrames.FirstOrDefault();
            var viewModel = frame != null ? frame.Content as WrapContainerViewModel : null;
            return viewModel != null && viewModel.HideRetractButton && !viewModel.IsSaveCalledFromExtractedWindow;
        }

        /// <summary>
        /// The frame is removed from its full-screen owner before it is attached elsewhere. With a
        /// replacement frame it goes to that frame's index in the replacement's owner; otherwise it
        /// goes to the original workspace at position int.MaxValue. Clearing replacementFrame keeps
        /// a second call from closing the replacement again.
        /// </summary>
        private void PutBack()
        {
            WorkFrame wf = this.MainWorkspace.InternalDefaultWorkArea.WorkFrames.FirstOrDefault();
            if (wf != null)
            {
                wf.Owner.RemoveFrame(wf);
                if (replacementFrame != null)
                {
                    replacementFrame.Owner.AttachFrame(wf, replacementFrame.Index);
                }
                else
                {
                    originalWorkspace.AddWorkFrame(wf, int.MaxValue);
                }
            }
            if (replacementFrame != null)
            {
                replacementFrame.Close(true);
                replacementFrame = null;
            }
            MainWorkspace.AllowExternalItemDrop = originalAllowDragItemOut;
        }

        /// <summary>
        /// The arguments must be the concrete Workspace and WorkFrame types, or the casts throw.
        /// The drop flag is read after the base constructor has created MainWorkspace, and PutBack
        /// later restores this value.
        /// </summary>
        public FullScreenMainViewFrame(IClientHost host, IWorkspace originalWorkspace, IViewFrame replacementFrame)
            : base(host)
        {
            this.originalWorkspace = (Workspace)originalWorkspace;
            this.replacementFrame = (WorkFrame)replacementFrame;
            originalAllowDragItemOut = MainWorkspace.AllowExternalItemDrop;
            MainWorkspace.AllowExternalItemDrop = false;
            MainWorkspace.SetFullScreen();
        }
    }
}
