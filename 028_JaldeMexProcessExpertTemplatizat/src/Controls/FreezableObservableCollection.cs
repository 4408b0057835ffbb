/*
 * An observable collection that starts frozen and raises no change notifications while frozen;
 * Resume briefly unfreezes to raise one Reset notification, then sets it frozen again whatever its
 * prior state.
 */
using System.Collections.ObjectModel;
using System.Collections.Specialized;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Controls
{
  public class FreezableObservableCollection<T> : ObservableCollection<T>
  {
    public bool IsFreeze
    {
      get { return isFreeze; }
      set { isFreeze = value; }
    }

    protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
    {
      if (!isFreeze)
        base.OnCollectionChanged(e);
    }

    public void Resume()
    {
      isFreeze = false;
      OnCollectionChanged(new NotifyCollectionChangedEventArgs(
         NotifyCollectionChangedAction.Reset));
      isFreeze = true;
    }
    bool isFreeze = true;
  }
}
