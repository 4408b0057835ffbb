/*
 * Runs one folder's child loading on a BackgroundWorker and relays the folder's ChildrenUpdated
 * notifications as CollectionUpdated raised by this provider. BeginLoad subscribes to the folder,
 * hooks the folder's LoadChildren up as the worker's DoWork handler and starts the worker with an
 * ItemsLoaderArgs holding a shared ManualResetEvent. Pause and Resume reset and set that event.
 * When the worker finishes, errors are logged and LoadComplete is raised. Disposal asks the worker
 * to cancel, unhooks from each folder still alive and disposes the worker.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Threading;
// using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Telerik; (no such namespace; it would hide Telerik inside UIFramework)
using ILazyParentViewModel =
    JaldeMex.ProcessExpert.ClientEssentials.UIFramework.ILazyParentViewModel;

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    public class VirtualItemsProvider : Disposable
    {
        /// <summary>
        /// Folders are held by weak reference, so cleanup can only unsubscribe from those still
        /// alive. The list is Lazy, so it is built on the first BeginLoad or cleanup.
        /// </summary>
        private readonly Lazy<List<WeakReference>> loadedViewModels = new Lazy<List<WeakReference>>();
        private readonly BackgroundWorker gridInstanceLoader = new BackgroundWorker { WorkerSupportsCancellation = true };
        /// <summary>
        /// Created signalled, so a run starts unpaused. Cleanup also waits on this event, so while
        /// the provider is paused that wait lasts the full 1000 ms.
        /// </summary>
        private readonly ManualResetEvent cancelEvent = new ManualResetEvent(true);
        /// <summary>
        /// Never cleared, so BeginLoad succeeds only once per instance; a second call throws.
        /// </summary>
        private bool loading;

        public event NotifyCollectionChangedEventHandler CollectionUpdated;

        public event EventHandler LoadComplete;

        public void BeginLoad(ILazyParentViewModel folder)
        {
            if (loading)
            {
                throw new InvalidOperationException("Background loading has already begun.");
            }

            loading = true;
            folder.ChildrenUpdated += FolderLoaded;
            loadedViewModels.Value.Add(new WeakReference(folder));

            gridInstanceLoader.WorkerSupportsCancellation = true;
            gridInstanceLoader.DoWork += folder.LoadChildren;

            // Runs whether or not the work failed, so LoadComplete fires after errors too, with
            // null event args.
            gridInstanceLoader.RunWorkerCompleted += (sender, args) =>
                                                        {
                                                            if (args.Error != null)
                                                            {
                                                                ClientContext.Instance.Logger.LogException(LogLevel.Error, "Background loading failed!", args.Error);
                                                            }

                                                            if (LoadComplete != null)
                                                            {
                                                                LoadComplete(this, null);
                                                            }
                                                        };

            gridInstanceLoader.RunWorkerAsync(new ItemsLoaderArgs(cancelEvent));
        }

        private void FolderLoaded(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Propagate up
            if (CollectionUpdated != null)
            {
                CollectionUpdated(this, e);
            }
        }

        public void Pause()
        {
            cancelEvent.Reset();
        }

        public void Resume()
        {
            cancelEvent.Set();
        }

        protected override void CleanUpmanagedResources()
        {
            base.CleanUpmanagedResources();

            if (gridInstanceLoader.IsBusy)
            {
                gridInstanceLoader.CancelAsync();
                if (!cancelEvent.WaitOne(1000))
                {
                    ClientContext.Instance.Logger.Warn(System.Globalization.CultureInfo.InvariantCulture, "Waiting for instance loader cancel timed out at 1000ms");
                }
            }

            foreach (var viewModel in loadedViewModels.Value.Where(reference => reference.IsAlive && reference.Target is ILazyParentViewModel))
            {
                ((ILazyParentViewModel)viewModel.Target).ChildrenUpdated -= FolderLoaded;
            }

            gridInstanceLoader.Dispose();
        }
    }
}
