using System;
using System.Windows.Threading;

namespace JaldeMex.ProcessExpert.ApplicationWorkArea.Explorer.Browser
{
    /// <summary>
    /// Expands a folder of the explorer tree that a drag stays over: the action runs once, a second
    /// after the drag first came over the folder, unless the drag leaves it before.
    /// </summary>
    public static class AutoExpandTimer
    {
        private static readonly DispatcherTimer Timer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(1) };
        private static Action expand;

        static AutoExpandTimer()
        {
            Timer.Tick += (sender, e) =>
            {
                Timer.Stop();
                expand?.Invoke();
                expand = null;
            };
        }

        public static void StartTimer(Action action)
        {
            // A drag over the same folder asks again at every move; the running count goes on.
            if (Timer.IsEnabled && Equals(expand, action))
            {
                return;
            }

            Timer.Stop();
            expand = action;
            Timer.Start();
        }

        public static void StopTimer()
        {
            Timer.Stop();
            expand = null;
        }
    }
}
