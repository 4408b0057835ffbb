// Stand-in for the outside WPF tray icon library: the notification area icon keeps its icon and the
// balloon tips it was asked to show; nothing is drawn in the tray here.
namespace Hardcodet.Wpf.TaskbarNotification
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Windows;

    public enum BalloonIcon
    {
        None,
        Info,
        Warning,
        Error
    }

    public class TaskbarIcon : FrameworkElement, IDisposable
    {
        private readonly List<Tuple<string, string, BalloonIcon>> balloons = new List<Tuple<string, string, BalloonIcon>>();

        public Icon Icon { get; set; }

        public void ShowBalloonTip(string title, string message, BalloonIcon symbol)
        {
            balloons.Add(Tuple.Create(title, message, symbol));
        }

        public void Dispose()
        {
            Icon = null;
            balloons.Clear();
        }
    }
}
