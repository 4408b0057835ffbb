/*
 * Event data for handling secondary windows caught by a window hook. The Check arguments carry a
 * ToHandle flag to say whether a window should be handled, and the other arguments carry a Handled
 * flag.
 */
using System;
using ManagedWinapi.Windows;

namespace JaldeMex.ProcessExpert.VmEssentials.Vm
{
    public class CheckSecondaryWindowEventArgs : EventArgs
    {
        public SystemWindow SystemWindow { get; set; }

        public HookMessage Message { get; set; }

        public bool ToHandle { get; set; }
    }

    public class SecondaryWindowEventArgs : EventArgs
    {
        public SystemWindow SystemWindow { get; set; }

        public HookMessage Message { get; set; }

        public bool Handled { get; set; }
    }
}
