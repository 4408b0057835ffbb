/*
 * Tracks frame views by frame id through the FrameGuid attached property. Assigning a new id to a
 * Control records a weak reference to it and raises FrameViewRegistered, which FramesManager
 * handles to wire the view to its frame. Because the references are weak, registered views can
 * still be collected, and lookups skip entries whose target is gone. The remaining methods read or
 * change a registered view's content and resources by id, mostly only when the stored target is a
 * UserControl. UnregisterView drops the entry and strips the view's bindings and resources.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Diagnostics.CodeAnalysis;
using JaldeMex.ProcessExpert.Utilities;

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    using Application = System.Windows.Application;

    public static class FrameViewRegistrationService
    {
        /// <summary>
        /// Frame guid property registration
        /// </summary>
        public static readonly DependencyProperty FrameGuidProperty =
            DependencyProperty.RegisterAttached("FrameGuid",
                                                typeof(Guid),
                                                typeof(FrameViewRegistrationService),
                                                new PropertyMetadata(new Guid(), PropertyChangedCallback));
        /// <summary>
        /// Keyed by frame id, and only the first view registered for an id is kept. Entries leave
        /// only through UnregisterView, not when their target is collected.
        /// </summary>
        private static readonly Dictionary<Guid, WeakReference> FrameViews = new Dictionary<Guid, WeakReference>();
        public static event Action<Guid> FrameViewRegistered;

        private static void OnFrameViewRegistered(Guid e)
        {
            Action<Guid> handler = FrameViewRegistered;
            if (handler != null) handler(e);
        }

        [SuppressMessage("Microsoft.Design", "CA1011:ConsiderPassingBaseTypesAsParameters", Justification = "Reviewed. Suppression is OK here as this must only be set by FrameContent.")]
        public static Guid GetFrameGuid(UIElement source)
        {
            return (Guid)source.GetValue(FrameGuidProperty);
        }

        [SuppressMessage("Microsoft.Design", "CA1011:ConsiderPassingBaseTypesAsParameters", Justification = "Reviewed. Suppression is OK here as this must only be set by FrameContent.")]
        public static void SetFrameGuid(UIElement frameView, Guid frameId)
        {
            frameView.SetValue(FrameGuidProperty, frameId);
        }

        /// <summary>
        /// Reads the target before removing the entry. It then clears data context, style, template
        /// and resources on the UserControl and on its content Control, so the view no longer
        /// references view models or dictionaries. Unknown ids, collected targets and views that
        /// are not UserControls only lose the entry.
        /// </summary>
        public static void UnregisterView(Guid frameId)
        {
            lock (FrameViews)
            {
                if (FrameViews.ContainsKey(frameId))
                {
                    UserControl uc = FrameViews[frameId].Target as UserControl;
                    FrameViews.Remove(frameId);
                    if (uc != null)
                    {
                        WPFMemoryLeaksHelper.CleanupPropertyChangeTrackerMemoryLeaks(uc);
                        Control content = uc.Content as Control;
                        if (content != null)
                        {
                            content.DataContext = null;
                            content.Style = null;
                            content.Template = null;
                        }
                        if (uc.Resources != null)
                        {
                            uc.Resources.MergedDictionaries.Clear();
                            uc.Resources.Clear();
                        }
                        uc.DataContext = null;
                        uc.Style = null;
                        uc.Template = null;
                    }
                }
            }
        }

        /// <summary>
        /// Runs only when FrameGuid changes on an element, so setting the same id again does not
        /// re-register it. Non-Control elements and ids already present are ignored. The event is
        /// raised while the lock is held, and handlers run on the same thread. Monitor locks are
        /// reentrant, so those handlers may call back into this class.
        /// </summary>
        private static void PropertyChangedCallback(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
        {
            Control frameControl = dependencyObject as Control;
            Guid frameId = (Guid)dependencyPropertyChangedEventArgs.NewValue;

            if (frameControl == null)
            {
                return;
            }

            lock (FrameViews)
            {
                if (FrameViews.ContainsKey(frameId))
                {
                    return;
                }
                FrameViews.Add(frameId, new WeakReference(frameControl));
                OnFrameViewRegistered(frameId);
            }
        }

        /// <summary>
        /// Adds the dictionary to the view's merged dictionaries. A null dictionary, a collected
        /// view or a target that is not a Control leaves everything unchanged.
        /// </summary>
        public static void MergeResources(Guid frameId, ResourceDictionary resource)
        {
            if (resource == null)
            {
                return;
            }

            // Returns without merging when no view is registered for the id.
            WeakReference weakReference;
            if (!FrameViews.TryGetValue(frameId, out weakReference) || !weakReference.IsAlive)
            {
                return;
            }
            Control content = weakReference.Target as Control;
            if (content != null)
            {
                content.Resources.MergedDictionaries.Add(resource);
            }
        }

        /// <summary>
        /// Replaces the UserControl's Content. FramesManager uses this to push a frame's existing
        /// view into a newly registered view.
        /// </summary>
        public static void SetFrameContent(Guid frameId, Control content)
        {
            if (FrameViews.ContainsKey(frameId))
            {
                WeakReference weakReference = FrameViews[frameId];
                if (weakReference.IsAlive)
                {
                    var uc = weakReference.Target as UserControl;
                    if (uc != null)
                    {
                        uc.Content = content;
                    }
                }
            }
        }

        /// <summary>
        /// Returns null when the id is unknown, the view was collected, the target is not a
        /// UserControl or its content is not a Control.
        /// </summary>
        public static Control GetFrameContent(Guid frameId)
        {
            Control control = null;
            if (FrameViews.ContainsKey(frameId))
            {
                var weakReference = FrameViews[frameId];
                if (weakReference.IsAlive)
                {
                    var uc = weakReference.Target as UserControl;
                    if (uc != null)
                    {
                        control = uc.Content as Control;
                    }
                }
            }
            return control;
        }

        /// <summary>
        /// Searches the view's resource scope first. It falls back to the application resources
        /// when the id is unknown, the view is gone or the key is not found there.
        /// Application.Current is dereferenced in that fallback.
        /// </summary>
        public static object GetResource(Guid frameId, string resourceKey)
        {
            object res = null;
            if (FrameViews.ContainsKey(frameId))
            {
                WeakReference weakReference = FrameViews[frameId];
                if (weakReference.IsAlive)
                {
                    var fc = weakReference.Target as UserControl;
                    if (fc != null)
                    {
                        res = fc.TryFindResource(resourceKey);
                    }
                }
            }
            return res ?? Application.Current.TryFindResource(resourceKey);
        }

        /// <summary>
        /// Returns the view's own resource dictionary, or null under the same conditions as
        /// GetFrameContent.
        /// </summary>
        public static ResourceDictionary GetResources(Guid frameId)
        {
            if (FrameViews.ContainsKey(frameId))
            {
                WeakReference weakReference = FrameViews[frameId];
                if (weakReference.IsAlive)
                {
                    var fc = weakReference.Target as UserControl;
                    if (fc != null)
                    {
                        return fc.Resources;
                    }
                }
            }
            return null;
        }
   }
}
