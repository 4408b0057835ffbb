namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Utilities.Extensions;

    /// <summary>
    /// This is the data that will be passed over in DragEventArgs.
    /// </summary>
    internal class DragDataContainer
    {
        #region Fields
        /// <summary>
        /// Holds the collection of dragged WorkFrame instances
        /// </summary>
        private readonly List<WeakReference<WorkFrame>> frames = new List<WeakReference<WorkFrame>>();

        /// <summary>
        /// Holds the collection of dragged WorkArea instances
        /// </summary>
        private readonly List<WeakReference<WorkArea>> areas = new List<WeakReference<WorkArea>>();

        /// <summary>
        /// Holds the collection of dragged object instances
        /// </summary>
        private readonly List<WeakReference> objects = new List<WeakReference>();
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="DragDataContainer" /> class.
        /// </summary>
        /// <param name="frame">WorkFrame.</param>
        public DragDataContainer(WorkFrame frame)
        {
            // Weak references keep a pending drag from keeping closed frames, areas or items
            // alive.
            this.frames.Add(new WeakReference<WorkFrame>(frame));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DragDataContainer" /> class.
        /// </summary>
        /// <param name="frameList">IEnumerable of the WorkFrame instances.</param>
        public DragDataContainer(IEnumerable<WorkFrame> frameList)
        {
            this.frames.AddRange(frameList.Select(f => new WeakReference<WorkFrame>(f)));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DragDataContainer" /> class.
        /// </summary>
        /// <param name="area">WorkArea.</param>
        public DragDataContainer(WorkArea area)
        {
            this.areas.Add(new WeakReference<WorkArea>(area));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DragDataContainer" /> class.
        /// </summary>
        /// <param name="areaList">IEnumerable of the WorkArea instances.</param>
        public DragDataContainer(IEnumerable<WorkArea> areaList)
        {
            this.areas.AddRange(areaList.Select(a => new WeakReference<WorkArea>(a)));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DragDataContainer" /> class.
        /// </summary>
        /// <param name="item">Item.</param>
        public DragDataContainer(object item)
        {
            this.objects.Add(new WeakReference(item));
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets the collection of the dragged WorkFrame elements.
        /// </summary>
        public IEnumerable<WorkFrame> Frames
        {
            get
            {
                // A collected frame yields null, so consumers must skip null entries. Each
                // enumeration re-reads the targets.
                return this.frames.Select(f => f.GetTarget());
            }
        }

        /// <summary>
        /// Gets the collection of the dragged WorkAreas.
        /// </summary>
        public IEnumerable<WorkArea> Areas
        {
            get
            {
                // A collected area shows up as null here.
                return this.areas.Select(a => a.GetTarget());
            }
        }

        /// <summary>
        /// Gets the collection of the dragged objects.
        /// </summary>
        public IEnumerable<object> Objects
        {
            get
            {
                // A collected object shows up as null, which cannot be told apart from an item
                // that was null when the drag started.
                return this.objects.Select(o => o.Target);
            }
        }
        #endregion
    }
}
