namespace JaldeMex.ProcessExpert.Vjc.Tools
{
    using System;
    using ManagedWinapiExt;

    internal partial class ProjectCompiler
    {
        /// <summary>
        /// Asks a running compiler to stop, through the compiler's registered cancel message.
        /// </summary>
        public static void Cancel()
        {
            WinApiExtension.BroadcastMessage(WmCompileCancel, IntPtr.Zero, null);
        }
    }
}
