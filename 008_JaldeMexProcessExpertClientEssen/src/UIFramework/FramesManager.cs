/*
 * Keeps a weakly referenced registry of view frames by FrameId. When FrameViewRegistrationService
 * reports a view registered under the same id, it links that frame to the view. RegisterFrame must
 * therefore run before the view's FrameGuid is set, because a view that registers first finds no
 * frame and is not wired up. Queries return live frames only, and UnregisterFrame drops both the
 * frame entry and the view entry.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    public static class FramesManager
    {
        [SuppressMessage("Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline", Justification = "Supression is OK here")]
        static FramesManager()
        {
            // The subscription is made the first time any member of this class is used, so views
            // registered before that point raise the event to no handler here.
            Frames = new Dictionary<Guid, WeakReference>();
            FrameViewRegistrationService.FrameViewRegistered += FrameViewRegistrationServiceOnFrameViewRegistered;
        }

        /// <summary>
        /// Called when the view is registered to associate it to the view model
        /// </summary>
        /// <param name="frameId"></param>
        private static void FrameViewRegistrationServiceOnFrameViewRegistered(Guid frameId)
        {
            // For a registered live frame, merges each resource provider's dictionary into the
            // view. It then either places the content's existing View into the view or, when the
            // content has none, adopts the view's current content as its View.
            lock (Frames)
            {
                if (!Frames.ContainsKey(frameId))
                {
                    return;
                }
                WeakReference weakReference = Frames[frameId];
                if (weakReference != null && weakReference.IsAlive)
                {
                    IViewFrame frame = weakReference.Target as IViewFrame;
                    if (frame != null)
                    {
                        foreach (var resourceProvider in frame.Content.ResourceProviders())
                        {
                            FrameViewRegistrationService.MergeResources(frameId, resourceProvider.Resources());
                        }
                        if (frame.Content.View != null)
                        {
                            FrameViewRegistrationService.SetFrameContent(frameId, frame.Content.View);
                        }
                        else
                        {
                            frame.Content.View = FrameViewRegistrationService.GetFrameContent(frameId);
                        }
                    }
                }
            }
        }

        //Caution for GC , look into theory of Weak Reference before modifications
        private static readonly Dictionary<Guid, WeakReference> Frames;

        public static IViewFrame GetFrame(Guid contentSignature)
        {
            IViewFrame frame = null;
            lock (Frames)
            {
                // If several live frames share the signature, the last one enumerated is returned.
                // Returns null when none match.
                foreach (var item in Frames.Where(entry => entry.Value.IsAlive).Select(entry => entry.Value.Target).OfType<IViewFrame>().Where(item => item.ContentSignature == contentSignature))
                {
                    frame = item;
                }
            }
            return frame;
        }

        //Caution for GC , look into theory of Weak Reference before modifications
        public static List<IViewFrame> GetAllFramesBySystem(string systemNamespace)
        {
            List<IViewFrame> frames = new List<IViewFrame>();

            lock (Frames)
            {
                // The system match ignores case. The returned list holds strong references, so
                // listed frames stay alive while the caller keeps it.
                frames.AddRange(from item in Frames.Where(entry => entry.Value.IsAlive)
                                                   .Select(entry => entry.Value.Target)
                                                   .OfType<IViewFrame>()
                                where String.Equals(item.System, systemNamespace, StringComparison.OrdinalIgnoreCase)
                                select item);
            }
            return frames;
        }

        //Caution for GC , look into theory of Weak Reference before modifications
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method")]
        public static List<IViewFrame> GetAllFrames()
        {
            List<IViewFrame> frames = new List<IViewFrame>();
            lock (Frames)
            {
                frames.AddRange(from item in Frames.Where(entry => entry.Value.IsAlive)
                                                   .Select(entry => entry.Value.Target)
                                                   .OfType<IViewFrame>()
                                select item);
            }
            return frames;
        }

        /// <summary>
        /// Null frames and ids already present are ignored, so the first frame registered under an
        /// id wins. Entries whose frame was collected stay until UnregisterFrame is called for that
        /// id.
        /// </summary>
        public static void RegisterFrame(IViewFrame frame)
        {
            if (frame != null)
            {
                lock (Frames)
                {
                    if (!Frames.ContainsKey(frame.FrameId))
                    {
                        Frames.Add(frame.FrameId, new WeakReference(frame));
                    }
                }
            }
        }

        /// <summary>
        /// Only ids registered here cause the matching view entry to be removed and cleaned up.
        /// </summary>
        public static void UnregisterFrame(Guid frameId)
        {
            lock (Frames)
            {
                if (Frames.ContainsKey(frameId))
                {
                    Frames.Remove(frameId);
                    FrameViewRegistrationService.UnregisterView(frameId);
                }
            }
        }
    }
}
