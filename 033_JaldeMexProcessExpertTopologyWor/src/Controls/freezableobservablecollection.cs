/*
 * Suppresses collection-change notifications while frozen, which is the starting state, so items
 * can be added in bulk without a notification for each change. Resume then raises a single Reset
 * and freezes again.
 */
namespace JaldeMex.ProcessExpert.TopologyWorkArea.Controls
{
    using System.Collections.ObjectModel;
    using System.Collections.Specialized;

    public class FreezableObservableCollection<T> : ObservableCollection<T>
    {
		#region Properties

        private bool isFreeze = true;

        public bool IsFreeze
        {
            get
            {
                return this.isFreeze;
            }

            set
            {
                this.isFreeze = value;
            }
        }
		#endregion

		#region Methods

        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            if (!this.isFreeze)
            {
                base.OnCollectionChanged(e);
            }
        }

        public void Resume()
        {
            this.isFreeze = false;
            this.OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            // Refreezes right after the Reset, so later edits stay silent until the next Resume.
            this.isFreeze = true;
        }

		#endregion
    }
}
